using System;
using System.Collections;

namespace FileAllocator
{
    partial class CMultiStoryManager : MuxCommon.CMuxBase
    {
        /// ===========================================================
        /// <summary>
        /// Interleaves the extents of the files.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int DoInterleave(int nPart)
        {
            CMultiStoryFileInfo pInfo;
            CExtent pExt;
            int i, j, ret;
            int count = GetFileCount();
            uint LBN;

            // Cuts every file into nPart extents.
            for ( i = 0; i < count; i++ )
            {
                pInfo = GetFile(i);
                ret = pInfo.CalcExtent( nPart, m_fileSizeMode );
                if ( ret < 0 )
                {
                    m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, pInfo.m_errStr);
                    return ( -1 );
                }
                if ( ret != 0 ) return ( ret );

                // A clock slice can hold no aligned unit; the file size mode gives every part one.
                for ( j = 0; j < nPart && !m_fileSizeMode; j++ )
                {
                    if ( (pInfo.m_pExtList[j] as CExtent).ExtentSector == 0 ) return ( 2 );
                }
            }

            // Lays out extent k of every file in turn: A1 B1 A2 B2 ...
            LBN = m_nLBN;
            for ( j = 0; j < nPart; j++ )
            {
                for ( i = 0; i < count; i++ )
                {
                    pExt = GetFile(i).m_pExtList[j] as CExtent;
                    pExt.Layer = m_nLayer;
                    pExt.LBN = LBN;
                    LBN += pExt.ExtentSector;
                }
            }

            return ( CheckMinExtentSize() );
        }

        /// ===========================================================
        /// <summary>
        /// Checks the minimum extent size before the jump into the file.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int CheckMinExtentSizePrev(CMultiStoryFileInfo pInfo)
        {
            CAllocationFile pPrev;
            CExtentInfo info;
            uint topLBN, lastLBN, width;
            int ret;

            ArrayList ids = m_pScUnit.GetFromIDs( pInfo.m_pFile.FileId );
            topLBN = pInfo.GetTopLBN();
            for ( int i = 0; i < ids.Count; i++ )
            {
                pPrev = m_pAlloc.FindFile( Convert.ToUInt32( ids[i] ) );
                if ( pPrev == null || pPrev.NumOfExtents == 0 ) continue;
                lastLBN = pPrev.GetLastLBN();
                // Played on without a jump.
                if ( topLBN == lastLBN + 1 ) continue;
                width = (uint)Math.Abs( (long)topLBN - (long)lastLBN );

                info = new CExtentInfo();
                info.Copy( pPrev );
                ret = CheckExtentSize( pPrev, info, width, m_pScUnit.IsLayerOver( pPrev.FileId, pInfo.m_pFile.FileId ),
                                       pPrev.GetLastExtentSize( true ), string.Format("{0} to {1}", pPrev.FileName, pInfo.m_pFile.FileName) );
                // From just before the group, more parts shorten the jump over the other files, down
                // to the shortest band of access times.
                if ( ret == 1 )
                {
                    uint band = (m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9) ? 5000U : 1000U;
                    return ( (width > band && lastLBN < m_nLBN && m_nLBN - lastLBN <= band) ? 1 : -1 );
                }
                if ( ret < 0 ) return ( ret );
            }
            return ( 0 );
        }

        /// ===========================================================
        /// <summary>
        /// Checks the minimum extent size inside the file.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int CheckMinExtentSizeCur(CMultiStoryFileInfo pInfo)
        {
            CExtent pExt, pNext;
            CExtentInfo info = new CExtentInfo();
            long size = 0;
            int ret;
            int count = pInfo.m_pExtList.Count;

            info.Copy( pInfo.m_pExtList );
            for ( int i = 0; i < count - 1; i++ )
            {
                pExt = pInfo.m_pExtList[i] as CExtent;
                pNext = pInfo.m_pExtList[i + 1] as CExtent;
                size += pExt.ExtentLength;
                // Played on without a jump: the run goes on.
                if ( pExt.LBN + pExt.ExtentSector == pNext.LBN ) continue;

                info.SetLastExtentNo( i );
                ret = CheckExtentSize( pInfo.m_pFile, info, pNext.LBN - pExt.LBN - pExt.ExtentSector, pExt.Layer != pNext.Layer, size, pInfo.m_pFile.FileName );
                size = 0;
                // Slices of equal time can differ in size; the file size mode evens them out.
                if ( ret == 1 )
                    return ( m_fileSizeMode ? -1 : 2 );
                if ( ret < 0 ) return ( ret );
            }
            return ( 0 );
        }

        /// ===========================================================
        /// <summary>
        /// Checks the run of nSize bytes, the last extents of info, against the jump that follows.
        /// </summary>
        /// <returns>0 or 1 (too small) or -1</returns>

        private int CheckExtentSize(CAllocationFile pFile, CExtentInfo info, uint nWidth, bool bLayer, long nSize, string name)
        {
            CSeamlessExtentSize calc = new CSeamlessExtentSize( pFile, nWidth, bLayer, m_driveType );
            int ret = calc.CheckSize( info, nSize );
            if ( ret != 0 )
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, name + ": " + calc.m_errorStr);
            return ( ret );
        }
    }
}
