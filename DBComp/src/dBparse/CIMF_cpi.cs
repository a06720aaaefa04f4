namespace DBComp.dBparse {
using System;
using MuxCommon;

	/// <summary>
	/// Reads fixed-size clip-position index records from a CPI file and decodes each into an
	/// IMFData_CPI.
	/// </summary>
	class CIMF_cpi: CIMFBase
		{
			/// <summary>
			/// The STC id is not used here; it selects the file path only when passed to Open(byte,
			/// string).
			/// </summary>
			public CIMF_cpi(string pPath, byte bySTC_id) : base(FileType.FileType_cpi,pPath, 0, 17) { }

	public	void Open(byte bySTC_id, string pFileName)
	{

		openDB(String.Format("{0}/SSQ{1}/CPI/{2}", m_pPath, bySTC_id, pFileName));

	}

	public override void Open()
	{
	}
	public override void Close()
	{

		closeDB();
	}

	/// <summary>
	/// Returns false at the end of the file; a truncated tail is reported (MUXERR_FILE_ERROR). On
	/// any exception the file is closed before the error goes on.
	/// </summary>
	public	bool ReadRecord(ref IMFData_CPI pData)
	{
		Exception	excptn;
		MuxStatusCode	err;

		excptn = null;

		try
		{
			// readRecord's byte count is compared with the record size so that a partial record is
			// never decoded.
			int retReadRecord = readRecord();

			/* Check Record-Size */
			if (retReadRecord != m_uiRecordSize)
			{
				return isEndOfFile((uint)retReadRecord);			//Err(RM_InvalidCPi)
			}

			/* Convert Record-Data to Structure-Data*/
			convert(ref pData);
			
			return	true;
		}
		catch(MuxApplicationException e)
		{
			closeDB();				// include resource release
			throw e;				// send to next laver
		}
		catch(Exception e)
		{
			excptn = e;
			closeDB();									// include resource release

			err = MuxStatusCode.MUXERR_FAILED;

			if (excptn.GetType() == typeof(FormatException))
			{
					err = MuxStatusCode.MUXERR_FAILED;
			}
			else if (excptn.GetType() == typeof(System.IO.FileNotFoundException) ||
				excptn.GetType() == typeof(System.IO.DirectoryNotFoundException) ||	
				excptn.GetType() == typeof(System.IO.IOException) ||
				excptn.GetType() == typeof(System.UnauthorizedAccessException) ||	
				excptn.GetType() == typeof(System.ArgumentException) ||
				excptn.GetType() == typeof(System.NotSupportedException))
			{
				err = MuxStatusCode.MUXERR_FILE_ERROR;
			}
			else if (excptn.GetType() == typeof(System.Xml.XmlException))
			{
				err =  MuxStatusCode.MUXERR_XMLPARSE_ERROR;
			}
			else if (excptn.GetType() == typeof(MuxApplicationException))
			{
				throw excptn;	
			}
			else
			{
				err = MuxStatusCode.MUXERR_FAILED;					/* default */
			}

			// ThrowMuxErr turns the exception into a MuxApplicationException carrying the mapped
			// status code, so control does not come back here.
			this.ThrowMuxErr(err, excptn.Message);
			return	false;				// unreachable
		}
	}

	/// <summary>
	/// Reads one video record. If it is an END type, the following record is folded into it so that
	/// callers see one NORMAL entry. If the file ends after the first record, false is returned
	/// after it was already consumed; a record cut short is reported.
	/// </summary>
	public	bool ReadVideoRecord(ref IMFData_CPI pData)
	{
		Exception	excptn;
		MuxStatusCode	err;
		uint	uiRet;

		excptn = null;

		// to read 2 record when video-end-code exist at first record of video stream.
		try
		{
			uiRet = readRecord();

			/* Check Record-Size */
			if (uiRet != m_uiRecordSize)
			{
				return isEndOfFile(uiRet);
			}

			/* Convert Record-Data to Structure-Data*/
			convert(ref pData);
			// Only the three END variants trigger the merge. Every other type is returned exactly
			// as read.
			if ((pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END)
			 || (pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END_WITH_OL)
			 || (pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END_WITH_INTER))
			{
				uiRet = readRecord();

				/* Check Record-Size */
				if (uiRet != m_uiRecordSize)
				{
					return isEndOfFile(uiRet);
				}
				IMFData_CPI	imfData;
				imfData = new IMFData_CPI();
				/* Convert Record-Data to Structure-Data*/
				convert(ref imfData);
				// The merged entry keeps the first record's PTS and start SPN and takes the end
				// SPN from the second. Sizes add, so 100 and 50 give 150.
				pData.uiEndSPN = imfData.uiEndSPN;
				pData.uiSize += imfData.uiSize;
				// The sequence end flag is set if either record carried it.
				pData.sequenceEndCodeFlag |= imfData.sequenceEndCodeFlag;
				// Each END variant maps to its matching NORMAL variant, and the OL and INTER
				// distinctions are kept.
				if (pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END)
				{
					pData.byType = (byte)cpi_type.CPI_TYPE_VIDEO_NORMAL;
				}
				if (pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END_WITH_OL)
				{
					pData.byType = (byte)cpi_type.CPI_TYPE_VIDEO_NORMAL_WITH_OL;
				}
				if (pData.byType == (byte)cpi_type.CPI_TYPE_VIDEO_END_WITH_INTER)
				{
					pData.byType = (byte)cpi_type.CPI_TYPE_VIDEO_NORMAL_WITH_INTER;
				}
			}
			
			return	true;
		}
		catch(MuxApplicationException e)
		{
			closeDB();				// include resource release
			throw e;				// send to next laver
		}
		catch(Exception e)
		{
			excptn = e;
			closeDB();					// include resource release

			err = MuxStatusCode.MUXERR_FAILED;

			if (excptn.GetType() == typeof(FormatException))
			{
					err = MuxStatusCode.MUXERR_FAILED;
			}
			else if (excptn.GetType() == typeof(System.IO.FileNotFoundException) ||
				excptn.GetType() == typeof(System.IO.DirectoryNotFoundException) ||	
				excptn.GetType() == typeof(System.IO.IOException) ||
				excptn.GetType() == typeof(System.UnauthorizedAccessException) ||	
				excptn.GetType() == typeof(System.ArgumentException) ||
				excptn.GetType() == typeof(System.NotSupportedException))
			{
				err = MuxStatusCode.MUXERR_FILE_ERROR;
			}
			else if (excptn.GetType() == typeof(System.Xml.XmlException))
			{
				err =  MuxStatusCode.MUXERR_XMLPARSE_ERROR;
			}
			else if (excptn.GetType() == typeof(MuxApplicationException))
			{
				throw excptn;	
			}
			else
			{
				err = MuxStatusCode.MUXERR_FAILED;					/* default */
			}

			this.ThrowMuxErr(err, excptn.Message);
			return	false;				// unreachable
		}
	}

	/// <summary>
	/// Gives false for the end of the file (no byte read); a record cut short is an invalid CPI
	/// file and is reported.
	/// </summary>
	bool isEndOfFile(uint uiReadSize)
	{
		if (uiReadSize != 0)
		{
			this.ThrowMuxErr(MuxStatusCode.MUXERR_FILE_ERROR, String.Format("{0}: the last record is {1} of {2} bytes", m_pStream.Name, uiReadSize, m_uiRecordSize));
		}
		return false;
	}

	/* private function */
	void convert(ref IMFData_CPI pData)
	{

		ulong	compos;

		// compos starts at the highest bit index of the record and moves down as each field is
		// taken. The fields use 8+33+24+32+32+1+1+1+2 = 134 bits, so the record must be at least
		// 17 bytes, where compos begins at 135.
		compos = (ulong)m_uiRecordSize*8 -1;

		pData.byType = (byte)get_bit(compos, 8);
		compos = compos - 8;
		// The PTS is 33 bits wide, so it needs a 64-bit holder and is not narrowed.
		pData.uiPTS = get_bit(compos, 33);
		compos = compos - 33;
		pData.uiSize = (uint)get_bit(compos, 24);
		compos = compos - 24;
		pData.uiStartSPN = (uint)get_bit(compos, 32);
		compos = compos - 32;
		pData.uiEndSPN = (uint)get_bit(compos, 32);
		compos = compos - 32;
		
		/* angle contxt */
		if ((uint)get_bit(compos, 1) == 1)
			pData.bIsAngleChangePoint = true;
		else
			pData.bIsAngleChangePoint = false;
		compos = compos -1;

		/* sequence contxt */
		if ((uint)get_bit(compos, 1) == 1)
			pData.sequenceEndCodeFlag = true;
		else
			pData.sequenceEndCodeFlag = false;
		compos = compos -1;

		/* gop header contxt */
		if ((uint)get_bit(compos, 1) == 1)
			pData.beginningOfGopFlag = true;
		else
			pData.beginningOfGopFlag = false;
		compos = compos -1;

		pData.compositionState = (byte)get_bit(compos, 2);
		compos = compos - 2;

		return ;
	}

	}//class CIMF_cpi

	/// <summary>
	/// Record types of the multiplexer's CPI records (the first byte of each record). The
	/// multiplexer that writes them is outside this tree; these are the codes this reader assumes.
	/// </summary>
	enum cpi_type : byte
	{
		CPI_TYPE_VIDEO_NORMAL				= 0,
		CPI_TYPE_VIDEO_NORMAL_WITH_OL		= 1,
		CPI_TYPE_VIDEO_NORMAL_WITH_INTER	= 2,
		CPI_TYPE_VIDEO_END					= 3,
		CPI_TYPE_VIDEO_END_WITH_OL			= 4,
		CPI_TYPE_VIDEO_END_WITH_INTER		= 5,
	}
}//namespace DBComp.dBparse
