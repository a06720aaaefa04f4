using System;
using System.Collections;

namespace FileAllocator
{
    /************************************************************/
    /*! @brief class CMultiStoryManager
     * 
     *   This class manages sorts of files and multistories. 
     *   @n  (-Responsibility-)
     *   @li Performs calculation of an extent size according to interleave strategy.
     *   @li Performs calculation of an extent size according to seamless connecton strategy.
     *   @li Interleaves an extent.
     */
    partial class CMultiStoryManager : MuxCommon.CMuxBase
    {
        public uint                     m_nLBN;
        public byte                     m_nLayer;
        public ArrayList                m_pFileList;   ///< The list which stores CMultiStoryFileInfo as a element
        public CAllocator               m_pAlloc;      ///< Instance of CAllocator
        public CVolumeManager           m_pVolume;     ///< Instance of CVolumeManager
        public CSeamlessConUnit         m_pScUnit;     ///< Instance of CSeamlessConUnit
        public MuxCommon.MuxDriveType     m_driveType;   ///< BD25/BD50 or BD9
        public bool                     m_fileSizeMode;
	    private	CErrorDetail            m_pError;      ///< Instance of CErrorDetail

        /// ===========================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="CMultiStoryManager"/> class.
        /// </summary>
        /// <returns>none</returns>

        public CMultiStoryManager( 
                                  uint nLBN,
                                  byte nLayer,
                                  MuxCommon.ErrorDelegate  pED,
                                  MuxCommon.WarningDelegate pWD ) 
            : base( pED, pWD )
        {
            m_pAlloc = null;
            m_pVolume = null;
            m_pScUnit = null;
            m_nLBN = nLBN;
            m_nLayer = nLayer;
            m_pFileList = new ArrayList();
            m_driveType = MuxCommon.MuxDriveType.MUX_DRIVE_BD25_50;
            m_fileSizeMode = false;
        }

        /// ===========================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="CMultiStoryManager"/> class.
        /// </summary>
        /// <returns>none</returns>

        public CMultiStoryManager( 
                                  MuxCommon.ErrorDelegate  pED,
                                  MuxCommon.WarningDelegate pWD ) 
            : base( pED, pWD )
        {
            m_nLBN = 0;
            m_nLayer = 0;
            m_pAlloc = null;
            m_pVolume = null;
            m_pScUnit = null;
            m_pFileList = new ArrayList();
            m_driveType = MuxCommon.MuxDriveType.MUX_DRIVE_BD25_50;
            m_fileSizeMode = false;
        }    
        /// ===========================================================
        /// <summary>
        /// Sets the error.
        /// </summary>
        /// <returns>none</returns>

        public void SetError(CErrorDetail pError)
        {
            m_pError = pError;
        }

        /// ===========================================================
        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <returns>Last Error String</returns>

        public string GetLastError()
        {
            return(m_pError.GetLastErrorDescription());
        }

        /// ===========================================================
        /// <summary>
        /// Sets the seamless con unit.
        /// </summary>
        /// <returns>none</returns>

        public void SetSeamlessConUnit(CSeamlessConUnit pScUnit)
        {
            m_pScUnit = pScUnit;
        }
        
        /// ===========================================================
        /// <summary>
        /// Sets the allocator.
        /// </summary>
        /// <returns>none</returns>

        public void SetAllocator(CAllocator pAlloc)
        {
            m_pAlloc = pAlloc;
        }

        /// ===========================================================
        /// <summary>
        /// Sets the volume manager.
        /// </summary>
        /// <returns>none</returns>

        public void SetVolumeManager(CVolumeManager pVolume)
        {
            m_pVolume = pVolume;
        }

        /// ===========================================================
        /// <summary>
        /// Sets the type of the drive.
        /// </summary>
        /// <returns>none</returns>

        public void SetDriveType(MuxCommon.MuxDriveType type)
        {
            m_driveType = type;
        }

        /// ===========================================================
        /// <summary>
        /// Adds the file.
        /// </summary>
        /// <returns>True</returns>

