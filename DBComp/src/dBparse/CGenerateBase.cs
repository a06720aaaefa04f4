/*
 * Writes binary DB files through a staging buffer. The expected order is openDB, allocBuff, any
 * number of set_ calls, writeDB, then closeDB. Each set_ method first calls checkBuffSize, which
 * flushes the buffer to the file if the next field would reach its end. It then stores the field
 * at m_uiCurrBuffP and advances that offset. The buffer, the offset and the writer are shared by
 * every set_ method, so fields land in the file in exactly the order they are set.
 */
using System;
using MuxCommon;
using System.Xml;
using System.IO;
using System.Collections;

namespace DBComp.dBparse
{
	
	partial class CGenerateBase : CMuxBase
	{
		// definition 
		public const int MAXIMUM_NUMBER_OF_PLAYITEMS_IN_PLAYLIST = 999;
		public const int MAXIMUM_NUMBER_OF_PLAYITEMS_IN_SUBPATHS = 255;
	
		/* fields区分 */
		private	FileStream		m_pStream;
		/// <summary>
		/// Every buffered byte reaches the file through this writer, and only in writeDB.
		/// </summary>
		private	BinaryWriter	m_pWriter;
		/// <summary>
		/// Offset of the next free byte in m_buff, which is also the count of bytes not yet written
		/// to the file.
		/// </summary>
		private uint m_uiCurrBuffP;                                     /* カレント・バッファ・ポインタ */
		/// <summary>
		/// Null until allocBuff runs; the set_ methods index it directly.
		/// </summary>
		private byte[] m_buff;                                          /* バッファポインタ*/
		private uint m_uiBuffSize;                                      /* バッファサイズ */

		
		/* constructor区分 */
		public CGenerateBase(ErrorDelegate pED, WarningDelegate pWD) : base(pED, pWD)
		{
			/* カレント・バッファ・ポインタへ初期化 */
			m_uiCurrBuffP = 0;
		}
		
		/* methos区分 */
		/* =========================================================================[+]
		 * 機能		:	 DBファイルを開く
		 */
		/* =========================================================================[-]*/
	
