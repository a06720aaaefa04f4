using System;

namespace FileAllocator
{
	public partial class CAllocationDirectory : CBaseFile {

		private bool m_bStreamDirectory;
		private bool m_bBackUpDirectory;
		private bool m_bAACSDirectory;
		private bool m_bCertDirectory;

		// BDMV\STREAM: its .m2ts files are stream files
		public bool IsStreamDirectory {
			get { return m_bStreamDirectory; }
			set { m_bStreamDirectory = value; }
		}

		// AACS\DUPLICATE, BDMV\BACKUP, CERTIFICATE\BACKUP
		public bool IsBackUpDirectory {
			get { return m_bBackUpDirectory; }
			set { m_bBackUpDirectory = value; }
		}

		// AACS and AACS\DUPLICATE
		public bool IsAACSDirectory {
			get { return m_bAACSDirectory; }
			set { m_bAACSDirectory = value; }
		}

		// CERTIFICATE
		public bool IsCertDirectory {
			get { return m_bCertDirectory; }
			set { m_bCertDirectory = value; }
		}

		// "\" for the root, otherwise the parent's path, "\" and the name
		private void SetPathInImage() {
			CAllocationDirectory pParent = m_pParentDir as CAllocationDirectory;
			if (pParent == null)
				m_pathInImage = "\\";
			else
				m_pathInImage = pParent.PathInImage.TrimEnd('\\') + "\\" + FileName;
		}
	}

}