        public bool AddFile(CAllocationFile pFile)
        {
            m_pFileList.Add( new CMultiStoryFileInfo(pFile, m_nLayer) );
            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Allocates the normal.
        /// </summary>
        /// <returns>True</returns>

        public bool AllocateNormal()
        {
            long leftLength; 
            uint LBN;
            uint length;
            uint sectors;
            int  count;
            uint offset;

            CMultiStoryFileInfo pInfo;
            int nFiles = m_pFileList.Count;

	        LBN = m_nLBN;
	        count = 0;
            for (; count < nFiles; count++)
            {
                pInfo = GetFile(count);
                if ( pInfo != null)
                {
                    if ( count == 0 ) 
                    {
                        // Only the first file is moved to an ECC block boundary; later files
                        // follow on directly.
                        LBN = m_pVolume.AdjustEccBlock( LBN, true );
                    }
	                leftLength = pInfo.m_pFile.FileSize;
        	        
	                if ( leftLength > 0)
	                {
		                // Registers in the extent.
		                // The file size is acquired.
		                do
		                {
			                // The file size exceeds the limit.
                            if ( leftLength > 1073676288 )
			                    length = 1073676288;
			                else 
				                length = (uint)leftLength;
    			            
			                sectors = length >> 11;
			                // If the file size is not an even number as for 2k, round up.
			                offset = length % 2048;
			                // A partial last sector still takes a whole sector: 5000 bytes use 3
			                // sectors.
			                if ( offset > 0 )
				                sectors += 1;

			                // Adds the extent to the instance of pFile.
			                pInfo.m_pFile.AddExtent(m_nLayer, LBN, length, sectors);
			                LBN += sectors;
			                leftLength -= length;
    			            
		                } while ( leftLength > 0 );
	                }
                }
            }
            // Saves the next free LBN so the following allocation starts after these files.
            m_nLBN = LBN;

	        return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the extent.
        /// </summary>
        /// <returns>True or False</returns>

        public bool CalcExtent()
        {
            bool result;
            int ret;
            // Number of parts passed to DoInterleave; it grows each time a try fails.
            int nPart = 2;

            // Performs the test arrangement.
            CopyExtent();
            // Checking a jump distance.
            if ( CheckJumpDistance() == true )
            {
                // 0 means the current layout already fits both checks and nothing more is done.
                ret = CheckMinExtentSize();

                // Checking the size for an extent
                if ( ret == 0 )
                {
                    ClearMultiStoryFileInfo();
                    return ( true );
                }

                // A exception occurs in checking the size for an extent.
                if ( ret < 0 )
                {
                    ClearMultiStoryFileInfo();
                    SetErrorInfo(MuxCommon.MuxStatusCode.STS_E_ALC_FILE_INTERLEAVE_FAIL, m_pError.GetErrorList());
                    return (false);
                }
            }

            // Keeps trying with more parts; return 2 switches to file-size mode and
            // restarts the part count.
            while (true)
            {
                // Performs the interleaving.
                ret = DoInterleave(nPart);

                if ( ret == 1 )
                {
                    nPart++;
                    continue;
                }
                else if ( ret == 2 )
                {
                    this.m_fileSizeMode = true;
                    nPart = 2;
                    continue;
                }
                else if ( ret == -1 )
                {
                    ClearMultiStoryFileInfo();
                    SetErrorInfo(MuxCommon.MuxStatusCode.STS_E_ALC_FILE_INTERLEAVE_FAIL, m_pError.GetErrorList());
                    return (false);
                }

                // Under Control: Twice Unit (including ATSless)
                result = CheckJumpDistance();
                if ( result )
                {
                    break;
                }

                nPart++;
            }

	        // Alignment readers are closed on every exit path.
	        ClearMultiStoryFileInfo();

            if ( result == true )
            {
                // Registers the result in the file allocator.
                StoreExtent();
                m_pError.Clear();
            }
            else
            {
                SetErrorInfo(MuxCommon.MuxStatusCode.STS_E_ALC_FILE_INTERLEAVE_FAIL, m_pError.GetErrorList());
            }

            return (result);
        }

        public uint GetLastLBN()
        {
	        return ( m_nLBN );
        }

        public byte GetLayerNo()
        {
            return ( m_nLayer );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the file info at the index.
        /// </summary>
        /// <returns>The instance of CMultiStoryFileInfo, or null</returns>

        private CMultiStoryFileInfo GetFile(int nIdx)
        {
            // Negative indexes are not checked and throw in the ArrayList.
            if ( nIdx >= GetFileCount() )
                return null;

            return ( m_pFileList[nIdx] as CMultiStoryFileInfo );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the number of file.
        /// </summary>
        /// <returns>Number of file</returns>

        private int GetFileCount()
        {
            return (m_pFileList.Count);
        }

        /// ===========================================================
        /// <summary>
        /// Checks the jump distance.
        /// </summary>
        /// <returns>true or false</returns>

        private bool CheckJumpDistance()
        {
	        CMultiStoryFileInfo pInfo;
	        int count = m_pFileList.Count;

            for (int i = 0; i < count; i++)
            {
                pInfo = GetFile(i);
                if ( CheckJumpDistanceMine( pInfo ) == false )
			        return (false);
	    	    if ( CheckJumpDistanceFrom( pInfo ) == false )
			        return (false);
                if ( CheckJumpDistanceTo( pInfo ) == false )
			        return (false);
            }

	        return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Checks the jump distance_ mine.
        /// </summary>
        /// <returns>True or False</returns>

        private bool CheckJumpDistanceMine(CMultiStoryFileInfo pInfo)
        {
           	CExtent         pNextExt, pExt;
            int             i;
            string          fileName;
            int             maxNum = pInfo.m_pExtList.Count;
            int 		    jump;
            uint            diffLen;

            // Largest gap allowed between consecutive extents of one file, in sectors; BD9 uses a
            // smaller limit.
            if ( m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9 ) {
                jump = 640000;
            }
            else {
                jump = 128000;
            }
            diffLen = (uint)jump;

            for ( i = 0; i < maxNum; i++ )
            {
                pExt = pInfo.m_pExtList[i] as CExtent;
                if ( i < maxNum-1)
                {
                    pNextExt = pInfo.m_pExtList[i + 1] as CExtent;
                    // Gap is the start of the next extent minus the end of this one; unsigned, so
                    // an extent placed earlier wraps to a huge value and fails.
                    if ( pNextExt != null &&
                        ( pNextExt.LBN - pExt.LBN - pExt.ExtentSector) >= diffLen )
                    {
                        fileName = string.Format("{0}", pInfo.m_pFile.FileName);
                        m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, fileName );
                        return (false);
                    }
                }
            }
            return (true);
        }


        /// ===========================================================
        /// <summary>
        /// Checks the jump distance_ from.
        /// </summary>
        /// <returns>True or False</returns>

        private bool CheckJumpDistanceFrom(CMultiStoryFileInfo pInfo)
        {
            if ( pInfo == null) return (true);

            CAllocationFile pPrev;
            uint length;
            string tmp, fileName;
            bool lSkip;
            uint lastLBN;
            uint topLBN;
            int  i;
            int  jump;

            // acquires a file list which is treated as a preODS with an extent.
            ArrayList ids = m_pScUnit.GetFromIDs( pInfo.m_pFile.FileId );
            // No seamless predecessors means nothing to check.
            if ( ids == null) return( true );
            int maxNum = ids.Count;

            topLBN = pInfo.GetTopLBN();
            
            for ( i = 0; i < maxNum; i++ )
            {
                // acquires CAllocationFile from a file id 
                pPrev = m_pAlloc.FindFile( Convert.ToUInt32( ids[i] ) );
                if ( pPrev != null ) 
                {
                    lastLBN = pPrev.GetLastLBN(); 
                    // Distance from a predecessor's last sector to this file's first sector in
                    // either direction, computed through a signed int.
                    length = (uint)Math.Abs( (int)(topLBN - lastLBN) );

                    // It checks whether the next is in seamless connection.
                    lSkip = m_pScUnit.IsLayerOver( Convert.ToUInt32( ids[i] ), pInfo.m_pFile.FileId );
                    // A layer change allows a much shorter jump than a same-layer connection.
                    if ( lSkip )
                    {
                        if ( m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9 ) {
                            jump = 40000;
                        }
                        else {
                            jump = 8000;
                        }
                        if ( length >= jump )
                        {
                            tmp = string.Format("{0} to {1}", pPrev.FileName, pInfo.m_pFile.FileName );
                            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, tmp );
                            return (false);
                        }
                    }
                    else
                    {
                        if ( m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9 ) {
                            jump = 640000;
                        }
                        else {
                            jump = 128000;
                        }
                        if ( length >= jump )
                        {
                            fileName = string.Format("{0} to {1}", pPrev.FileName, pInfo.m_pFile.FileName );
                            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, fileName );
                            return (false);
                        }
                    }
                }
            }

            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Checks the jump distance_ t o.
        /// </summary>
        /// <returns>True or False</returns>

        private bool CheckJumpDistanceTo(CMultiStoryFileInfo pInfo)
        {
            if ( pInfo == null) return (true);

            CAllocationFile pNext;
            uint length;
            string tmp, fileName;
            bool lSkip;
            uint lastLBN;
            uint topLBN;
            int  i;
            int  jump;

            // acquires a file list which is treated as a preODS with an extent.
            ArrayList ids = m_pScUnit.GetToIDs( pInfo.m_pFile.FileId );
            // No seamless successors means nothing to check.
            if ( ids == null) return( true );
            int maxNum = ids.Count;

            lastLBN = pInfo.GetLastLBN();

            for ( i = 0; i < maxNum; i++ )
            {
                // acquires CAllocationFile from a file id 
                pNext = m_pAlloc.FindFile( Convert.ToUInt32( ids[i] ) );
                if ( pNext != null ) 
                {
                    topLBN = pNext.GetTopLBN(); 
                    // Distance from this file's last sector to a successor's first sector in
                    // either direction.
                    length = (uint)Math.Abs( (int)(topLBN - lastLBN) );

                    // It checks whether the next is in seamless connection.
                    lSkip = m_pScUnit.IsLayerOver( pInfo.m_pFile.FileId, Convert.ToUInt32( ids[i] ) ); 
                    if ( lSkip )
                    {
                        if ( m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9 ) {
                            jump = 40000;
                        }
                        else {
                            jump = 8000;
                        }
                        if ( length >= jump )
                        {
                            tmp = string.Format("{0} to {1}", pInfo.m_pFile.FileName, pNext.FileName );
                            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, tmp );
                            return (false);
                        }
                    }
                    else
                    {
                        if ( m_driveType != MuxCommon.MuxDriveType.MUX_DRIVE_BD9 ) {
                            jump = 640000;
                        }
                        else {
                            jump = 128000;
                        }
                        if ( length >= jump )
                        {
                            fileName = string.Format("{0} to {1}", pInfo.m_pFile.FileName, pNext.FileName );
                            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, fileName );
                            return (false);
                        }
                    }
                }
            }

            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Checks the size of the minimum extent.
        /// </summary>
        /// <returns>0 or 1 or 2 or -1</returns>

        private int CheckMinExtentSize()
        {
            CMultiStoryFileInfo  pInfo;
            int i;
            int count;
            int ret;
            int retCur;

            for ( i = 0, count = GetFileCount(); i < count; i++)
            {
                pInfo = GetFile(i);
                ret = CheckMinExtentSizePrev( pInfo );
                if ( ret < 0 ) return (ret);

                retCur = CheckMinExtentSizeCur( pInfo );
                if ( retCur < 0 ) return (retCur);
                else if ( retCur == 2) return (2);
                else if ( ret == 1 || retCur == 1) return (1);
            }

            return (0);
        }
    

        /// ===========================================================
        /// <summary>
        /// Copies the extent.
        /// </summary>
        /// <returns>none</returns>

        private void CopyExtent()
        {
            CExtent pExt;
            int     i, j;
            CMultiStoryFileInfo pInfo;
            int maxNum;
            int count = GetFileCount();
        
            for ( i = 0; i < count; i++ )
            {
                pInfo = GetFile(i);
                maxNum = pInfo.m_pFile.NumOfExtents;
                for ( j = 0; j < maxNum; j++ )
                {
                    pExt = pInfo.m_pFile.GetExtent(j);
                    // Copies each extent so later changes do not touch the file's own list.
                    CExtent work = new CExtent( pExt.Layer, pExt.LBN, pExt.ExtentLength, pExt.ExtentSector );
                    pInfo.m_pExtList.Add( work );
                }
            }
        }

        /// ===========================================================
        /// <summary>
        /// Stores the extent.
        /// </summary>
        /// <returns>none</returns>

        private void StoreExtent(CMultiStoryFileInfo pInfo)
        {
            CExtent pExt;
            int maxNum;
            CAllocationFile pFile;
            int i;
        
            pFile = pInfo.m_pFile;
            maxNum = pInfo.m_pExtList.Count;

            // Replaces the file's extents entirely with the working list.
            pFile.RemoveAllExtent();
            for ( i = 0; i < maxNum; i++ )
            {
                pExt = pInfo.m_pExtList[i] as CExtent;
                pFile.AddExtent(pExt.Layer, pExt.LBN, pExt.ExtentLength, pExt.ExtentSector);
            }
        }

        /// ===========================================================
        /// <summary>
        /// Stores the extent.
        /// </summary>
        /// <returns>none</returns>

        private void StoreExtent()
        {
            CMultiStoryFileInfo pInfo;
            int i;
            int nCnt = GetFileCount();
        
            for ( i = 0; i < nCnt; i++ )
            {
                pInfo = GetFile(i);
                StoreExtent( pInfo );
            }
        }

        /// ===========================================================
        /// <summary>
        /// Clears the multi story file info.
        /// </summary>
        /// <returns>none</returns>

        private void ClearMultiStoryFileInfo()
        {
            int i;
            int count = GetFileCount();

            for ( i = 0; i < count; i++ )
            {
                GetFile(i).CloseAlignmentFile();
            }
        }
    }
}
