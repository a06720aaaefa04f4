using System;
using System.Collections;

namespace FileAllocator
{
    public partial class CMultiStoryFileInfo
    {
        /// ===========================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="CMultiStoryFileInfo"/> class.
        /// </summary>
        /// <returns>none</returns>

        public CMultiStoryFileInfo(CAllocationFile pFile, byte nLayer)
        {
            m_pFile = pFile;
            m_nLayer = nLayer;
            m_pExtList = new ArrayList();
            m_imfAln = null;
            m_errStr = "";
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the extent by the file size.
        /// </summary>
        /// <returns>0 or 1</returns>

        public int CalcExtent_FileSizeMode( int nPart )
        {
            throw FileAllocatorUtility.NotImplemented("CMultiStoryFileInfo", "CalcExtent_FileSizeMode");
        }
    }
}
