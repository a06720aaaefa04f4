/*
 * Reads the multiplexer's intermediate files under a folder path. CIMFBase opens a file, either
 * binary skipping its first 10 bytes or, for cpi.list, as text, maps open failures to Mux status
 * codes, and offers record buffering and most-significant-first bit extraction. CIMF_m2ts reads
 * three header values from m2ts.ifo once and caches them; CIMF_sequence reads one 26-byte record
 * from the sequence file of an STC id and decodes its bit fields; CIMF_cpilist returns cpi.list
 * one parsed line per call, opening the file on first use and closing it at end of file. Each
 * reader calls Open, reads, then closeDB, and raises errors through ThrowMuxErr.
 */
using System;
using MuxCommon;
using DBComp;

namespace DBComp.dBparse
{
	/// <summary>
	/// Holds the folder path, STC id, record size and one open reader at a time.
	/// </summary>
	internal abstract class CIMFBase : MuxCommon.MuxNotice
	{
		public abstract void Open();
		public abstract void Close();

		/// <summary>
		/// A non-zero record size allocates m_recBuff of that size; only the cpi type, equal to
		/// FileType_cpiinfo, gets the 4096-byte read buffer used by readRecord.
		/// </summary>
		public CIMFBase(FileType	fileType, String pPath, byte bySTC_id, ushort uiRecordSize)
		{
				m_fileType = fileType;
				m_pPath = pPath;
				m_bySTC_id = bySTC_id;
				m_uiRecordSize = uiRecordSize;

				//record用バッファ確保
				if( m_uiRecordSize != 0)
				{
					byte[]	pTmp = new byte [ m_uiRecordSize ];
					pTmp.Initialize();
					m_recBuff = pTmp;
				}

				if( fileType == FileType.FileType_cpi)
				{
					byte[] TmpBuf = new byte [ 4096 ];
					TmpBuf.Initialize();
					m_readBuff = TmpBuf;
				}
		}

