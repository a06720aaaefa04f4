/*
 * The common record for files and directories. It holds a type byte taken from
 * FILE_CHARACTERISTICS, an id, a size, name, path and extension, three timestamps each with its
 * own validity flag, and two attribute words. Directories and allocation files both derive from it
 * and pass their type through the constructor.
 */
using System;

namespace FileAllocator
{
	public class CBaseFile {
		/// <summary>
		/// Stored as a byte in FileType. Directories pass FILE_CHAR_DIRECTORY, and code elsewhere
		/// compares FileType against these values.
		/// </summary>
		public enum FILE_CHARACTERISTICS {
		    FILE_CHAR_FILE		=0x02,
		    FILE_CHAR_DIRECTORY	=0x01,
		    FILE_CHAR_UNKNOWN	=0x00
		};

		private byte m_byType;
		private uint m_nFileId;
		private Int64 m_n64FileSize;
		private string m_pFileName;
		private string m_pFilePath;
		private string m_pFileExt;

		private DateTime m_dCreationDate;
		private DateTime m_dModificationDate;
		private DateTime m_dAccessDate;
		private bool m_bCreationDateValid;
		private bool m_bModificationDateValid;
		private bool m_bAccessDateValid;

		private uint m_attrMask;
		private uint m_attrFlags;

		/// <summary>
		/// All dates start invalid and both attribute words start at 0.
		/// </summary>
		public CBaseFile(byte byFileType,
						uint nId,
						Int64 nFileSize,
						string pFileName,
						string pFilePath,
						string pFileExt) {
			m_bCreationDateValid = false;
			m_bModificationDateValid = false;
			m_bAccessDateValid = false;

		    m_byType = byFileType;
		    m_nFileId = nId;

		    m_n64FileSize = nFileSize;

		    m_pFileName = pFileName;
		    m_pFilePath = pFilePath;
		    m_pFileExt  = pFileExt;

		    m_attrMask = 0;
		    m_attrFlags = 0;
		}


		public byte FileType {
			get { return m_byType; }
			set { m_byType = value; }
		}

		public uint FileId {
			get { return m_nFileId; }
			set { m_nFileId = value; }
		}

		public Int64 FileSize {
			get { return m_n64FileSize; }
			set { m_n64FileSize = value; }
		}

		public string FileName {
			get { return m_pFileName; }
			set { m_pFileName = value; }
		}

		public string FilePath {
			get { return m_pFilePath; }
			set { m_pFilePath = value; }
		}

		public string FileExt {
			get { return m_pFileExt; }
			set { m_pFileExt = value; }
		}

		// Timestamp
		public DateTime CreationDate {
			get { return m_dCreationDate; }
			set { 
				m_dCreationDate = value;
				// Assigning a date always marks it valid. The IsXxxDateValid setters can clear
				// that flag without touching the date.
				m_bCreationDateValid = true;
			}
		}

		public DateTime ModificationDate {
			get { return m_dModificationDate; }
			set { 
				m_dModificationDate = value;
				m_bModificationDateValid = true;
			}
		}

		public DateTime AccessDate {
			get { return m_dAccessDate; }
			set { 
				m_dAccessDate = value; 
				m_bAccessDateValid = true;
			}
		}

		public bool IsCreationDateValid {
			get { return m_bCreationDateValid; }
			set { m_bCreationDateValid = value; }
		}

		public bool IsModificationDateValid {
			get { return m_bModificationDateValid; }
			set { m_bModificationDateValid = value; }
		}

		public bool IsAccessDateValid {
			get { return m_bAccessDateValid; }
			set { m_bAccessDateValid = value; }
		}


		// Attribute Mask
		public uint AttrMask {
			get { return m_attrMask; }
			set { m_attrMask = value; }
		}

		// Attribute
		public uint AttrFlags {
			get { return m_attrFlags; }
			set { m_attrFlags = value; }
		}

	}

}
