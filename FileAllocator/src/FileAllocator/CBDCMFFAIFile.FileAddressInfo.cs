/*
 * Writes the FAI file. Create writes an XML skeleton whose root is FAI, reopens it through
 * CXmlBase, adds CMFVersion when one is set and calls Update. It then saves and validates the file
 * and writes a SHA-1 of the saved bytes next to it. CreateFileAddressInfoElement must run before
 * CreateFileAddressElement, because the second appends to the FileAddressInfo node that the first
 * creates.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace FileAllocator
{
	public partial class CBDCMFFAIFile : MuxCommon.CMuxBase
	{
		public CBDCMFFAIFile(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
			: base(pED, pWD)
		{
			m_pED = pED;
			m_pWD = pWD;
			m_xml = new CXmlBase(pED, pWD);
		}

		public string CMFVersion
		{
			get { return m_cmfVersion; }
			set { m_cmfVersion = value; }
		}

		// 集約情報ファイルを作成する(作成、保存、検証、ハッシュ書込み)
		public bool Create(string path)
		{
			m_path = path;
			// ルート要素だけの文書を書いて開き、その下にファイルアドレス情報を作る
			try
			{
				File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><FAI/>");
			}
			catch (Exception ex)
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI, ex.Message);
				return false;
			}
			if (!m_xml.Open(path))
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI, m_xml.GetErrorStr());
				return false;
			}
			m_rootFileNode = m_xml.GetDocument().DocumentElement;
			// A null CMFVersion is simply left out, and each step short-circuits on the first
			// failure.
			bool ret = (m_cmfVersion == null) || (m_xml.InsertAttr(m_rootFileNode, "CMFVersion", m_cmfVersion) != null);
			ret = ret && Update();
			// The document is closed before Save and Validation, whatever the result so far.
			m_xml.Close();
			if (ret && Save() && Validation())
			{
				// 保存したファイルの SHA-1 をハッシュファイル(<FAI>.sha1)に書く
				byte[] hash;
				using (SHA1 sha = SHA1.Create())
				{
					// The hash is taken from the bytes on disk, so it covers the file exactly as
					// Save wrote it.
					hash = sha.ComputeHash(File.ReadAllBytes(path));
				}
				return WriteHash(path + ".sha1", hash);
			}
			return false;
		}

		protected bool CreateFileAddressInfoElement()
		{
			m_fileAddrInfoNode = m_xml.InsertElement(m_rootFileNode, "FileAddressInfo");
			if (m_fileAddrInfoNode == null)
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI, m_xml.GetErrorStr());
				return false;
			}
			return true;
		}

		// ファイルのイメージ内パス、バイト数と、エクステントごとの LSN (LBN + 288) とセクタ数
		protected bool CreateFileAddressElement(CAllocationFile file)
		{
			XmlNode node = m_xml.InsertElement(m_fileAddrInfoNode, "FileAddress");
			bool ret = (node != null) && (m_xml.InsertAttr(node, "Path", file.PathInImage) != null)
				&& (m_xml.InsertAttr(node, "Size", file.FileSize.ToString()) != null);
			// The loop stops at the first failed insert, leaving the element partly filled.
			for (int i = 0; ret && i < file.NumOfExtents; i++)
			{
				CExtent ext = file.GetExtent(i);
				XmlNode extNode = m_xml.InsertElement(node, "Extent");
				// For example, an extent at LBN 100 is written as LSN 388.
				ret = (extNode != null) && (m_xml.InsertAttr(extNode, "LSN", (ext.LBN + 288).ToString()) != null)
					&& (m_xml.InsertAttr(extNode, "Sectors", ext.ExtentSector.ToString()) != null);
			}
			if (!ret)
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI, m_xml.GetErrorStr());
			}
			return ret;
		}
	}
}
