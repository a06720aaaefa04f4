using MuxCommon;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace DBComp.dBparse
{
	/// <summary>
	/// Parser for wdx descriptions. It hands out the playlist collections held by CDBComp.
	/// </summary>
	internal class CwdxParse : CParseBase
	{
		private CDBComp	dbComp;

		public CwdxParse(CDBComp pDBComp, ErrorDelegate pED, WarningDelegate pWD) : base(pED, pWD)
		{
			dbComp = pDBComp;
		}

		/* =========================================================================[+]
 		 * 機能		:	記述XMLを読み、各セクションのDBファイルを出力先へ生成する
 		 * 戻り値	:	true 正常終了 / false 中断 (Cancel)
 		 */
		/* =========================================================================[-]*/
		/// <summary>
		/// The root element is one section ("index", "Mobj", "Mpls", "Clpi"), or holds such
		/// sections as its child elements. Sections are handled in document order; the notice is
		/// polled before each one. Every failure leaves as a MuxApplicationException.
		/// </summary>
		public bool ParseXML(string pXmlFileName, string pOutPath, int[] pPID, CNotice pNotice)
		{
			XmlReader pReader = null;
			XmlDocument pDoc = null;
			ArrayList pSections = new ArrayList();
			XmlReaderSettings pSettings = null;

			try
			{
				m_pOutPath = pOutPath;
				m_iPID = pPID;
				m_iCurrPID = 0;
				set_Notice(pNotice);

				// Validation uses the schemas the document names (xsi:schemaLocation). Warnings
				// are not reported, so a document without a schema is read as it is.
				pSettings = new XmlReaderSettings();
				pSettings.ValidationType = ValidationType.Schema;
				pSettings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
				pSettings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
				pReader = XmlReader.Create(pXmlFileName, pSettings);
				pDoc = new XmlDocument();
				pDoc.Load(pReader);

				m_pTopNode = pDoc.DocumentElement;
				if (getXmlFileKind(m_pTopNode) != XmlFileKind.XMLFILE_UnDefined)
				{
					pSections.Add(m_pTopNode);
				}
				else
				{
					ElementReader pElements = new ElementReader(m_pTopNode.ChildNodes);
					XmlNode pNode;
					while ((pNode = pElements.GetNextElement()) != null)
					{
						pSections.Add(pNode);
					}
				}

				foreach (XmlNode pSection in pSections)
				{
					if (isAborted())
					{
						return false;
					}
					m_pCurrNode = pSection;
					parseSection(pSection);
				}
				return true;
			}
			catch (MuxApplicationException)
			{
				throw;
			}
			catch (Exception e)
			{
				MuxStatusCode err = MuxStatusCode.MUXERR_FAILED;
				if (e is XmlException || e is XmlSchemaException)
				{
					err = MuxStatusCode.MUXERR_XMLPARSE_ERROR;
				}
				else if (e is IOException || e is UnauthorizedAccessException)
				{
					err = MuxStatusCode.MUXERR_FILE_ERROR;
				}
				this.ThrowMuxErr(err, e.Message);
				return false;
			}
			finally
			{
				if (pReader != null)
				{
					pReader.Close();
				}
			}
		}

		private XmlFileKind getXmlFileKind(XmlNode pNode)
		{
			switch (pNode.LocalName)
			{
				case "index":	return XmlFileKind.XMLFILE_INDX;
				case "Mobj":	return XmlFileKind.XMLFILE_MOBJ;
				case "Mpls":	return XmlFileKind.XMLFILE_MPLS;
				case "Clpi":	return XmlFileKind.XMLFILE_CLPI;
				default:		return XmlFileKind.XMLFILE_UnDefined;
			}
		}

		/// <summary>
		/// Hands one section to its parser and the parsed data to its generator. The sub-parser
		/// copies this parser's fields (output path, PID table, current node) when it is made.
		/// </summary>
		private void parseSection(XmlNode pSection)
		{
			m_XMLFileKind = getXmlFileKind(pSection);
			switch (m_XMLFileKind)
			{
				case XmlFileKind.XMLFILE_INDX:
					CParseIndex pIndex = new CParseIndex(this, this.ErrDelegate, this.WngDelegate);
					pIndex.Parse();
					CParseIndex.DBData indexData = pIndex.GetDBData();
					new CGenerateIndex(this.ErrDelegate, this.WngDelegate).Generate(ref indexData, Path.Combine(m_pOutPath, "index.bdmv"));
					break;
				case XmlFileKind.XMLFILE_MOBJ:
					CParseMovieObject pMobj = new CParseMovieObject(this, this.ErrDelegate, this.WngDelegate);
					pMobj.Parse();
					CParseMovieObject.DBData mobjData = pMobj.GetDBData();
					new CGenerateMovieObject(this.ErrDelegate, this.WngDelegate).Generate(ref mobjData, Path.Combine(m_pOutPath, "MovieObject.bdmv"));
					break;
				case XmlFileKind.XMLFILE_MPLS:
					CParseMoviePlayList pMpls = new CParseMoviePlayList(this, this.ErrDelegate, this.WngDelegate);
					pMpls.Parse();
					CParseMoviePlayList.DBData mplsData = pMpls.GetDBData();
					new CGenerateMoviePlayList(this.ErrDelegate, this.WngDelegate).Generate(ref mplsData, getOutFileName(pSection, "PLAYLIST", ".mpls"));
					break;
				case XmlFileKind.XMLFILE_CLPI:
					string pClpiFileName = getOutFileName(pSection, "CLIPINF", ".clpi");
					CParseClipDescriptor pClpi = new CParseClipDescriptor(this, Path.GetFileNameWithoutExtension(pClpiFileName), this.ErrDelegate, this.WngDelegate);
					pClpi.Parse();
					CParseClipDescriptor.DBData clpiData = pClpi.GetDBData();
					new CGenerateClipInformation(this, this.ErrDelegate, this.WngDelegate).Generate(ref clpiData, pClpiFileName);
					break;
				default:
					this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR,
						"unknown section <" + pSection.LocalName + ">: expected index, Mobj, Mpls or Clpi");
					break;
			}
		}

		/// <summary>
		/// A play list or clip information section names its file with the attribute name (5
		/// digits): the file is pFolder/name + pExt under the output folder, pFolder made when missing.
		/// </summary>
		private string getOutFileName(XmlNode pSection, string pFolder, string pExt)
		{
			int iWork = 0;
			string pName;

			m_pXMLItem.GetAttributeValue(pSection, "name", ref iWork);
			pName = m_pXMLItem.GetString();
			if (pName == null || pName.Length != 5 || pName.Trim("0123456789".ToCharArray()).Length != 0)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, pSection.LocalName + ": the attribute name must be 5 digits");
			}
			Directory.CreateDirectory(Path.Combine(m_pOutPath, pFolder));
			return Path.Combine(m_pOutPath, pFolder, pName + pExt);
		}

		public ArrayList GetArraySTime0ClipName()
		{
			// The live collection from dbComp is returned, not a copy, so changes made by callers
			// are seen by every other user.
			return dbComp.m_ArraySTime0ClipName;
		}

		public CalPlayList[] GetEpMapPlayLists()
		{
			return dbComp.m_EpMapPlayLists;
		}

		/// <summary>
		/// The folder of the multiplexer's intermediate files: one sub-folder per clip.
		/// </summary>
		public string GetAuiPathName()
		{
			return dbComp.AuiPathName;
		}

		public Hashtable GetPL_MarkLists()
		{
			return dbComp.m_PL_MarkLists;
		}

		/* =========================================================================[+]
 		 * 機能		:	バリテーション時のCallBack関数　
 		 * 戻り値	:	なし
 		 * 　		:	XMLファイルのエラー
 		 * 内容		:	エラーメッセージを返す
 		 */
		/* =========================================================================[-]*/
		public	void ValidationCallBack (object sender, ValidationEventArgs args)
		{
			// Every validation event is raised as an XML parse error, and the severity is not
			// checked, so warnings also stop parsing.
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, args.Message);
		}

	
		/* =========================================================================[+]
		* 機能		:	指定したPIDが指定したPID配列内にあることを判断	*/
		/* =========================================================================[-]*/
		private bool chkPIDTable(int[] pidTable, int key)

		{
			int iRtn = 0;					//返り値用

			// Linear search. An empty table always gives false.
			for (int i = 0; i < pidTable.Length; i++)
			{
				if (pidTable[i] == key)
				{
					iRtn = 1;
					break;
				}
			}
			return	(iRtn == 1);
		}
		
	}



}// namespace
