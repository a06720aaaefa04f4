namespace FileAllocator
{
    /************************************************************/
    /*! @brief  Class for accessing the alignment.ifo file
     * 
     */
    public class CImfAlignment
    {
        /// <summary>
        /// Holds the open alignment.ifo reader and the state derived from it; the error fields are
        /// overwritten by SetErrorMsg and read back by callers through ErrorString and the two code
        /// properties.
        /// </summary>
        private string m_path;
        private IMFData_Alignment m_data;              ///< As temporarily used by belows
        private IMFData_Alignment m_firstData;         ///< The first record
        private IMFData_Alignment m_lastData;          ///< The last record       
        private long m_lastSPN;                     ///< The last SPN
        private long m_lastAU;                      ///< The last AU
        /// <summary>
        /// Entry i is record i*32, so the list has GetRecordCount()/32 entries and is empty of
        /// records beyond the last full group of 32.
        /// </summary>
        private IMFData_Alignment[] m_coarseList;      ///< Coarse index : every 32nd record
        private CIMF_alignment m_file;                 ///< Instance to access the alignment.ifo file
        private string m_errorStr;                  ///< Error Msg
        private CErrorDetail.FileAllocatorErrorCode m_fsErrCode;       ///< filesys error code
        private MuxCommon.MuxStatusCode m_cmnErrCode;              ///< common error code

        /// ===========================================================
        /// <summary>
        /// Gets an error message.
        /// </summary>
        /// <returns>Error Msg</returns>

        public string ErrorString { get {return m_errorStr;} }
        /// ===========================================================
        /// <summary>
        /// Gets an error code
        /// </summary>
        /// <returns>FileSys error code</returns>

        public CErrorDetail.FileAllocatorErrorCode FsErrCode { get {return m_fsErrCode;} }
        /// ===========================================================
        /// <summary>
        /// Gets an error code
        /// </summary>
        /// <returns>MUX common error code</returns>

        public MuxCommon.MuxStatusCode cmnErrCode { get { return m_cmnErrCode; } }

        /// ===========================================================
        /// <summary>
        /// Gets record count.
        /// </summary>
        /// <remarks>This method does not support to generate an error message.</remarks>
        /// <returns>The number of records</returns>
    
        public long GetAUCount()
        {
            // One record stands for one AU, so the record count is the AU count.
            return (m_file.GetRecordCount());
        }
        /// ===========================================================
        /// <summary>
        /// Gets the start clock of the VOB data block.
        /// </summary>
        /// <remarks>This method does not support to generate an error message.</remarks>
        /// <returns>The start clock</returns>

        public ulong GetFirstATS()
        {
            // Relies on m_firstData having been read; before that it returns the default value of
            // the struct field.
            return (m_firstData.uiStartATC);
        }
        /// ===========================================================
        /// <summary>
        /// Gets the finish clock of the VOB data block.
        /// </summary>
        /// <remarks>This method does not support to generate an error message.</remarks>
        /// <returns>The finish clock</returns>

        public ulong GetLastATS()
        {
            // Relies on m_lastData having been read, the same way as GetFirstATS.
            return (m_lastData.uiEndATC);
        }

        /// ===========================================================
        /// <summary>
        /// Opens the alignment.ifo file of the IMF folder.
        /// </summary>
        /// <returns>True or False</returns>

        public bool Open(string imfFolder)
        {
            m_errorStr = "";
            m_path = imfFolder;
            m_coarseList = null;
            m_file = new CIMF_alignment(imfFolder, 0);
            if (m_file.Open() == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            "Failed in opening the alignment.ifo file. (" + m_file.GetFullPath() + ")");
                m_file = null;
                return (false);
            }

            // The first and the last record give the clock range; the coarse list speeds up the
            // search by clock.
            if (SetLastSPN() == false)
            {
                Close();
                return (false);
            }
            if (m_lastAU < 0 ||
                SeekByRecNo(0) == false || ReadRecord(ref m_firstData) == false ||
                SeekByRecNo(m_lastAU) == false || ReadRecord(ref m_lastData) == false ||
                CreateCoarseList() == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            "Failed in reading the alignment.ifo file. (" + m_file.GetFullPath() + ")");
                Close();
                return (false);
            }
            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Closes the alignment.ifo file.
        /// </summary>
        /// <returns>none</returns>

        public void Close()
        {
            if (m_file != null)
            {
                m_file.Close();
                m_file = null;
            }
        }

        /// ===========================================================
        /// <summary>
        /// Gets the AU number whose clock range holds the ATS.
        /// </summary>
        /// <returns>AU number or -1</returns>

        public long GetAlignNoByATS(ulong nATS)
        {
            long nStart = 0;
            long nEnd = m_lastAU;
            long nResult;

            // Searched from the coarse entry at or before the clock up to the next entry; the
            // last entry's group runs to the last record.
            if (m_coarseList != null)
            {
                int i = FindCoarseList(nATS);
                nStart = (long)i * 32;
                if (i + 1 < m_coarseList.Length)
                    nEnd = nStart + 32;
            }
            nResult = FindRecord(nATS, nStart, nEnd);
            if (nResult < 0)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            string.Format("ATS({0}) is not found in the alignment.ifo file. ({1})", nATS, m_path));
            }
            return (nResult);
        }

        /// ===========================================================
        /// <summary>
        /// Gets the start clock of the AU.
        /// </summary>
        /// <returns>The start clock</returns>

        public ulong GetStartATSByAU(long nAU)
        {
            if (ReadRecordByAU(nAU) == false) return (0);
            return (m_data.uiStartATC);
        }

        /// ===========================================================
        /// <summary>
        /// Gets the end clock of the AU.
        /// </summary>
        /// <returns>The end clock</returns>

        public ulong GetEndATSByAU(long nAU)
        {
            if (ReadRecordByAU(nAU) == false) return (0);
            return (m_data.uiEndATC);
        }

        /// ===========================================================
        /// <summary>
        /// Reads the record of the AU into m_data.
        /// </summary>
        /// <returns>True or False</returns>

        private bool ReadRecordByAU(long nAU)
        {
            if (nAU < 0 || nAU > m_lastAU || SeekByRecNo(nAU) == false || ReadRecord(ref m_data) == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            string.Format("AU({0}) is not found in the alignment.ifo file. ({1})", nAU, m_path));
                return (false);
            }
            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Sts the last S pn.
        /// </summary>
        /// <returns>True or False</returns>

        private bool SetLastSPN()
        {
            // Checked first because the record count below would be read from a null reader.
            if (m_file == null)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            "alignment.ifo file has not been opened.");
                return (false);
            }

            // A negative count is the reader's failure signal, not an empty file; an empty file
            // gives count 0.
            long count = m_file.GetRecordCount();
            if (count < 0)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_E_ALC_READ_ALIGNMENT_IFO,
                            "Failed in reading the alignment.ifo file.");
                return (false);
            }

            // Each record covers 32 SPNs, so 10 records give last SPN 319 and last AU 9; with
            // count 0 both become -1 and every SPN seek fails.
            m_lastSPN = count * 32 - 1;
            m_lastAU = count - 1;
            return (true);
        }

        /// ===========================================================
        /// <summary>
        /// Creates the coarse list.
        /// </summary>
        /// <returns>True or False</returns>

        private bool CreateCoarseList()
        {
            uint count, idx;
            uint recNum;

            // Built only once; later calls reuse the list even if records were added since.
            if (m_coarseList != null) return (true);

            // Integer division drops the trailing partial group: 100 records give 3 entries
            // (records 0, 32, 64).
            count = (uint)(m_file.GetRecordCount() / 32);
            // With fewer than 32 records the list stays null, the loop does not run and the method
            // returns true.
            if (count > 0)
                m_coarseList = new IMFData_Alignment[count];

            idx = 0;
            // The loop ends on idx, not recNum; recNum just steps through every 32nd record.
            for (recNum = 0; idx < count; recNum += 32)
            {
                if (SeekByRecNo(recNum) == false ||
                    ReadRecord(ref m_coarseList[idx]) == false) break;

                ++idx;
            }

            // False if any seek or read stopped the loop early, leaving later entries at their
            // default value.
            return (idx >= count);
        }


        /// ===========================================================
        /// <summary>
        /// Finds the record.
        /// </summary>
        /// <returns>-1(The number of record is not found.) or Record number</returns>

        private long FindRecord(ulong nATS, long nStartRecNo, long nEndRecNo)
        {
            long    nDist, nMiddle;
            IMFData_Alignment   temp = new IMFData_Alignment();

            // Searches by halving until at most 4096 records remain, then scans linearly.
            nDist = nEndRecNo - nStartRecNo;
            if (nDist <= 4096)
            {
                return (FindRecordSequence(nATS, nStartRecNo, nEndRecNo));
            }      

            // The middle record's end clock decides the half; a target equal to uiEndATC stays in
            // the lower half, which includes nMiddle.
            nMiddle = nDist/2 + nStartRecNo;
            if (SeekByRecNo(nMiddle) == true && ReadRecord(ref temp) == true)
            {
                // Both halves keep nMiddle, so the range shrinks to half plus one each step and
                // still ends below the 4096 threshold.
                if (nATS > temp.uiEndATC)
                    return (FindRecord(nATS, nMiddle, nEndRecNo));
                else
                    return (FindRecord(nATS, nStartRecNo, nMiddle));
            }

            // Returned when the middle record cannot be seeked or read, so a read error looks the
            // same as not found.
            return (-1);
        }    




        /// ===========================================================
        /// <summary>
        /// Finds the record sequence.
        /// </summary>
        /// <returns>Find Record Seqence</returns>

        private long FindRecordSequence(ulong nATS, long nStartRecNo, long nEndRecNo)
        {
            long nRecNo;
            long nResult;
            IMFData_Alignment   temp = new IMFData_Alignment();

            // -1 means not found; the loop stops on the next pass after a hit.
            nResult = -1;
            if ( SeekByRecNo(nStartRecNo) == false)
            {
                return (-1);
            }

            nRecNo  = nStartRecNo;
            // nEndRecNo is inclusive.
            for (  ; nRecNo <= nEndRecNo; nRecNo++)
            {
                if (nResult >= 0)
                    break;

                if (ReadRecord(ref temp) == false) // Reads one record
                    break;

                // Start and end clocks are both inclusive.
                if (nATS >= temp.uiStartATC && nATS <= temp.uiEndATC)
                    nResult = nRecNo;               // found

                // A clock that falls in a gap before a record maps to the previous record; before
                // record 0 it maps to record 0.
                if (nATS < temp.uiStartATC)
                    nResult = nRecNo != 0 ? nRecNo - 1 : 0;     // nextedge record
            }

            // Re-reads the hit into m_data because the loop's own reads overwrite temp and move
            // the file position past it.
            if (nResult >= 0)
            {
                if (SeekByRecNo(nResult) == false || ReadRecord(ref m_data) == false)
                {
                    nResult = -1;
                }
            }

            return (nResult);   
        }
    


        /// ===========================================================
        /// <summary>
        /// Finds the coarse list.
        /// </summary>
        /// <returns>Find Coarse List</returns>

        private int FindCoarseList(ulong nATS)
        {
            // Returns the last coarse entry whose start clock is not above nATS.
            int result;
            int i;
            int count = m_coarseList.Length;

            for (i = 0; i < count; i++)
            {
                if (m_coarseList[i].uiStartATC > nATS)
                    break;
            }

            // If the first entry already starts after nATS, i is 0 and the result below falls back
            // to the last entry rather than the first.
            result = i - 1;
            
            // With an empty coarse list count is 0, so this returns -1; with a null list the Length
            // read above throws.
            return ( result >= 0 ? result : count-1 );
        }


        /// ===========================================================
        /// <summary>
        /// Seeks the by SPN.
        /// </summary>
        /// <returns>Check for Error</returns>

        private bool SeekBySPN(long nSPN)
        {
            // Range check first, so SPNs past the last record are rejected without touching the
            // file.
            if (nSPN < 0 || nSPN > m_lastSPN) return (false);

            // SPN to record: SPN 70 lies in record 2.
            return( m_file.SeekRecord(nSPN/32) >= 0 ? true : false);
        }
        
        /// ===========================================================
        /// <summary>
        /// Seeks the by record no.
        /// </summary>
        /// <returns>Check for Error</returns>

        private bool SeekByRecNo(long nRecNo)
        {
            // Only a negative seek result counts as failure.
            return((m_file.SeekRecord(nRecNo) >= 0) ? true : false);
        }
        
        /// ===========================================================
        /// <summary>
        /// Reads the record.
        /// </summary>

        private bool ReadRecord(ref IMFData_Alignment data)
        {
            return m_file.ReadRecord(ref data);
        }

        /// ===========================================================
        /// <summary>
        /// Sets the error message.
        /// </summary>
        /// <returns>none</returns>

        private void SetErrorMsg(CErrorDetail.FileAllocatorErrorCode fsErrCode, MuxCommon.MuxStatusCode cmnErrCode,
                                 string msg)
        {
            m_fsErrCode = fsErrCode;
            m_cmnErrCode = cmnErrCode;
            m_errorStr = msg;
        }
    }
}
