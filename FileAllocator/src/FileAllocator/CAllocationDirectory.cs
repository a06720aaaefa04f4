/*
 * A directory node in the allocation tree. It keeps its children in insertion order, a count of
 * its direct files and subdirectories, and a count of everything beneath it. Adding a child
 * updates the local counters and walks up the parent chain to raise each ancestor directory's
 * totals. AddFile also copies the directory's stream, backup and AACS status onto the file.
 */
using System;
using System.Collections;

namespace FileAllocator
{
	public partial class CAllocationDirectory : CBaseFile {

		/// <summary>
		/// These are subtree totals. Adds made in descendant directories update them by walking up
		/// the parent chain.
		/// </summary>
		private int m_nNumOfAllFiles;
		private int m_nNumOfAllDirectories;

		private int m_nNumOfFiles;
		private int m_nNumOfDirectories;

		private ArrayList m_pChild;
		private CBaseFile m_pParentDir;

		private string m_pathInImage;

		public CAllocationDirectory(uint nFileId,
	                            string pFileName,
								CBaseFile pParentDir)
			: base((byte)FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY, nFileId, 0, pFileName, null, null) {

		    m_nNumOfAllFiles = 0;
		    m_nNumOfAllDirectories = 0;
		    m_nNumOfFiles = 0;
		    m_nNumOfDirectories = 0;
		    m_pParentDir = pParentDir;

		    m_pChild = new ArrayList();

		    SetPathInImage();
		}


		public int NumOfAllFilesAndDirectories {
			get { return m_nNumOfAllDirectories + m_nNumOfAllFiles; }
		}

		public int NumOfAllFiles {
			get { return m_nNumOfAllFiles; }
		}

		public int NumOfAllDirectories {
			get { return m_nNumOfAllDirectories; }
		}

		public int NumOfFilesAndDirectories {
			get { return m_nNumOfDirectories + m_nNumOfFiles; }
		}

		public int NumOfFiles {
			get { return m_nNumOfFiles; }
		}

		public int NumOfDirectories {
			get { return m_nNumOfDirectories; }
		}

		public CBaseFile ParentDir {
			get { return m_pParentDir; }
		}

		public string PathInImage {
			get { return m_pathInImage; }
		}


		/// <summary>
		/// pFile must be a CAllocationFile because it is cast below. The extension test is
		/// case-sensitive, so only an exact ".m2ts" is marked as a stream file.
		/// </summary>
		public void AddFile(CBaseFile pFile) {

		    m_pChild.Add(pFile);

		    m_nNumOfFiles++;
		    m_nNumOfAllFiles++;

		    if(this.IsStreamDirectory) {
		        if(String.Compare(pFile.FileExt, ".m2ts") == 0) {
		            ((CAllocationFile)pFile).IsStreamFile = true;
		        }
		    }

		    ((CAllocationFile)pFile).IsBackUpFile = this.IsBackUpDirectory;
		    ((CAllocationFile)pFile).IsAACSFile = this.IsAACSDirectory;
		    if (this.IsAACSDirectory && String.Compare(pFile.FileExt, ".cci")==0) {
				((CAllocationFile)pFile).CpsUnitNo = CCPInfo.GetCCICPSUnitNo(pFile.FileName);
		    }

		    // Example: adding a file to B in A/B raises B's NumOfFiles and NumOfAllFiles, then A's
		    // NumOfAllFiles. The walk stops at the first parent that is not a
		    // CAllocationDirectory.
		    CAllocationDirectory pParent = m_pParentDir as CAllocationDirectory;
		    while (pParent != null) {
		        pParent.m_nNumOfAllFiles++;
		        pParent = pParent.m_pParentDir as CAllocationDirectory;
		    }

		}

		// Add DirectoryInfo class
	    public void AddDirectory(CBaseFile pDir) 
		{
		    m_pChild.Add(pDir);

		    m_nNumOfDirectories++;
		    m_nNumOfAllDirectories++;

		    CAllocationDirectory pParent = m_pParentDir as CAllocationDirectory;
		    while (pParent != null) {
		        pParent.m_nNumOfAllDirectories++;
		        pParent = pParent.m_pParentDir as CAllocationDirectory;
		    }
		}

	    public CBaseFile GetDirectoryOrFile(int nIdx) 
		{
		    if(nIdx < 0)
		        return null;
		    // Each add bumps exactly one direct counter, so this sum equals the child list length.
		    // Out-of-range indexes return null.
		    if(nIdx < this.NumOfFilesAndDirectories)
		        return m_pChild[nIdx] as CBaseFile;
		    return null;
		}


	}

}
