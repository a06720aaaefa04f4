/*
 * Computes the smallest extent, in bytes, that keeps playback fed across a jump, and checks a
 * given run against it. CheckSize stores the AU range. CalcMinSize_ATS then validates the file's
 * recording rate, picks an access time from the drive type, layer change and jump width, and gets
 * the mean rate of the AU range through GetR_ext, which opens and closes the alignment file on
 * each call. Failures go to m_errorStr, which only the constructor empties; once it holds a
 * message, later calculations return -1.
 */
using System;

namespace FileAllocator
{
    public class CSeamlessExtentSize
    {
        public CAllocationFile          m_file;
        /// <summary>
        /// Jump width, compared against thresholds in GetAccessTimeBD25_50 and GetAccessTimeBD9 to
        /// choose the access time.
        /// </summary>
        public uint                     m_nWidth;
        /// <summary>
        /// True selects the tables with the larger added term: 380 or 376 instead of 20 or 16.
        /// </summary>
        public bool                     m_bLayer;
        public MuxCommon.MuxDriveType     m_driveType;
        /// <summary>
        /// Opened by GetR_ext and closed before it returns on success.
        /// </summary>
        public CImfAlignment            m_imfAln;
        public string                   m_errorStr;

        /// <summary>
        /// Inclusive AU record numbers whose clock span and count feed GetR_ext; set through
        /// SetTargetAU.
        /// </summary>
        protected long                  m_firstAU;
        protected long                  m_lastAU;

        /// ===========================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="CSeamlessExtentSize"/> class.
        /// </summary>
        /// <returns>none</returns>

        public CSeamlessExtentSize(CAllocationFile file, uint nWidth, bool bLayer, MuxCommon.MuxDriveType driveType)
        {
            m_file = file;
            m_nWidth = nWidth;
            m_bLayer = bLayer;
            m_driveType = driveType;
            m_imfAln = null;
            m_errorStr = "";
        }

        /// ===========================================================
        /// <summary>
        /// Sets the target AU.
        /// </summary>
        /// <returns>none</returns>

        public void SetTargetAU(long firstAU, long lastAU)
        {
            m_firstAU = firstAU;
            m_lastAU = lastAU;
        }
    
        /// ===========================================================
        /// <summary>
        /// Checks that a run of nSize bytes, the last contiguous extents of info, feeds the
        /// playback over the jump.
        /// </summary>
        /// <returns>0 (large enough), 1 (too small) or -1 (no minimum); m_errorStr tells why</returns>