		/// <summary>
		/// Every type except cpilist opens as a binary stream positioned at byte 10, so reads skip
		/// the first 10 bytes; cpilist opens as text from the start.
		/// </summary>
		protected void openDB( String	pFileName )
		{
			Exception exc = null;
			MuxCommon.MuxStatusCode scode;
			try
			{
				if (m_fileType != FileType.FileType_cpilist)//非テキスト
				{
					m_pStream = new System.IO.FileStream( pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					m_pBinReader = new System.IO.BinaryReader(m_pStream);
					m_pStream.Seek( 10, System.IO.SeekOrigin.Begin );
				}
				else
				{
					m_pTxtReader = new System.IO.StreamReader(pFileName);
				}
			}
			catch(MuxApplicationException merr)
			{
				throw merr;
			}
			catch( Exception es )
			{
				exc = es;
				scode =  MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
				// Types are compared exactly, so a derived exception not listed, such as
				// PathTooLongException, falls through to MUX_UNEXPECTED_ERROR.
				if( exc.GetType() == typeof(System.IO.FileNotFoundException) ||
					exc.GetType() == typeof(System.IO.DirectoryNotFoundException) ||
					exc.GetType() == typeof(System.IO.IOException) ||
					exc.GetType() == typeof(System.UnauthorizedAccessException) ||
					exc.GetType() == typeof(System.ArgumentException) ||
					exc.GetType() == typeof(System.NotSupportedException) )
				{
					scode = MuxCommon.MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR;
				}
				else
				{
					if( exc.GetType() == typeof(System.Xml.XmlException) )
					{
						scode = MuxCommon.MuxStatusCode.MUX_READ_XML_FILE_ERROR;
					}
					else
					{
						scode = MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
					}
				}
				base.ThrowMuxErr( scode, exc.Message );
			}
		}

		/// <summary>
		/// Closes whichever reader openDB created for this file type; the fields keep their
		/// references afterwards.
		/// </summary>
		protected void closeDB( )
		{
			if (m_fileType != FileType.FileType_cpilist)//非テキスト
			{
				if(m_pBinReader != null)
				{
					m_pBinReader.Close( );					
					m_pStream.Close( );
				}
			}
			else
			{
				if(m_pTxtReader != null)
				{
					m_pTxtReader.Close( );
				}
			}

		}

		/// <summary>
		/// Fills m_recBuff with the next m_uiRecordSize bytes taken from m_readBuff, refilling it
		/// from the stream when it runs short, and returns the bytes copied. Example: record size
		/// 26 with 10 bytes left copies those 10, refills up to 26 bytes, copies 16 more and
		/// returns 26.
		/// </summary>
		protected ushort readRecord( )
		{
			ushort  uiReadSize = m_uiRecordSize;
			ushort  uiBuffSizeLeft = (ushort)(m_uiBuffDataSize - m_uiCurrBuffP);
			ushort  uiCopySize = 0;

			while( true )
			{
				if( uiBuffSizeLeft >= uiReadSize )
				{
					Array.Copy( m_readBuff, m_uiCurrBuffP, m_recBuff, uiCopySize, uiReadSize );
					m_uiCurrBuffP += uiReadSize;
					uiReadSize = 0;
					break;
				}
				else
				{				
					Array.Copy( m_readBuff, m_uiCurrBuffP, m_recBuff, uiCopySize, uiBuffSizeLeft );
					m_uiCurrBuffP = 0;
					uiReadSize -= uiBuffSizeLeft;
					uiCopySize += uiBuffSizeLeft;
					
					// 残りの消費MSTSIB情報分を新たに取得
					m_uiBuffDataSize = (ushort)m_pBinReader.Read( m_readBuff, 0, m_uiRecordSize);
						
					// End of stream: the partial record stays in m_recBuff and the return value
					// gives its length.
					if( m_uiBuffDataSize == 0 )
					{
						break;
					}

					uiBuffSizeLeft = (ushort)(m_uiBuffDataSize - m_uiCurrBuffP);
				}

			}

			// Example: record size 26 with 6 bytes missing at end of file leaves uiReadSize at 6
			// and returns 20.
			return (ushort)((uint)m_uiRecordSize - (uint)uiReadSize);
		}

		/// <summary>
		/// Returns bit_length bits, most significant first, counting start_bit from the record's
		/// low end: bit 0 is the last byte's lowest bit. Example: a 26-byte record with start_bit
		/// 207 gives pos 25 - 25 = 0 and mask 0x80, the top bit of byte 0; 16 bits then cover bytes
		/// 0 and 1.
		/// </summary>
		protected ulong get_bit(ulong start_bit, ulong bit_length)
		{
			ulong pos = (ulong)(m_uiRecordSize - 1) - start_bit / 8;
			byte bit = (byte)(1 << (int)(start_bit % 8));

			ulong dataword = 0;

			ulong i = 0;
			while(i < bit_length)
			{
				dataword <<= 1;
				if ( (m_recBuff[(ushort)pos] & bit) != 0) 
				{
					dataword |= (ulong)1;
				}

				// After a byte's lowest bit, move to the top bit of the next byte.
				if( bit == 1 ) 
				{
					bit = (byte)((byte)1 << (byte)(8 - 1));
					pos ++;
				}
				else 
				{
					bit = (byte)(bit >> 1);
				}
				
				i++;
			}

			return dataword;
		}

		private FileType m_fileType;
		private byte[] m_readBuff;
		/// <summary>
		/// Read position and count of valid bytes in m_readBuff; both start at 0, so the first
		/// readRecord call refills at once.
		/// </summary>
		private ushort m_uiCurrBuffP;
		private ushort m_uiBuffDataSize;

		protected System.IO.FileStream       m_pStream;
		protected System.IO.BinaryReader     m_pBinReader;
		protected System.IO.StreamReader	 m_pTxtReader;
		protected String    m_pPath;
		protected byte      m_bySTC_id;
		protected ushort    m_uiRecordSize;
		
		/// <summary>
		/// The current record, which get_bit decodes.
		/// </summary>
		protected byte[] m_recBuff;
	}


	#region CIMF_m2ts class

	/// <summary>
	/// Reads m2ts.ifo at most once per instance and serves the cached values afterwards.
	/// </summary>
	internal class CIMF_m2ts : CIMFBase
	{
		/// <summary>
		/// ReadData reads m2ts.ifo through the BinaryReader itself, so no record buffer is needed.
		/// </summary>
		public CIMF_m2ts( String pPath ) : base( FileType.FileType_m2tsifo, pPath, 0, 0 )
		{
		}

