using System;
using System.Collections;
using System.IO;

namespace FileAllocator
{
	public partial class CAllocationFile : CBaseFile {

		// the size is the size of the source file; every file gets clip info, which keeps
		// the IMF folder and the CP settings
		public CAllocationFile(uint nFileId, string pFileName, string pFilePath, CBaseFile pParentDir, string pImfFolder)
			: base((byte)FILE_CHARACTERISTICS.FILE_CHAR_FILE, nFileId, new FileInfo(pFilePath).Length, pFileName, pFilePath, Path.GetExtension(pFileName)) {

			m_pError = null;
			m_nNumOfExtents = 0;
			m_pExtents = new ArrayList();
			m_pParentDir = pParentDir;
			m_clipInfo = new CClipFileInfo();
			m_clipInfo.m_pImfFolder = pImfFolder;
		}

		// the parent directory's path in the image, "\" and the name
		public string PathInImage {
			get {
				CAllocationDirectory pParent = m_pParentDir as CAllocationDirectory;
				string pPath = (pParent == null) ? "" : pParent.PathInImage.TrimEnd('\\');
				return pPath + "\\" + FileName;
			}
		}
	}

}
