/*
 * Writes file address information into an XML document and saves it. Update builds the address
 * info element, then walks the volume manager's logical directory tree and adds one element per
 * file. Save writes the XML and strips the byte order mark, and Validation reopens the saved file
 * to check it. SetError and SetVolumeManager must be called first, because error reporting and
 * Update use those fields. Failures go through SetErrorMsg into the shared CErrorDetail and the
 * base class error info.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

using System.Xml;

namespace FileAllocator
{
	public partial class CBDCMFFAIFile : MuxCommon.CMuxBase
	{
		public void SetError(CErrorDetail pError)
		{
			m_pError = pError;
		}

		public void SetVolumeManager(CVolumeManager volMan)
		{
			m_volMan = volMan;
		}

		/// <summary>
		/// Stops at the first failing step, so the tree walk runs only if the address info element
		/// was created.
		/// </summary>
		protected bool Update()
		{
			// 集約情報ファイルアドレス情報の作成
			bool ret = CreateFileAddressInfoElement();
			if (ret)
			{
				// ファイルアドレス情報書込み
				ret = InsertFileAddrress(m_volMan.GetLogicalRootDirectory());
			}
			return ret;
		}

		protected bool Save()
		{
			// 内容をファイルに保存
			if (!m_xml.Save())
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION,
							MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI,
							m_xml.GetErrorStr());
				return false;
			}

			// BOMを削除する
			bool ret;
			// BOM removal works on the file on disk, so it has to run after m_xml.Save has written
			// it.
			CBDCMFBomRemover bomRemover = new CBDCMFBomRemover(m_path, m_xml.GetEncoding());
			ret = bomRemover.Remove();
			if (!ret)
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION,
							MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI,
							bomRemover.GetErrorStr());
			}
			return ret;
		}

		/// <summary>
		/// Depth-first walk: files get an address element in child order, subdirectories recurse at
		/// their position, and entries that are neither are skipped. The first failure returns
		/// false at once and leaves any elements already added in place.
		/// </summary>
		protected bool InsertFileAddrress(CAllocationDirectory parent)
		{
			int i;

			for (i = 0; i < parent.NumOfFilesAndDirectories; i++)
			{
				if (parent.GetDirectoryOrFile(i) is CAllocationFile)
				{
					// ファイルの場合
					CAllocationFile file = (parent.GetDirectoryOrFile(i) as CAllocationFile);
					if (!CreateFileAddressElement(file)) 
					{
						return false;
					}
				}
				else
				{
					// ディレクトリの場合
					CAllocationDirectory dir = (parent.GetDirectoryOrFile(i) as CAllocationDirectory);
					if (dir != null)
					{
						if (!InsertFileAddrress(dir))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		protected bool Validation()
		{
			// ファイルオープン(SchemaValidation有効)
			bool ret = m_xml.Open(m_path);
			if (!ret)
			{
				SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION,
							 MuxCommon.MuxStatusCode.MUXSTC_C_SAVE_FAI,
							 m_xml.GetErrorStr());
			}
			// Closed whether or not the open succeeded.
			m_xml.Close();
			return ret;
		}

		protected bool WriteHash(string path, byte[] hash)
		{
			// ファイルオープン(書込み用)
			CBinFile hashFile = new CBinFile(m_pED, m_pWD);
			hashFile.SetError(m_pError);
			hashFile.SetPath(path);

			if (!hashFile.OpenWrite(System.IO.FileMode.OpenOrCreate, false))
			{
				return false;
			}
			// ファイルにハッシュ値を書込み
			bool ret = hashFile.Write(hash);
			hashFile.Close();

			return ret;
		}

		protected void SetErrorMsg(CErrorDetail.FileAllocatorErrorCode fsErrCode,
								   MuxCommon.MuxStatusCode cmnErrCode,
								   string msg)
		{
			// The XML object's own error text takes precedence, and the caller's msg is used only
			// when that text is empty.
			string errMsg = m_xml.GetErrorStr();
			if (errMsg.Length <= 0)
			{
				errMsg = msg;
			}
			m_pError.SetErrorList(fsErrCode, this, errMsg);
			SetErrorInfo(cmnErrCode, m_pError.GetErrorList());
		}

		protected CErrorDetail		m_pError;
		protected MuxCommon.ErrorDelegate	m_pED;
		protected MuxCommon.WarningDelegate	m_pWD;

		protected CVolumeManager	m_volMan;
		protected string			m_path;
		protected CXmlBase			m_xml;
		protected string			m_cmfVersion;
		protected string			m_namespaceURI;
		protected string			m_schemaNameSrc;
		protected string			m_schemaNameDst;

		// XML要素
		protected XmlNode			m_rootFileNode;
		protected XmlNode			m_fileAddrInfoNode;
	}
}