		public override void Open()
		{
				openDB(String.Format("{0}/m2ts.ifo",m_pPath ));
		}

		public override void Close()
		{
				closeDB();
		}

		public void ReadData(ref IMFData_MSTSInfo pData)
		{
			Exception exc = null;
			MuxCommon.MuxStatusCode scode;
			// Later calls copy the cache; a failed read leaves m_bIsRead false, so the next call
			// tries again.
			if(!m_bIsRead)
			{
				Open();
				try
				{
					// Read from byte 10 on: a 4-byte rate, a 1-byte count and a 4-byte packet
					// count.
					m_data.uiTSRecRate = m_pBinReader.ReadUInt32();
					m_data.byNumSSQ = m_pBinReader.ReadByte();
					m_data.uiNumSourcePackets = m_pBinReader.ReadUInt32();

					// BinaryReader reads little-endian, so the bytes are reversed to get the
					// big-endian value. Example: file bytes 00 00 01 00 read as 0x00010000 and
					// swap to 0x00000100, i.e. 256.
					m_data.uiTSRecRate = (((m_data.uiTSRecRate & 0xFF000000) >> 24)|
										((m_data.uiTSRecRate & 0x00FF0000) >> 8)|
										((m_data.uiTSRecRate & 0x0000FF00) << 8)|
										((m_data.uiTSRecRate & 0x000000FF) << 24) );

					m_data.uiNumSourcePackets = (((m_data.uiNumSourcePackets & 0xFF000000) >> 24)|
												((m_data.uiNumSourcePackets & 0x00FF0000) >> 8)|
												((m_data.uiNumSourcePackets & 0x0000FF00) << 8)|
												((m_data.uiNumSourcePackets & 0x000000FF) << 24) );
					
				  	m_bIsRead = true;
				}
				catch(MuxApplicationException merr)
				{
					throw merr;
				}
				catch( Exception es )
				{
					exc = es;
					scode =  MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
					if( exc.GetType() == typeof(System.IO.FileNotFoundException) ||
						exc.GetType() == typeof(System.IO.DirectoryNotFoundException) ||
						exc.GetType() == typeof(System.IO.IOException) ||
						exc.GetType() == typeof(System.UnauthorizedAccessException) ||
						exc.GetType() == typeof(System.ArgumentException) ||
						exc.GetType() == typeof(System.NotSupportedException) )
					{
						scode = MuxCommon.MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR;
					}
					else
					{
						if( exc.GetType() == typeof(System.Xml.XmlException) )
						{
							scode = MuxCommon.MuxStatusCode.MUX_READ_XML_FILE_ERROR;
						}
						else
						{
							if( exc.GetType() == typeof(MuxCommon.MuxApplicationException))
							{
								throw exc;
							}
							else if( exc.GetType() == typeof(System.IO.EndOfStreamException) )
							{
								// m2ts.ifo is shorter than its header and three fields.
								base.ThrowMuxErr( MuxCommon.MuxStatusCode.MUXERR_FILE_ERROR, String.Format("{0}/m2ts.ifo: {1}", m_pPath, exc.Message) );
							}
							else
							{
								scode = MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
							}
						}
					}
					base.ThrowMuxErr( scode, exc.Message );
				}
				finally
				{
					// Closes the file after both success and failure.
					closeDB();
				}
			}

			pData.uiTSRecRate = m_data.uiTSRecRate;
			pData.byNumSSQ = m_data.byNumSSQ;
			pData.uiNumSourcePackets = m_data.uiNumSourcePackets;
		}

		IMFData_MSTSInfo m_data;
		bool m_bIsRead;

	}
	#endregion

	#region CIMF_sequence class

	/// <summary>
	/// Reads the single 26-byte record of sequence.ifo in the folder named SSQ plus the STC id.
	/// </summary>
	internal class CIMF_sequence : CIMFBase
	{
		public CIMF_sequence( String    pPath, byte    bySTC_id ) : 
		base ( FileType.FileType_seqifo, pPath, bySTC_id, 26 )
		{
		}

		public override void Open()
		{
			openDB(String.Format("{0}/SSQ{1}/sequence.ifo", m_pPath, m_bySTC_id));
		}

