/*
 * Reads the binary and text information files kept for a recorded stream and unpacks them into
 * plain records. CIMFBase holds the open stream, a fixed-size record buffer and, for the CPI and
 * alignment types, a 4096-byte staging buffer that readRecord refills; get_bit then pulls
 * big-endian bit fields out of the record buffer. Each subclass builds its own path under the root
 * path, mostly inside an SSQ folder named by the STC id, and its private convert walks a bit
 * position down from the record's top bit. The sequence reader closes after its single record, the
 * list reader closes at end of file, and the CPI and alignment readers stay open until Close.
 */
using System;
using System.IO;
using MuxCommon;


namespace FileAllocator
{
	#region IMFData
	//-------------------------------------------------
	//	IMFData
	//-------------------------------------------------
	/// <summary>
	/// STC-sequence統合情報
	/// </summary>
	public struct IMFData_MSTSInfo
	{
		/// <summary>itemsはm2tsパケットのレコードレート</summary>
		public UInt32	uiTSRecRate;
		
		/// <summary>STC-sequenceの総数</summary>
		public Byte	byNumSSQ;
		
		/// <summary>STC-sequenceのパケット数</summary>
		public UInt32	uiNumSourcePackets;
	};
	
	
	/// <summary>
	/// シーケンス１個分の情報（sequence.ifo からの抜粋）
	/// </summary>
	public struct IMFData_SeqInfo
	{
		/// PCRパケットのPID
		public UInt16 uiPCR_PID;
		/// PCRが切り替わるタイミングのSPN
		public UInt32 uiSPN_STC_start;
		/// 切り替わりPCRのBase
		public UInt64 uiFirstSTC_base;
		/// <summary>
		/// The 9-bit extension that belongs with the 33-bit first STC base; convert reads it right
		/// after the base.
		/// </summary>
		public UInt16 uiFirstSTC_extension;
		public UInt64 uiLastSTC_base;
		public UInt16 uiLastSTC_extension;
		/// <summary>
		/// The two video times are the last 33-bit fields convert reads; the final 10 bits of the
		/// 26-byte record are left unread.
		/// </summary>
		public UInt64 uiVideoStartPtm;
		public UInt64 uiVideoEndPtm;
	};
	
	/// <summary>CPIリストのレコード</summary>
	public class IMFData_CPIList
	{
		// cpifile のPID
		public UInt16	uiPID;
		
		// cpifile のストリームタイプ
		public Byte	byStream_coding_type;
		
		// cpifile のパス
		public String pCPIFileName;
	};
	
	
	/// <summary>CPIエントリポイントマップ</summary>
	public struct IMFData_CPI
	{
		// Entry Point type
		public Byte		byType;
		
		// Entry Point PTS
		public UInt64		uiPTS;
		
		// Entry Point size ( unit:packets )
		public UInt32		uiSize;
		
		// Entry Point Start SPN ( Source packet number )
		public UInt32		uiStartSPN;
		
		// Entry Point End SPN ( Source packet number )
		public UInt32		uiEndSPN;
		
		// Angle切り替わり点
		public Boolean		bIsAngleChangePoint;
		
		// Sequentialの終点
		public Boolean		bIsSequenceEnd;
		
		// GOP開始点
		public Boolean		bIsStartGop;

		// SYNTAX_composition_state (ref Table 4-6 in Ver. 4)
		public Byte		byCompositionState;
		/// <summary>
		/// The last two bits of the 17-byte record, read after the composition state.
		/// </summary>
		public Byte		byReserved;
	};
	
	
	/// <summary>アライメントレコード</summary>
	public struct IMFData_Alignment
	{
		// AV Start Point in this sector (Valid only in PLAYLIST)
		public UInt64		uiStartATC;
		
