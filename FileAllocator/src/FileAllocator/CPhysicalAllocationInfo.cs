/*
 * Keeps an ordered list of allocation files tagged with a one-byte type, plus a running file
 * count. AddFile and InsertFile raise that count on each successful add, and GetFile reads entries
 * back by position, bounded by that count rather than by the list length.
 */
using System;
using System.Collections;

namespace FileAllocator
{
    public class CPhysicalAllocationInfo
    {
        private byte m_byType;
        private int  m_nNumOfFiles;
        private ArrayList m_pFileList;        
        public CPhysicalAllocationInfo(byte byType)
        {
            m_byType = 0;
            m_nNumOfFiles = 0;
            m_byType = byType;
            m_pFileList = new ArrayList();
        }

        public byte AllocationType
        {
            get
            {
                return m_byType;
            }
            set
            {
                m_byType = value;
            }
        }

        public int NumOfFiles
        {
            get
            {
                return m_nNumOfFiles;
            }
            set
            {
                m_nNumOfFiles = value;
            }
        }

        public bool AddFile(CAllocationFile pFile)
        {
            if (pFile != null)
            {
                m_pFileList.Add(pFile);
                m_nNumOfFiles = m_nNumOfFiles + 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places pFile directly after the first file whose FileId equals beforeID. For example,
        /// ids 3,7,9 with beforeID 7 become 3,7,new,9. Returns false for a zero id, a null file, an
        /// empty list or no match.
        /// </summary>
        public bool InsertFile(uint beforeID, CAllocationFile pFile)
        {
            bool bRes = false;
            int nIndex;
            if (beforeID != 0 && pFile != null)
            {
                nIndex = 0;
                if (m_pFileList.Count > 0)
                {
                    while (GetFile(nIndex).FileId != beforeID)
                    {
                        nIndex = nIndex + 1;
                        // Reaching the end without a match leaves both the list and the count
                        // unchanged.
                        if (nIndex >= m_pFileList.Count)
                        {
                            return bRes;
                        }
                    }
                    m_pFileList.Insert(nIndex+1, pFile);
                    m_nNumOfFiles = m_nNumOfFiles + 1;
                    bRes = true;
                }
                return bRes;
            }
            return false;
        }

        public CAllocationFile GetFile(int nIdx)
        {
            // Indexes at or past the stored count return null.
            if (nIdx < m_nNumOfFiles)
                return (m_pFileList[nIdx]) as CAllocationFile;
            return null;
        }
        
        
    }
}