		public override void Close()
		{
			closeDB();
		}

		/// <summary>
		/// Reads the record straight into m_recBuff with BinaryReader.Read rather than readRecord,
		/// then decodes it.
		/// </summary>
		public void ReadData(ref IMFData_SeqInfo pData)
		{
			Exception exc = null;
			MuxCommon.MuxStatusCode scode;
			try
			{
				Open();
				// A file shorter than its header and one record is reported, not decoded.
				if( m_pBinReader.Read( m_recBuff, 0, m_uiRecordSize) != m_uiRecordSize )
				{
					closeDB();
					base.ThrowMuxErr( MuxCommon.MuxStatusCode.MUXERR_FILE_ERROR, String.Format("{0}/SSQ{1}/sequence.ifo: shorter than one record", m_pPath, m_bySTC_id) );
				}
				// The file can be closed before decoding because convert works only on m_recBuff.
				closeDB();
				convert(ref pData);
			}
			catch(MuxApplicationException merr)
			{
				throw merr;
			}
			catch( Exception es )
			{
				exc = es;
				scode =  MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
				closeDB();
				if( exc.GetType() == typeof(System.IO.FileNotFoundException) ||
					exc.GetType() == typeof(System.IO.DirectoryNotFoundException) ||
					exc.GetType() == typeof(System.IO.IOException) ||
					exc.GetType() == typeof(System.UnauthorizedAccessException) ||
					exc.GetType() == typeof(System.ArgumentException) ||
					exc.GetType() == typeof(System.NotSupportedException) )
				{
					scode = MuxCommon.MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR;
				}
				else
				{
					if( exc.GetType() == typeof(System.Xml.XmlException) )
					{
						scode = MuxCommon.MuxStatusCode.MUX_READ_XML_FILE_ERROR;
					}
					else
					{
						if( exc.GetType() == typeof(MuxCommon.MuxApplicationException))
						{
							throw exc;
						}
						else
						{
							scode = MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
						}
					}
				}
				
				base.ThrowMuxErr( scode, exc.Message );
			}
		}
		/// <summary>
		/// Walks down from the record's top bit, moving curr_bit by each width: 16, 32, 33, 9, 33,
		/// 9, 33 and 33 bits, 198 of the 208, so the lowest 10 bits are not read. Example:
		/// uiPCR_PID is the first two bytes read as a big-endian number.
		/// </summary>
		private void convert(ref IMFData_SeqInfo pData)
		{
			ulong  curr_bit = (ulong)(m_uiRecordSize * 8 - 1);//byte->bit	
			pData.uiPCR_PID = (ushort)get_bit(curr_bit, 16);
			curr_bit -= 16;
			pData.uiSPN_STC_start = (uint)get_bit(curr_bit, 32);
			curr_bit -= 32;
			pData.uiFirstSTC_base = get_bit(curr_bit, 33);
			curr_bit -= 33;
			pData.uiFirstSTC_extension =(ushort) get_bit(curr_bit, 9);
			curr_bit -= 9;
			pData.uiLastSTC_base = get_bit(curr_bit, 33);
			curr_bit -= 33;	
			pData.uiLastSTC_extension = (ushort)get_bit(curr_bit, 9);
			curr_bit -= 9;
			pData.uiVideoStartPtm = get_bit(curr_bit, 33);
			curr_bit -= 33;
			pData.uiVideoEndPtm = get_bit(curr_bit, 33);
			curr_bit -= 33;
		}
	}

	#endregion

	#region CIMF_cpilist class

	/// <summary>
	/// Reads cpi.list in the CPI folder of an STC id, one entry per ReadLine call.
	/// </summary>
	internal class CIMF_cpilist : CIMFBase
	{
		public CIMF_cpilist( String pPath, byte    bySTC_id ) : base( FileType.FileType_cpilist, pPath, bySTC_id, 0 )
		{
		}

		public override void Open()
		{
			openDB(String.Format("{0}/SSQ{1}/CPI/cpi.list",m_pPath , m_bySTC_id));
		}

		public override void Close()
		{
			closeDB();
		}