		// AV End Point in this sector (Valid only in PLAYLIST)
		public UInt64		uiEndATC;
	};
	#endregion
	
	
	#region CIMFBase
	//-------------------------------------------------
	//	CIMFBase
	//-------------------------------------------------
	/// <summary>
	/// IMFファイル操作基底クラス
	/// </summary>
	public abstract partial class CIMFBase
	{
		#region メソッド
		/// <summary>
		/// Every field is reset before the arguments are kept. A record size of 0, which the
		/// cpi.list reader passes, leaves m_recBuff null, because that type parses text and never
		/// calls readRecord or get_bit.
		/// </summary>
		public CIMFBase(FileType fileType, String pPath, Byte bySTC_id, UInt16 uiRecordSize)
		{
			m_readBuff				= null;
			m_uiCurrBuffP			= 0;
			m_uiBuffDataSize		= 0;
			m_pStream				= null;
			m_pBinReader			= null;
			m_pTxtReader			= null;
			m_pPath					= null;
			m_bySTC_id				= 0;
			m_uiRecordSize			= 0;
			m_recBuff				= null;
			m_version				= 0;

			m_fileType				= fileType;
			m_pPath					= pPath;
			m_bySTC_id				= bySTC_id;
			m_uiRecordSize			= uiRecordSize;
			if (m_uiRecordSize != 0)
			{
				byte[] pBuffer = new byte[m_uiRecordSize];
				pBuffer.Initialize();
				m_recBuff = pBuffer;
			}
			// Only the types read through readRecord get the staging buffer; for the others
			// m_readBuff stays null, so readRecord must not be called on them.
			if ((fileType == FileType.FileType_cpi)
			||	(fileType == FileType.FileType_alignment))
			{
				byte[] readBuff = new byte[4096];	// 読み込みバッファ
				readBuff.Initialize();
				m_readBuff = readBuff;
			}
			// Version reports this fixed 16 for every type.
			m_version				= 16;
		}
		
		public abstract Boolean Open();
		public abstract void Close();

		/// <summary>
		/// The cpilist type owns only the text reader. Each type closes its reader only when it
		/// was opened; the other types close the stream together with the binary reader.
		/// </summary>
		protected void closeDB()
		{
			if ( m_fileType != FileType.FileType_cpilist )
			{
				if (m_pBinReader != null)
				{
					m_pBinReader.Close();
					m_pStream.Close();
				}
			}
			else if (m_pTxtReader != null)
			{
				m_pTxtReader.Close();
			}
		}

		/// <summary>
		/// Copies one record into m_recBuff, refilling the staging buffer as often as needed, and
		/// returns the count of bytes placed; a count below m_uiRecordSize means end of file came
		/// midway. For example, with a 17-byte record and 5 unread bytes buffered, the 5 are
		/// copied, a refill reads up to 17 bytes, and the first 12 complete the record, leaving the
		/// position at 12. On the first call both counters are 0, so it begins with a refill.
		/// </summary>
		protected UInt16 readRecord()
		{
			UInt16	uiLeft;
			UInt16	uiReadLen;
			UInt16	uiCopySize;

			uiReadLen = 0;
			uiLeft = m_uiRecordSize;
			uiCopySize = (UInt16)(m_uiBuffDataSize - m_uiCurrBuffP);
			if (uiCopySize < uiLeft)
			{
				do
				{
					Array.Copy(m_readBuff, m_uiCurrBuffP, m_recBuff, uiReadLen, uiCopySize);
					m_uiCurrBuffP = 0;
					uiLeft -= uiCopySize;
					uiReadLen += uiCopySize;
					// バッファを再充填
					m_uiBuffDataSize = (UInt16)m_pBinReader.Read(m_readBuff, 0, (Int32)m_uiRecordSize);
					if (m_uiBuffDataSize == 0)
					{
						// At end of file the bytes gathered so far are returned, and callers
						// compare that count with the record size.
						return (UInt16)(m_uiRecordSize - uiLeft);
					}
					uiCopySize = (UInt16)(m_uiBuffDataSize - m_uiCurrBuffP);
				}
				while (uiCopySize < uiLeft);
			}
			
			Array.Copy(m_readBuff, m_uiCurrBuffP, m_recBuff, uiReadLen, uiLeft);
			m_uiCurrBuffP += uiLeft;
			uiLeft = 0;
			return (UInt16)(m_uiRecordSize - uiLeft);
		}
		
