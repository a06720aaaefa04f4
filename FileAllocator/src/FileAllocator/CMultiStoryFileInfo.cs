/*
 * Cuts one file into parts of equal clock span, read from its alignment file, and keeps the
 * resulting trial extents in m_pExtList. CalcExtent_ATSMode clears the list, opens m_imfAln lazily
 * through OpenAlignmentFile and adds extents that carry only the layer and size, with LBN left at
 * 0. GetTopLBN, GetLastLBN and GetLastExtentSize read whatever the list holds. The alignment file
 * stays open between calls until CloseAlignmentFile, which the manager's ClearMultiStoryFileInfo
 * calls for each file.
 */
using System;
using System.Collections;

namespace FileAllocator
{
    public partial class CMultiStoryFileInfo
    {
        /// <summary>
        /// Upper bound, in bytes, for one extent built by CalcExtent_ATSMode; a longer part makes
        /// it return 1. AllocateNormal in the manager splits files at the same value.
        /// </summary>
        const uint msMaxExtent_Size = 1073676288;

        public CAllocationFile      m_pFile;       ///< Instance of CAllocationFile
        public ArrayList            m_pExtList;    ///< The list which stores CExtent as a element
        public byte                 m_nLayer;      ///< Layer number by which this file uses an extent
        public CImfAlignment        m_imfAln;      ///< Instance of CImfAlignment
        public string               m_errStr;      ///< Error Msg

        /// ===========================================================
        /// <summary>
        /// Gets the top LBN.
        /// </summary>
        /// <returns>Top LBN</returns>

        public uint GetTopLBN()
        {
            // An empty list yields 0, the same value as a list whose first extent sits at LBN 0.
            if ( m_pExtList.Count <= 0 ) return (0);
            return ( (m_pExtList[0] as CExtent).LBN );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the last LBN.
        /// </summary>
        /// <returns>Last LBN</returns>

        public uint GetLastLBN()
        {
            CExtent pExt;
            int count = m_pExtList.Count;

            if ( count <= 0 ) return (0);

            pExt = m_pExtList[count-1] as CExtent;
            // Last sector occupied, inclusive: an extent at LBN 1000 with 32 sectors gives 1031.
            return ( pExt.ExtentSector + pExt.LBN - 1);
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the extent.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        public int CalcExtent( int nPart, bool fileSizeMode )
        {
            int result;

            if (fileSizeMode) {
                result = CalcExtent_FileSizeMode( nPart );
            }
            else {
                result = CalcExtent_ATSMode( nPart );
            }

            return( result );
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the extent_ ATS mode.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2 </returns>

        public int CalcExtent_ATSMode( int nPart )
        {
            CExtent pExt;
            int i;
            long startAlignNo, endAlignNo;

            // Cleared first, so an early return of -1, 1 or 2 leaves only the parts built before
            // it.
            m_pExtList.Clear();

            if ( OpenAlignmentFile() == false ) return ( -1 );

            ulong topATS = m_imfAln.GetFirstATS();
            ulong lastATS = m_imfAln.GetLastATS();
            m_errStr = m_imfAln.ErrorString;
            if ( m_errStr.Length > 0 ) return ( -1 );
	
	        ulong 	file_ATS;
	        // File length in 6144-byte units, which are treated as AU numbers; the last part ends
	        // at unit fileLength - 1.
	        long	fileLength = m_pFile.FileSize / 6144;

             // Each part spans an equal share of the clock range, and file_ATS is the clock at
             // which the current part ends. Clocks 1000 to 9000 with nPart 4 give diffValue 2000
             // and targets 3000, 5000 and 7000; the last part runs to the end of the file.
             ulong diffValue = ( lastATS - topATS ) / (ulong)nPart;
             file_ATS = diffValue;
             file_ATS += topATS;

             // diffValue is 0 when the span is shorter than nPart ticks (span 3 with nPart 4), so
             // no part can be formed.
             if ( file_ATS <= topATS )       // No extent. [file_ATS:Unsigned Int] 
	        {
		        return (2);
            }

            startAlignNo = 0;
            for (i = 0; i < nPart; i++ )
            {
                if ( i < nPart - 1 ) 
                {
                    // An unknown clock returns -1 and sets ErrorString, which the check below
                    // turns into a -1 result.
                    endAlignNo = m_imfAln.GetAlignNoByATS( file_ATS );
                } 
                else 
                {
                    endAlignNo = fileLength - 1;
                }
                m_errStr = m_imfAln.ErrorString;
                if ( m_errStr.Length > 0 ) return ( -1 );

                pExt = new CExtent( m_nLayer, 0, 0, 0 );
                // Bytes for AUs startAlignNo..endAlignNo inclusive. 6144 is three 2048-byte
                // sectors, so the shift below is exact: 10 AUs give 61440 bytes, or 30 sectors.
                long work = ( endAlignNo - startAlignNo + 1 ) * 6144;
                if ( work > msMaxExtent_Size ) 
                {
                    return ( 1 );    
                }
                pExt.ExtentLength = (uint)work;
                pExt.ExtentSector = pExt.ExtentLength >> 11;
                m_pExtList.Add( pExt );
    
                // Next AlignNo
                startAlignNo = endAlignNo + 1;
   
                // Next target ATS
                file_ATS += diffValue;
 
                 if ( file_ATS > lastATS ) 
                {
                    file_ATS = lastATS;
                }
        	}              
            return (0);
        }

        /// ===========================================================
        /// <summary>
        /// Gets the size of the last extent.
        /// </summary>
        /// <returns>Last Extent Size</returns>

        public long GetLastExtentSize( bool continuous )
        {
            int i;
            long size = 0;
            CExtent beforeExt = null;
            CExtent pExt;
            int count = m_pExtList.Count;

            if ( continuous == false ) {
                if ( count > 0 )
                {
                    CExtent temp = m_pExtList[count-1] as CExtent;
                    if ( temp != null )
                        size = temp.ExtentLength;
                }
                return (size);
            }

            // Walks backward, summing extents while each one ends exactly where the following one
            // starts. Extents at LBN 100 (50 sectors), 150 (50) and 200 (10) sum all three; if the
            // middle one had 30 sectors, only the last would count.
            for ( i = count-1; i >= 0; i-- ) {
                pExt = m_pExtList[i] as CExtent;
                if ( beforeExt != null ) {
                    if ( pExt.ExtentSector + pExt.LBN != beforeExt.LBN) {
                        break;
                    }
                }
                beforeExt = pExt;
                size += pExt.ExtentLength;
            }

            return (size);
        }

        /// ===========================================================
        /// <summary>
        /// Opens the alignment file.
        /// </summary>
        /// <returns>True or False</returns>

        public bool OpenAlignmentFile()
        {
            bool result;

            // Reuses an open instance, so the file is opened once until CloseAlignmentFile.
            if ( m_imfAln != null ) return (true);

            m_imfAln = new CImfAlignment();
            result = m_imfAln.Open( m_pFile.ImfFolder );
            if ( result == false ) {
                m_errStr = m_imfAln.ErrorString;
                // Dropped on failure, so the next call retries the open.
                m_imfAln = null;
            }

            return (result);
        }

        /// ===========================================================
        /// <summary>
        /// Closes the alignment file.
        /// </summary>
        /// <returns>none</returns>

        public void CloseAlignmentFile()
        {
            if ( m_imfAln != null )
            {
                m_imfAln.Close();
                m_imfAln = null;
            }
        }
    }
}
