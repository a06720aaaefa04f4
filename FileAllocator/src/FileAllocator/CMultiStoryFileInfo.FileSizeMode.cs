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
        /// <returns>-1 or 0 or 1</returns>

        public int CalcExtent_FileSizeMode( int nPart )
        {
            CExtent pExt;
            long startPos, endPos;

            m_pExtList.Clear();

            // Parts of whole 6144-byte units; the last part also takes what is left of the file.
            long units = m_pFile.FileSize / 6144;
            if ( nPart > units )
            {
                m_errStr = string.Format("{0} cannot be divided into {1} extents.", m_pFile.FileName, nPart);
                return ( -1 );
            }

            startPos = 0;
            for ( int i = 0; i < nPart; i++ )
            {
                endPos = ( i < nPart - 1 ) ? units * ( i + 1 ) / nPart * 6144 : m_pFile.FileSize;
                if ( endPos - startPos > msMaxExtent_Size )
                {
                    return ( 1 );
                }
                pExt = new CExtent( m_nLayer, 0, (uint)( endPos - startPos ), 0 );
                pExt.ExtentSector = ( pExt.ExtentLength + 2047 ) >> 11;
                m_pExtList.Add( pExt );
                startPos = endPos;
            }
            return ( 0 );
        }
    }
}