		/// <summary>
		/// Returns bit_length bits right-aligned, most significant first. Bits are numbered from
		/// the last byte's lowest bit (0) up to the first byte's highest (record size × 8 − 1). For
		/// a 26-byte record, start_bit 207 gives byte 0 and mask 0x80, so 16 bits read bytes 0 and
		/// 1 as one big-endian value. At most 64 bits fit in the result.
		/// </summary>
		protected UInt64 get_bit(UInt64 start_bit, UInt64 bit_length)
		{
			UInt64 ret = 0;
			UInt64 i = (UInt64)(m_uiRecordSize-1) - (start_bit >> 3);
			Byte bit = (Byte)(1 << (Int32)(start_bit & 7));
			
			UInt64 counter = 0;
			while (counter < bit_length)
			{
				ret <<= 1;
				
				if ((m_recBuff[i] & bit) != 0)
				{
					ret |= 1;
				}
				
				if (bit == 1)
				{
					bit = 0x80;
					i++;
				}
				else
				{
					bit >>= 1;
				}
				counter++;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Returns the new position, or -1 when the seek throws for any reason, including no stream
		/// being open.
		/// </summary>
		protected Int64 SeekFromBegin(Int64 pos)
		{
			try
			{
				return m_pStream.Seek(pos, SeekOrigin.Begin);
			}
			catch (Exception e)
			{
			}
			
			return -1;
		}
		#endregion

		#region プロパティ
		public UInt16 Version
		{
			get
			{
				return (UInt16)m_version;
			}
		}
		#endregion

		#region 変数
		/// <summary>
		/// Closed together with m_pBinReader in closeDB, and the stream SeekFromBegin moves.
		/// </summary>
		protected System.IO.FileStream	m_pStream;
		protected System.IO.BinaryReader m_pBinReader;
		protected System.IO.StreamReader m_pTxtReader;
		protected String				m_pPath;
		protected Byte					m_bySTC_id;
		/// <summary>
		/// Record length in bytes; it fixes the bit numbering used by get_bit and every convert
		/// layout.
		/// </summary>
		protected UInt16					m_uiRecordSize;
		protected byte[]				m_recBuff;
		/// <summary>
		/// m_uiCurrBuffP is the next unread index and m_uiBuffDataSize the count of valid bytes;
		/// being private, only readRecord moves them.
		/// </summary>
		private byte[]					m_readBuff;
		private UInt16					m_uiCurrBuffP;
		private UInt16					m_uiBuffDataSize;
		private FileType				m_fileType;
		protected UInt16					m_version;
		#endregion
	}
	#endregion
	

	#region CIMF_m2ts
	//-------------------------------------------------
	//	CIMF_m2ts
	//-------------------------------------------------
	/// <summary>
	/// STC-sequence統合情報ファイル操作クラス
	/// </summary>
	public partial class CIMF_m2ts : CIMFBase
	{
		#region メソッド
		public override Boolean Open()
		{
			// This file sits directly under the root path, with no SSQ folder.
			return openDB(String.Format("{0}/m2ts.ifo", m_pPath));
		}
		
		public override void Close()
		{
			closeDB();
		}
		#endregion
		
		#region プロパティ
		#endregion
		
		#region 変数
		private IMFData_MSTSInfo m_data;
		private Boolean m_bIsRead;
		#endregion
	}
	#endregion
	
	
	#region CIMF_sequence
	//-------------------------------------------------
	//	CIMF_sequence
	//-------------------------------------------------
	/// <summary>
	/// シーケンス情報ファイル（sequence.ifo）操作クラス
	/// </summary>
	public class CIMF_sequence : CIMFBase
	{
		#region メソッド
		public CIMF_sequence(String pPath, Byte bySTC_id)
			:base(FileType.FileType_seqifo, pPath, bySTC_id, 26)
		{
		}
		
		public override Boolean Open()
		{
			return openDB(String.Format("{0}/SSQ{1}/sequence.ifo", m_pPath, m_bySTC_id));
		}
		
		public override void Close()
		{
			closeDB();
		}
		
		/// <summary>
		/// Opens, reads one record and closes before converting, so no file is held between calls.
		/// A failed Open returns false at once; any exception during reading or conversion closes
		/// the file and returns false.
		/// </summary>
		public Boolean ReadData(ref IMFData_SeqInfo pData)
		{
			Boolean bRtn = Open();
			if (bRtn == false)
			{
				return false;
			}
			try
			{
				// レコードを読み出し
				m_pBinReader.Read(m_recBuff, 0, (Int32)m_uiRecordSize);
				closeDB();
				// 各データに変換
				convert(ref pData);
			}
			catch ( Exception e )
			{
				closeDB();
				bRtn = false;
			}
			return bRtn;
		}
		
		/// <summary>
		/// Fields follow each other with no gaps: 16+32+33+9+33+9+33+33 bits. Resizing one shifts
		/// every later field.
		/// </summary>
		private void convert(ref IMFData_SeqInfo pData)
		{
			UInt64 pos = (UInt64)(m_uiRecordSize*8-1);
			
			pData.uiPCR_PID					= (UInt16)get_bit(pos, 16);
			pos -= 16;
			pData.uiSPN_STC_start			= (UInt32)get_bit(pos, 32);
			pos -= 32;
			pData.uiFirstSTC_base			= get_bit(pos, 33);
			pos -= 33;
			pData.uiFirstSTC_extension		= (UInt16)get_bit(pos,  9);
			pos -= 9;
			pData.uiLastSTC_base			= get_bit(pos, 33);
			pos -= 33;
			pData.uiLastSTC_extension		= (UInt16)get_bit(pos,  9);
			pos -= 9;
			pData.uiVideoStartPtm			= get_bit(pos, 33);
			pos -= 33;
			pData.uiVideoEndPtm				= get_bit(pos, 33);
		}
		#endregion
		
		#region プロパティ
		#endregion
		
		#region 変数
		#endregion
	}
	#endregion

	
	#region CIMF_cpilist
	//-------------------------------------------------
	//	CIMF_cpilist
	//-------------------------------------------------
	/// <summary>
	/// cpi.list ファイル（CPIの情報）操作クラス
	/// </summary>
	public class CIMF_cpilist : CIMFBase
	{
		#region メソッド
		public CIMF_cpilist(String pPath, Byte bySTC_id)
			:base(FileType.FileType_cpilist, pPath, bySTC_id, 0)
		{
		}
		
		public override Boolean Open()
		{
			return openDB(String.Format("{0}/SSQ{1}/CPI/cpi.list", m_pPath, m_bySTC_id));
		}
		
		public override void Close()
		{
			closeDB();
		}
		
		/// <summary>
		/// Opens the list on the first call, then parses one line per call. End of file or a read
		/// error closes the list and returns false; any line read returns true, even one with fewer
		/// fields.
		/// </summary>
		public Boolean ReadLine(ref IMFData_CPIList pData)
		{
			Int32	stat;
			Int32	pos;
			Int32	tokenLen, fieldNo, tokenStart;
			UInt16	uiCurr;
			Boolean	bRtn = true;
			
			String s = null;
			fieldNo = 0;
			tokenLen = 0;			
			tokenStart = 0;			
			stat = 0;
			
			if (m_pTxtReader == null)
			{
				bRtn = Open();
				if (bRtn == false)
				{
					return false;
				}
			}

			try
			{
				s = m_pTxtReader.ReadLine();
				if (s == null)
				{
					closeDB();
					return false;
				}
			}
			catch (Exception e)
			{
				closeDB();
				return false;
			}
			
			// The caller's reference is replaced, so fields missing from the line stay 0 or null.
			pData = new IMFData_CPIList();

			for (pos = 0; pos < s.Length ; pos++)
			{
				uiCurr = s[pos];
				if (uiCurr == ' ')
				{
					if (stat == 3)
					{
						if (fieldNo == 0)
						{
							// tokenLen is the token's length, counted since tokenStart.
							pData.uiPID = Convert.ToUInt16(s.Substring(tokenStart, tokenLen), 16);
							fieldNo = 1;
						}
						else if (fieldNo == 1)
						{
							pData.byStream_coding_type = Convert.ToByte(s.Substring(tokenStart, tokenLen), 16);
							fieldNo = 2;
						}
					}
					// Any space ends the current token, so a name with a space keeps only the part
					// after its last space.
					stat = 1;
				}
				else if ((uiCurr == '"')
				||	(uiCurr == '\u8168'))
				{
					if (stat == 3)
					{
						pData.pCPIFileName = s.Substring(tokenStart, tokenLen);
						break;
					}
					stat = 2;
				}
				else
				{
					// Only a token's first character sets its start; tokenLen resets to 0 and the
					// increment below makes it count characters.
					if (stat != 3)
					{
						tokenLen = 0;
						tokenStart = pos;
					}
					stat = 3;
				}
				tokenLen++;
			}

			return bRtn;
		}
		#endregion
		
		#region プロパティ
		#endregion
		
		#region 変数
		#endregion
	}
	#endregion
	
	
	#region CIMF_cpi
	//-------------------------------------------------
	//	CIMF_cpi
	//-------------------------------------------------
	/// <summary>.cpi ファイル操作クラス</summary>
	public class CIMF_cpi : CIMFBase
	{
		#region メソッド
		/// <summary>
		/// The base is given STC id 0; the id used in the path comes with each Open(Byte, String)
		/// call.
		/// </summary>
		public CIMF_cpi(String pPath, Byte bySTC_id)
			:base(FileType.FileType_cpi, pPath, 0, 17)
		{
		}
		
		public Boolean Open(Byte bySTC_id, String pFileName)
		{
			return openDB(String.Format("{0}/SSQ{1}/CPI/{2}", m_pPath, bySTC_id, pFileName));
		}
		
		/// <summary>
		/// Does nothing and reports success; files are opened with the overload above.
		/// </summary>
		public override Boolean Open()
		{
			return true;
		}
		
		public override void Close()
		{
			closeDB();
		}
		
		/// <summary>
		/// A short record at end of file returns false with pData unchanged; any exception also
		/// returns false.
		/// </summary>
		public Boolean ReadRecord(ref IMFData_CPI pData)
		{
			Boolean bRtn = true;
			
			try
			{
				if (readRecord() != m_uiRecordSize)
				{
					bRtn = false;
				}
				else
				{
					convert(ref pData);
				}
			}
			catch (Exception e)
			{
				bRtn = false;
			}
			return bRtn;
		}
		
		/// <summary>
		/// All 136 bits are used: 8, 33, 24, 32 and 32, three 1-bit flags, then 2 and 2. From bit
		/// 135 the flags land on bits 6, 5 and 4, the composition state on 3–2 and the reserved
		/// value on 1–0.
		/// </summary>
		private void convert(ref IMFData_CPI pData)
		{
			UInt64 pos = (UInt64)(m_uiRecordSize*8-1);
			
			pData.byType = (Byte)get_bit(pos, 8);
			pos -= 8;
			pData.uiPTS = get_bit(pos, 33);
			pos -= 33;
			pData.uiSize = (UInt32)get_bit(pos, 24);
			pos -= 24;
			pData.uiStartSPN = (UInt32)get_bit(pos, 32);
			pos -= 32;
			pData.uiEndSPN = (UInt32)get_bit(pos, 32);
			pos -= 32;
			if (get_bit(pos, 1) == 1)
			{
				pData.bIsAngleChangePoint = true;
			}
			else
			{
				pData.bIsAngleChangePoint = false;
			}
			pos--;
			
			if (get_bit(pos, 1) == 1)
			{
				pData.bIsSequenceEnd = true;
			}
			else
			{
				pData.bIsSequenceEnd = false;
			}
			pos--;
			
			if (get_bit(pos, 1) == 1)
			{
				pData.bIsStartGop = true;
			}
			else
			{
				pData.bIsStartGop = false;
			}
			pos--;
			
			pData.byCompositionState	= (Byte)get_bit(pos, 2);
			// pos still marks the composition state's top bit, so pos-2 is the top bit of the
			// final two.
			pData.byReserved			= (Byte)get_bit(pos-2, 2);
		}
		#endregion
		
		#region プロパティ
		#endregion
		
		#region 変数
		#endregion
	}
	#endregion
	
	
	#region CIMF_alignment
	//-------------------------------------------------
	//	CIMF_alignment
	//-------------------------------------------------
	/// <summary>アライメント情報ファイル（alignment.ifo）操作クラス</summary>
	public partial class CIMF_alignment : CIMFBase
	{
		#region メソッド
		public override Boolean Open()
		{
			return openDB(String.Format("{0}/SSQ{1}/alignment.ifo", m_pPath, m_bySTC_id));
		}
		
		public override void Close()
		{
			closeDB();
		}
		
		/// <summary>
		/// Same contract as the CPI reader: false on a short record or any exception.
		/// </summary>
		public Boolean ReadRecord(ref IMFData_Alignment pData)
		{
			Boolean bRtn = true;
			
			try
			{
				if (readRecord() != m_uiRecordSize)
				{
					bRtn = false;
				}
				else
				{
					convert(ref pData);
				}
			}
			catch (Exception e)
			{
				bRtn = false;
			}
			return bRtn;
		}

		/// <summary>
		/// A cached value of 0 or more is returned at once. Otherwise the file length minus a
		/// 10-byte header is divided by the record size, dropping any partial record; if the file
		/// cannot be measured, m_recCount is returned unchanged.
		/// </summary>
		public Int64 GetRecordCount()
		{
			if (m_recCount >= 0)
			{
				return m_recCount;
			}
			
			String fileName = GetFullPath();
			FileInfo fileInfo;
			try
			{
				fileInfo = new FileInfo(fileName);
				m_recCount = (fileInfo.Length - 10) / m_uiRecordSize;
			}
			catch (Exception e)
			{
			}
			
			return m_recCount;
		}

		/// <summary>
		/// Skips the same 10-byte header; with a 16-byte record, record 3 starts at 16 × 3 + 10 =
		/// 58. A negative number, or a seek that fails or lands elsewhere, returns -1.
		/// </summary>
		public Int64 SeekRecord(Int64 recNum)
		{
			if (recNum < 0)
			{
				return -1;
			}
			Int64 nSeekPos = m_uiRecordSize * recNum + 10;
			
			if (SeekFromBegin(nSeekPos) != nSeekPos)
			{
				return -1;
			}
			
			return nSeekPos;
		}

		/// <summary>
		/// Builds the path GetRecordCount measures, with backslash separators.
		/// </summary>
		public String GetFullPath()
		{
			try
			{
				return String.Format("{0}\\SSQ{1}\\alignment.ifo", m_pPath, m_bySTC_id);
			}
			catch (Exception e)
			{
			}
			
			return null;
		}
		
		/// <summary>
		/// The first 8 bytes become the start ATC and the next 8 the end ATC, each big-endian.
		/// </summary>
		private void convert(ref IMFData_Alignment pData)
		{
			UInt64 pos = (UInt64)(m_uiRecordSize*8-1);
			
			pData.uiStartATC = get_bit(pos, 64);
			pos -= 64;
			pData.uiEndATC = get_bit(pos, 64);
		}
		#endregion
		
		#region プロパティ
		#endregion
		
		#region 変数
		private Int64 m_recCount;
		#endregion
	}
	#endregion
}