		/// <summary>
		/// At end of file it closes the file and returns with pData unchanged; otherwise pData is
		/// replaced by an entry parsed from the next line, where the first two space-ended tokens
		/// are hex PID and stream coding type and a quoted token is the CPI file name.
		/// </summary>
		public void ReadLine(ref IMFData_CPIList pData)
		{
			int temp_i = 0 ,t = 0, r = 0;
			Exception exc = null;
			String str = null;
			int s = 0;
			MuxCommon.MuxStatusCode scode;
			int n = 0;
			ushort c = 0;
			// States of s: 0 before any token, STR_START after a space, STR_MIDDLE after a quote,
			// STR_END inside a token.
			int STR_START = 1;
			int STR_MIDDLE = 2;
			int STR_END = 3;
			//PID
			int FIND_PID = 0;
			//stream_coding_type
			int FIND_STREAM_TYPE = 1;
			//cpi filename
			int FIND_CPI_FILE_NAME = 2;

			temp_i = 0;

			// The reader stays open across calls, so each call continues with the next line.
			if(m_pTxtReader == null)
			{
				Open();
			}
			
			try
			{
				str = m_pTxtReader.ReadLine();
				if(str == null)
				{
					closeDB();
					return;
				}
			}
			catch(MuxApplicationException merr)
			{
				throw merr;
			}
			catch( Exception es )
			{
				exc = es;
				scode =  MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
				closeDB();
				if(exc.GetType() == typeof( System.FormatException ))
				{
				 scode = MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
				}
				else
				{
					if( exc.GetType() == typeof(System.IO.FileNotFoundException) ||
						exc.GetType() == typeof(System.IO.DirectoryNotFoundException) ||
						exc.GetType() == typeof(System.IO.IOException) ||
						exc.GetType() == typeof(System.UnauthorizedAccessException) ||
						exc.GetType() == typeof(System.ArgumentException) ||
						exc.GetType() == typeof(System.NotSupportedException) )
					{
						scode = MuxCommon.MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR;
					}
					else
					{
						if( exc.GetType() == typeof(System.Xml.XmlException) )
						{
							scode = MuxCommon.MuxStatusCode.MUX_READ_XML_FILE_ERROR;
						}
						else
						{
							if( exc.GetType() == typeof(MuxCommon.MuxApplicationException))
							{
								throw exc;
							}
							else
							{
								scode = MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR;
							}
						}
					}
				}
				base.ThrowMuxErr( scode, exc.Message );
				return;
			}
			// A fresh object per line, so fields missing from the line stay 0 or null.
			pData = new IMFData_CPIList();
			for(temp_i = 0; temp_i < str.Length; temp_i++, r++)
			{
				//半角スペースの場合
				c = (ushort)str[temp_i];
				if( c == ' ' )
				{
					// Only a space that ends a token is parsed; runs of spaces are skipped.
					if(s == STR_END)
					{
						try
						{
							// PID 取得
							if(n == FIND_PID)
							{
								pData.uiPID = System.Convert.ToUInt16(str.Substring(t, r),16);
								n = FIND_STREAM_TYPE;
							}
							// StreamCodingType取得
							else if( n == FIND_STREAM_TYPE )
							{
								pData.byStream_coding_type =  System.Convert.ToByte(str.Substring(t, r),16);
								n = FIND_CPI_FILE_NAME;
							}
						}
						catch( Exception es )
						{
							// Not hex (FormatException) or too large (OverflowException).
							closeDB();
							base.ThrowMuxErr( MuxCommon.MuxStatusCode.MUXERR_FILE_ERROR, String.Format("{0}/SSQ{1}/CPI/cpi.list: {2}", m_pPath, m_bySTC_id, es.Message) );
						}
					}
					s = STR_START;
				}
				else if( c == '\"' || c == 0x8168)
				{
					// A quote ending a token yields the file name and ends this line; an opening
					// quote only changes state.
					if(s == STR_END)
					{
						// CPIファイル名の取得
						pData.pCPIFileName = str.Substring(t , r);
						return;
					}
					s = STR_MIDDLE;
				}
				else
				{
					// A token's first character records its start and resets the length.
					if(s != STR_END)
					{
						r = 0;
						t = temp_i;
					}
					s = STR_END;
				}
			}
		}

	}

	#endregion
}
