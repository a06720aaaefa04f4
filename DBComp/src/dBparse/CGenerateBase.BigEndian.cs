using System;
using MuxCommon;

namespace DBComp.dBparse
{
	partial class CGenerateBase
	{
		/// <summary>
		/// Fills the buffer through the generator's write method and writes it to pFileName.
		/// </summary>
		protected delegate void WriteBody();

		/* =========================================================================[+]
		 * 内容		:	PlayListManagerに送信する（16/32/64bit, big-endian)
		 */
		/* =========================================================================[-]*/
		public	void set_integer(ushort usVal)
		{
			set_bigEndian(usVal, 2);
		}

		public	void set_integer(uint uiVal)
		{
			set_bigEndian(uiVal, 4);
		}

		public	void set_integer(ulong ulVal)
		{
			set_bigEndian(ulVal, 8);
		}

		private	void set_bigEndian(ulong ulVal, uint uiSize)
		{
			/* バッファオーバーフローチェック */
			checkBuffSize((ushort)uiSize);

			// The most significant byte comes first.
			for (uint i = 0; i < uiSize; ++i)
			{
				m_buff[m_uiCurrBuffP + i] = (byte)(ulVal >> (int)((uiSize - 1 - i) * 8));
			}
			m_uiCurrBuffP += uiSize;
		}

		/// <summary>
		/// Opens pFileName, lets pWrite fill the buffer, flushes it and closes the file. writeDB
		/// must come before closeDB, because closeDB does not flush.
		/// </summary>
		protected	void generateDB(String pFileName, WriteBody pWrite)
		{
			openDB(pFileName);
			try
			{
				allocBuff(4096);
				pWrite();
				writeDB();
			}
			finally
			{
				closeDB();
			}
		}
	}
}
