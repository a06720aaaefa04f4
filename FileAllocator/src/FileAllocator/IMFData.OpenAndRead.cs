using System;
using System.IO;
using System.Net;

namespace FileAllocator
{
	#region CIMFBase
	public abstract partial class CIMFBase
	{
		/// <summary>
		/// Opens the file for reading; false when it cannot be opened.
		/// </summary>
		protected Boolean openDB(String pFileName)
		{
			m_uiCurrBuffP		= 0;
			m_uiBuffDataSize	= 0;
			m_pStream			= null;
			try
			{
				if (m_fileType != FileType.FileType_cpilist)	// バイナリ：10バイトのヘッダの後から読む
				{
					m_pStream = new FileStream(pFileName, FileMode.Open, FileAccess.Read);
					m_pBinReader = new BinaryReader(m_pStream);
					m_pStream.Seek(10, SeekOrigin.Begin);
				}
				else
				{
					m_pTxtReader = new StreamReader(pFileName);
				}
			}
			catch (Exception e)
			{
				if (m_pStream != null)
				{
					m_pStream.Close();
				}
				m_pBinReader = null;
				m_pTxtReader = null;
				return false;
			}
			return true;
		}
	}
	#endregion

	#region CIMF_m2ts
	public partial class CIMF_m2ts : CIMFBase
	{
		public CIMF_m2ts(String pPath)
			:base(FileType.FileType_m2tsifo, pPath, 0, 0)
		{
			m_bIsRead = false;
		}

		/// <summary>
		/// Reads m2ts.ifo into pData; false when it cannot be read.
		/// </summary>
		public Boolean ReadData(ref IMFData_MSTSInfo pData)
		{
			// 一度読んだ内容は保持し、以後はファイルを読まない
			if (!m_bIsRead)
			{
				if (!Open())
				{
					return false;
				}
				try
				{
					// ビッグエンディアン：レコードレート u32、STC-sequence数 u8、パケット数 u32
					m_data.uiTSRecRate			= (UInt32)IPAddress.NetworkToHostOrder(m_pBinReader.ReadInt32());
					m_data.byNumSSQ				= m_pBinReader.ReadByte();
					m_data.uiNumSourcePackets	= (UInt32)IPAddress.NetworkToHostOrder(m_pBinReader.ReadInt32());
					m_bIsRead = true;
				}
				catch (Exception e)
				{
				}
				closeDB();
				if (!m_bIsRead)
				{
					return false;
				}
			}
			pData = m_data;
			return true;
		}
	}
	#endregion

	#region CIMF_alignment
	public partial class CIMF_alignment : CIMFBase
	{
		/// <summary>
		/// The record count is read on the first GetRecordCount call.
		/// </summary>
		public CIMF_alignment(String pPath, Byte bySTC_id)
			:base(FileType.FileType_alignment, pPath, bySTC_id, 16)
		{
			m_recCount = -1;
		}
	}
	#endregion
}