		public	void openDB(String pFileName)
		{
			Exception		excptn;
			MuxStatusCode	err;
	
			excptn = null;
	
			/* file open */
			try
			{
				// FileMode.Create truncates an existing file of the same name.
				m_pStream = new FileStream(pFileName, FileMode.Create);
				m_pWriter = new BinaryWriter(m_pStream);
			}
			catch(MuxApplicationException e)
			{
				throw e;				// send to next laver
			}
			catch(Exception e)
			{
				excptn = e;

				err = MuxStatusCode.MUXERR_FAILED;

				// The match is on the exact type, so a subclass such as PathTooLongException is
				// not in this list and falls through to MUXERR_FAILED.
				if (excptn.GetType() == typeof(System.IO.FileNotFoundException) ||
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
				else
				{
					err = MuxStatusCode.MUXERR_FAILED;					/* default */
				}

				// openDB has no return value, so a failure is only ever reported by throwing.
				this.ThrowMuxErr(err, excptn.Message);
			}
		}
		
		/* =========================================================================[+]
		 * 内容		:	DBファイルを閉じる
		 */
		/* =========================================================================[-]*/
		public	void closeDB()
		{
			/* file close */
			if (m_pWriter != null)
			{
				// Closing the BinaryWriter also closes the underlying stream, so the second Close
				// has nothing further to do.
				m_pWriter.Close();
			}

			// The null checks make closeDB do nothing when openDB never succeeded. closeDB does
			// not call writeDB, so any bytes still buffered are dropped unless writeDB runs first.
			if (m_pStream != null)
			{
				m_pStream.Close();
			}
		}
	
		/// <summary>
		/// Must be called before any set_ method. Calling it again replaces the buffer and drops
		/// bytes not yet written, so call writeDB first.
		/// </summary>
		public	void allocBuff(uint uiBuffSize)
		{
			byte[]	tmpBuff = null;
			m_uiBuffSize = uiBuffSize;
			/* バッファ確保 */
			tmpBuff = new byte[m_uiBuffSize];
			// A new byte array is already all zero, so this leaves the contents unchanged.
			tmpBuff.Initialize();
			m_buff = tmpBuff;
		}
		/* =========================================================================[+]
		 * 内容		:	バッファの内容をDBへ書き出す
		 */
		/* =========================================================================[-]*/
		public	void writeDB()
		{
			// Flushes only the filled part of the buffer and then rewinds, so the next field
			// starts at offset 0.
			if (m_uiCurrBuffP != 0)
			{
				// After three set_byte calls, for example, exactly three bytes are written.
				m_pWriter.Write(m_buff, 0, (int)m_uiCurrBuffP);
				m_uiCurrBuffP = 0;
			}
		}
		
		/* Loopに関するPaddingwordの数、要素 */
		public	uint get_loopPaddingWordSize(ArrayList loopPaddingWord)
		{
			int		iRtn;
	
			/* ArrayListが存在すること */
			if(loopPaddingWord != null)
			{
				// The result is in bits, at 16 per padding word, so 3 words give 48.
				iRtn = loopPaddingWord.Count * 16;
			}
			else
			{
				// A null list counts as 0 bits, which matches set_loopPaddingWord writing nothing
				// for null.
				iRtn = 0;
			}
			return (uint)iRtn;
		}

		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（比較文字列）
		 */
		/* =========================================================================[-]*/
		public	void set_string (String pString, uint uiSize)
		{
			// i is declared outside the loop because its final value is the number of characters
			// copied, and the padding step needs it.
			uint i = 0;					/* ループ用 */
			uint ui;				/* ループ用 */
			/* バッファオーバーフローチェック */
			this.checkBuffSize((ushort)uiSize);
			/* XMLより取り出した情報の格納 */
			if (pString != null)
			{
				// Text longer than uiSize is cut at uiSize characters.
				for (i=0; i<pString.Length && i<uiSize; ++i)
				{
					// Each char is stored as the low 8 bits of its UTF-16 code unit.
					m_buff[m_uiCurrBuffP + i] = (byte)(pString[(int)i]);
				}
				m_uiCurrBuffP += i;
			}

			/* 取得した情報のサイズが規定サイズに足らない部分を"\0"で埋める */
			if ( i < uiSize)
			{
				/* 足りない分を"\0"で埋める */
				for (ui=0; ui<uiSize-i; ++ui)
				{
					// For "AB" with uiSize 4, i ends at 2, so two zero bytes follow and the offset
					// moves 4 in all. A null string gives uiSize zero bytes.
					m_buff[m_uiCurrBuffP + ui] = (byte)'\0';
				}
				m_uiCurrBuffP += (uiSize - i);
			}
		}
		
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（8bit型)
		 */
		/* =========================================================================[-]*/
		public	void set_byte(byte byVal)
		{
			/* バッファオーバーフローチェック */
			checkBuffSize(1);
			
			/* XMLより取り出した情報の格納 */
			m_buff[m_uiCurrBuffP] = byVal;
			m_uiCurrBuffP += 1;
		}

		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（8bit配列)
		 */
		/* =========================================================================[-]*/
		public	void set_byteArray(byte[] buff)
		{
			// A null array throws here.
			int uiLength =((buff.Length));
					
			/* バッファオーバーフローチェック */
			this.checkBuffSize((ushort)uiLength);

			/* XMLより取り出した情報の格納 */
			Array.Copy(buff, 0, m_buff,(int)m_uiCurrBuffP, uiLength);
			
			// The whole array is written at its own length; no size limit applies here.
			m_uiCurrBuffP += (uint)uiLength;
		}
				

		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（16bitサイズ配列)
		 */
		/* =========================================================================[-]*/
		public	void set_loopPaddingWord(ArrayList pw)
		{
			int	i;
			/* PaddingWordを取得できるか */
			if(pw != null)
			{
			/* バッファオーバーフローチェック */
				checkBuffSize((ushort)(pw.Count * 2));
	
				for(i=0; i<pw.Count; ++i)
				{
					// Each entry of the ArrayList is converted to a 16-bit value, and set_integer
					// stores it.
					set_integer(Convert.ToUInt16(pw[i]));
				}
			}
		}
	
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（不明[バイト配列]）
		 */
		/* =========================================================================[-]*/
		public	void set_reservedForFutureUse(byte[] buff, uint uiSize)
		{
			/* バッファオーバーフローチェック */
			this.checkBuffSize((ushort)uiSize);
	
			/* XMLより取り出した情報の格納 */
			if (buff != null)
			{
				// A non-null buffer is written at its own length, not at uiSize. read_Bytes is
				// what checks that a parsed array has exactly its field's size.
				this.set_byteArray(buff);
			}
			else
			{
				// With no buffer, the field is filled with uiSize zero bytes.
				for (int i=0; i < uiSize; ++i)
				{
					m_buff[m_uiCurrBuffP + i] = (byte)'\0';
				}
				m_uiCurrBuffP += uiSize;
			}
		}
	
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（不明8バイト）
		 */
		/* =========================================================================[-]*/
		public	void set_reservedForFutureUse(ulong uiVal)
		{
			/* バッファオーバーフローチェック */
			checkBuffSize(8);
	
			/* XMLより取り出した情報の格納 */
			if (uiVal != 0)
			{
				// Only a nonzero value goes through set_integer; zero is written directly below.
				set_integer(uiVal);
			}
			else
			{
				// A zero value is stored as eight zero bytes.
				for (int i=0; i < 8; ++i)
				{
					m_buff[m_uiCurrBuffP + i] = (byte)'\0';
				}
				m_uiCurrBuffP += 8;
			}
		}
	
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（不明4バイト）
		 */
		/* =========================================================================[-]*/
		public	void set_reservedForFutureUse(uint uiVal)
		{
			/* バッファオーバーフローチェック */
			checkBuffSize(4);
	
			/* XMLより取り出した情報の格納 */
			if (uiVal != 0)
			{
				set_integer(uiVal);
			}
			else
			{
				// A zero value is stored as four zero bytes.
				for (int i = 0; i < 4; ++i)
				{
					m_buff[m_uiCurrBuffP + i] = (byte)'\0';
				}
				m_uiCurrBuffP += 4;
			}
		}
	
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（不明2バイト）
		 */
		/* =========================================================================[-]*/
		public	void set_reservedForFutureUse(ushort uiVal)
		{
			/* バッファオーバーフローチェック */
			checkBuffSize(2);
	
			/* XMLより取り出した情報の格納 */
			if (uiVal != 0)
			{
				set_integer(uiVal);
			}
			else
			{
				// A zero value is stored as two zero bytes.
				for (int i = 0; i < 2; ++i)
				{
					m_buff[m_uiCurrBuffP + i] = (byte)'\0';
				}
				m_uiCurrBuffP += 2;
			}
		}
	
		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（不明1バイト）
		 */
		/* =========================================================================[-]*/
		public	void set_reservedForFutureUse(byte byVal)
		{
			/* バッファオーバーフローチェック */
			this.checkBuffSize(1);
	
			/* XMLより取り出した情報の格納 */
			m_buff[m_uiCurrBuffP] = byVal;
			m_uiCurrBuffP += 1;
		}

		/* =========================================================================[+]
		 * 機能		:	バッファオーバーフローのチェック
		 * 　		:	溢れる場合はDBへwrite
		 */
		/* =========================================================================[-]*/
		private void checkBuffSize(ushort uiLength)
		{
			/* DB部分を処理する */
			if (m_uiCurrBuffP + uiLength >= m_uiBuffSize)
			{
				// Flushing happens when the field would reach the end, not only when it would pass
				// it. With a 16-byte buffer at offset 10, a 6-byte field gives 16 >= 16, so the
				// buffer is flushed and the field starts at offset 0.
				writeDB();
			}	
		}

	} // class CGenerateBase
}//Namespace DBComp.dBparse