        public int CheckSize(CExtentInfo info, long nSize)
        {
            // The range has to be set before CalcMinSize, because GetR_ext reads it.
            SetTargetAU( info.GetFirstAUNo(), info.GetLastAUNo() );
            long nMin = CalcMinSize();
            if ( nMin <= 0 ) return ( -1 );
            if ( nSize < nMin )
            {
                // Both sizes are shown in 2048-byte blocks (shift by 11).
                m_errorStr = string.Format( "Extent size is too small. size={0} blocks, Minimum size={1} blocks.", nSize >> 11, nMin >> 11 );
                return ( 1 );
            }
            return ( 0 );
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the size of the minimum.
        /// </summary>
        /// <returns>calculation result</returns>

        public long CalcMinSize()
        {
            return ( CalcMinSize_ATS() );
        }

        /// ===========================================================
        /// <summary>
        /// Calculates the minimum size_ TS record rate.
        /// </summary>
        /// <returns>calculation result</returns>

        private long CalcMinSize_TSRecRate()
        {
            long    tsRate;
            long    access;
            long    work;

	        tsRate = (long)m_file.RecRate << 3;

	        // Acquires access time.
	        access = GetAccessTime();

	        //======================
	        // Preconditions
	        //======================
            long maxTSRate = 54000000;
            // GetAccessTime sets no message, so this catches a message left by an earlier call,
            // such as the too-small result of CheckSize.
            if ( m_errorStr.Length > 0 ) return (-1);

	        if ( m_driveType == MuxCommon.MuxDriveType.MUX_DRIVE_BD9 )
	        {
		        if ( tsRate > 28000000 )
		        {
			        uint mbps;

			        mbps = (uint)(tsRate/1000000);
			        m_errorStr = string.Format("BD9 TS_Recording_Rate is larger than 28Mbps. ({0}Mbps)", mbps.ToString());
			        return (-1);
		        }
		        // BD9 lowers the rate used in the size formula as well as the allowed recording
		        // rate.
		        maxTSRate = 33229999;
	        }
	        else
	        {
		        if ( tsRate > 48000000 )
		        {
			        uint mbps;

			        mbps = (uint)(tsRate/1000000);
			        m_errorStr = string.Format("TS_Recording_Rate is larger than 48Mbps. ({0}Mbps)", mbps.ToString());
			        return (-1);
		        }
	        }

	        if ( tsRate <= 0 )
	        {
		        m_errorStr = "Failed in the acquisition of TS_Recording_rate.";
		        return (-1);
	        }

            work = tsRate * 192;
	        // size = work / (maxTSRate*188 - work) * maxTSRate*access/8000, with work =
	        // tsRate*192; the fraction grows without bound as work approaches maxTSRate*188.
	        long size = (long)( (double)work / (double)( maxTSRate * 188 - work ) * ( (maxTSRate*access)*0.000125) );
	        if ( size <= 0) 
	        {
		        m_errorStr = "Failed in the acquisition of TS_Recording_rate.";
		        return (-1);
	        }
            // Floor of 500,000 bytes, applied before rounding.
            if ( size < 500000 ) size = 500000;

            uint result = (uint)(size / 2048);
            uint check = (uint)(size % 2048);
            if (check != 0) 
            {
                result = result + 1;
            }

	        // Sectors round up to a multiple of 16 on BD9 and of 32 otherwise. For example,
	        // 700,000 bytes give 342 sectors, which are raised to 352 and returned as 720,896
	        // bytes.
	        if ( m_driveType == MuxCommon.MuxDriveType.MUX_DRIVE_BD9 )
	        {
		        result = ((result + 15) / 16) * 16;
	        }
	        else
            {
		        result = ((result + 31) / 32) * 32;
            }

	        return ( result * 2048);
        }


        /// ===========================================================
        /// <summary>
        /// Calculates the minimum size_ A ts.
        /// </summary>
        /// <returns>calculation result</returns>

        private long CalcMinSize_ATS()
        {
	        long	tsRate;
	        long	minSize;
	        uint	size;
            long    access;
	        ulong 	r_ext;

            // Here tsRate is only checked against the limits; the size formula below uses r_ext
            // from the alignment data.
            tsRate = (long)m_file.RecRate << 3;

	        // Acquires access time.
	        access = GetAccessTime();

	        //======================
	        // Preconditions
	        //======================
            long maxTSRate = 54000000;
            if ( m_errorStr.Length > 0 ) return (-1);

	        if ( m_driveType == MuxCommon.MuxDriveType.MUX_DRIVE_BD9 )
	        {
		        if ( tsRate > 28000000 )
		        {
			        uint mbps;
			        mbps = (uint)(tsRate/1000000);
			        m_errorStr = string.Format("BD9 TS_Recording_Rate is larger than 28Mbps. ({0}Mbps)", mbps.ToString());
			        return (-1);
		        }
		        maxTSRate = 33229999;
	        }
	        else
	        {
		        if ( tsRate > 48000000 )
		        {
			        uint mbps;
			        mbps = (uint)(tsRate/1000000);
			        m_errorStr = string.Format("TS_Recording_Rate is larger than 48Mbps. ({0}Mbps)", mbps.ToString());
			        return (-1);
		        }
	        }

	        if ( tsRate <= 0 )
	        {
		        m_errorStr = "Failed in the acquisition of TS_Recording_rate.";
		        return (-1);
	        }

	        // Acquires R_ext.

            r_ext = GetR_ext();
            // GetR_ext reports failure only through m_errorStr and returns 0 in that case.
            if ( m_errorStr.Length > 0 )
	        {
		        CloseAlignmentFile();
		        return (-1);
	        }

            ulong work = r_ext * 192;
            // Same formula as CalcMinSize_TSRecRate with r_ext in place of tsRate, rounded up.
            // Example: r_ext 24,000,000, maxTSRate 54,000,000 and access 199 give 4,608,000,000 /
            // 5,544,000,000 * 1,343,250 = 1,116,467.5, so minSize is 1,116,468.
            minSize = (long)Math.Ceiling ( (double)work / (double)( maxTSRate * 188 - (long)work ) * ( (maxTSRate*access)*0.000125) );

	        // A rate at or above what the drive can read makes the denominator zero or negative,
	        // which ends up here.
	        if ( minSize <= 0 )
	        {
		        m_errorStr = "Failed in the calculation of the minimum extent size.";
		        CloseAlignmentFile();
		        return (-1);
	        }

            if ( minSize < 500000 ) minSize = 500000;     // Not 500Kbytes, but 500K[Bytes](decimal system)

            size = (uint)(minSize / 2048);
            if ( minSize % 2048 != 0 )
	        {
		        size += 1;                         // Rounds order of sectors.
	        }

 	        // Rounds the sector count up to a multiple of 3 and returns bytes: 1,116,468 bytes are
 	        // 546 sectors, (546+2)/3 = 182, and 182 * 6144 = 1,118,208.
 	        return ( ((size+2) / 3) * 6144 );
        }


        /// ===========================================================
        /// <summary>
        /// Gets the access time.
        /// </summary>
        /// <returns>Access Time</returns>

        private uint GetAccessTime()
        {
            uint result;

            if ( m_driveType == MuxCommon.MuxDriveType.MUX_DRIVE_BD9 )
                result = GetAccessTimeBD9();
            else
                result = GetAccessTimeBD25_50();

            return (result);
        }


        /// ===========================================================
        /// <summary>
        /// Gets the access time_ BD2 5_50.
        /// </summary>
        /// <returns>Access Time</returns>

        private uint GetAccessTimeBD25_50()
        {
	        uint access;

	        // With a layer change, widths up to 5000, 10000 and 20000 map to 179, 210 and 270, and
	        // wider ones to 330; then 380 is added, so width 12000 gives 650.
	        if ( m_bLayer == true )
	        {
		        if ( m_nWidth <= 5000 )
			        access = 179;
		        else if ( m_nWidth <= 10000 )
			        access = 210;
		        else if ( m_nWidth <= 20000 )
			        access = 270;
		        else
			        access = 330;

		        access += 380;
	        }
	        else
	        {
		        // Without a layer change, a further tier up to 40000 keeps 330 and wider widths
		        // take 650; then 20 is added, so width 5000 gives the 199 used in the example
		        // above.
		        if ( m_nWidth <= 5000 )
			        access = 179;
		        else if ( m_nWidth <= 10000 )
			        access = 210;
		        else if ( m_nWidth <= 20000 )
			        access = 270;
		        else if ( m_nWidth <= 40000 )
			        access = 330;
		        else 
			        access = 650;

		        access += 20;
	        }

	        return ( access );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the access time_B d9.
        /// </summary>
        /// <returns>Access Time</returns>

        private uint GetAccessTimeBD9()
        {
	        // Same shape as GetAccessTimeBD25_50, with width thresholds one fifth as large (1000,
	        // 2000, 4000, 8000) and 376 or 16 added.
	        uint access;

	        if ( m_bLayer == true )
	        {
		        if ( m_nWidth <= 1000)
			        access = 179;
		        else if ( m_nWidth <= 2000 )
			        access = 210;
		        else if ( m_nWidth <= 4000 )
			        access = 270;
		        else
			        access = 330;

		        access += 376;
	        }
	        else
	        {
		        if ( m_nWidth <= 1000 )
			        access = 179;
		        else if ( m_nWidth <= 2000 )
			        access = 210;
		        else if ( m_nWidth <= 4000 )
			        access = 270;
		        else if ( m_nWidth <= 8000 )
			        access = 330;
		        else
			        access = 650;

		        access += 16;
	        }

	        return (access);
        }

        /// ===========================================================
        /// <summary>
        /// Opens the alignment file.
        /// </summary>
        /// <returns>True or False</returns>

        private bool OpenAlignmentFile()
        {
	        // A new instance on each call; GetR_ext pairs it with CloseAlignmentFile.
	        m_imfAln = new CImfAlignment();

            bool result = m_imfAln.Open(m_file.ImfFolder);
            if ( result == false ) {
                m_errorStr = m_imfAln.ErrorString;
            }

	        return ( result );
        }
        
        /// ===========================================================
        /// <summary>
        /// Closes the alignment file.
        /// </summary>
        /// <returns>none</returns>

        private void CloseAlignmentFile()
        {
	        if ( m_imfAln != null)
	        {
		        m_imfAln.Close();
		        m_imfAln = null;
	        }
        }

        /// ===========================================================
        /// <summary>
        /// Gets the R_ext.
        /// </summary>
        /// <returns>R_ext</returns>

        private ulong GetR_ext()
        {
	        if ( OpenAlignmentFile() == false ) return (0);

	        long	r_ext=0;
	        // RecRate times 8, the same scaling as tsRate.
	        ulong   w_ext = m_file.RecRate << 3;
	        ulong	startTimeSAP, endTimeSAP;
            ulong   auNum;

	        startTimeSAP = GetATS_Start();
	        endTimeSAP = GetATS_End();
	        // Inclusive AU count times 32: AUs 0 to 9 give 320.
	        auNum = (ulong)((1-m_firstAU + m_lastAU) * 32);

	        if ( m_errorStr.Length == 0 )
	        {
		        // 3.7037037037037036e-8 equals 1/27,000,000, so the clock span is divided by
		        // 27,000,000 before 1504/w_ext is added. Example: 320, a span of 27,000,000 ticks
		        // and w_ext 48,000,000 give 481,280 / 1.0000313, rounded up to 481,265.
		        r_ext = (long)Math.Ceiling( auNum * 1504.0 / ( (endTimeSAP-startTimeSAP) * 3.7037037037037036e-8 + 1504.0/w_ext ));
	        }

            // Closed once the file has been opened, so each call reopens it.
            CloseAlignmentFile();

	        return ( (ulong)r_ext );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the AT s_ start.
        /// </summary>
        /// <returns>AT S_ start</returns>

        private ulong GetATS_Start()
        {
            // GetStartATSByAU returns 0 for an AU outside the file and records the reason in
            // m_imfAln's ErrorString, not in m_errorStr.
            return ( m_imfAln.GetStartATSByAU( m_firstAU ) );
        }

        /// ===========================================================
        /// <summary>
        /// Gets the AT s_ end.
        /// </summary>
        /// <returns>AT S_ end</returns>

        private ulong GetATS_End()
        {
            return ( m_imfAln.GetEndATSByAU( m_lastAU ) );
        }
    }
}
