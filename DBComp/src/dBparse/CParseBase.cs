using System;
using MuxCommon;
using System.Xml;

namespace DBComp.dBparse
{
/// <summary>
/// Base for the XML database parsers. It holds the shared XML item reader, the PID table and the
/// tree position.
/// </summary>
internal abstract class CParseBase : CMuxBase
{
	public enum XmlFileKind
	{
		XMLFILE_UnDefined	= 0,												/* 未定義ファイル*/
		XMLFILE_INDX 		= 1,												/* "index"*/
		XMLFILE_MOBJ 		= 2,												/* "Mobj"*/
		XMLFILE_MPLS		= 3,												/* "Mpls"*/
		XMLFILE_CLPI 		= 4,												/* "Clpi"*/
	}

	protected	string						m_pOutPath;							/* 出力先パス */
	protected	CXMLItem					m_pXMLItem;							/* CXMLItemクラスのポインタ */
	protected	XmlNode						m_pCurrNode;						/* XMLノードのポインタ */
	protected	int[]						m_iPID;								/* PID配列 */
	protected	int							m_iCurrPID;							/* stream_PIDのカウンタ */
	protected   XmlNode                     m_pTopNode;							/* XMLのTOPノードのポインタ*/
	protected   XmlFileKind					m_XMLFileKind;						/* XMLファイル種別 */
	private		CNotice						m_pMyNotify;						/* CNoticeクラスのポインタ */

	/// <summary>
	/// A derived parser shares its parent's CXMLItem, notice target and PID array, because these
	/// are references, not copies. Only the file kind starts again as undefined.
	/// </summary>
	public CParseBase(CParseBase pBase, ErrorDelegate pED, WarningDelegate pWD): base(pED, pWD)
	{
		m_pOutPath =	pBase.m_pOutPath;
		m_pMyNotify =	pBase.m_pMyNotify;
		m_pXMLItem=		pBase.m_pXMLItem;
		m_pCurrNode=	pBase.m_pCurrNode;
		m_iPID =		pBase.m_iPID;
		m_iCurrPID =	pBase.m_iCurrPID;
		m_pTopNode=		pBase.m_pTopNode;
		/* XMLファイル種別「未定義」*/
		m_XMLFileKind = XmlFileKind.XMLFILE_UnDefined;
	}

	/* Constructor	*/
	public CParseBase(ErrorDelegate pED, WarningDelegate pWD): base(pED, pWD)
	{
		m_pXMLItem = new CXMLItem(this.ErrDelegate, this.WngDelegate);
	}

	public virtual void Parse()
	{
	}

	/// <summary>
	/// Returns the first direct child element whose LocalName matches, with namespace prefixes
	/// ignored. The search is not recursive, and a null node or tag gives null.
	/// </summary>
	protected	XmlNode	search_Node(XmlNode pNode, String pTagName)
	{
		const bool TRUE = true;
		XmlNode			pTmpNode = null;							/* 構文木Node */
		int				i;
		XmlNodeList		pList = null;								/* 構文木Nodeリスト */
		bool			iRtn = false;
		pTmpNode = null;
	
		if((pNode == null) || (pTagName == null))
		{
			return	pTmpNode;
		}

		/* 条件：Nodeが下位階層をもつ。 */
		if (pNode.HasChildNodes)
		{
			/* 下位階層リスト取得 */
			pList = pNode.ChildNodes;
			// 下位階層リストが存在すること
			if(pList != null)
			{
				/* ループ:全リスト要素の取得*/
				for (i = 0; i < pList.Count; i++)
				{
					/* Nodeリストより次ノード情報を取得 */
					pTmpNode = pList.Item(i);
					/* 条件：取得したNodeが構文木Node型　& Nodeの種別がElement */
					if ((pTmpNode != null) && (pTmpNode.NodeType == XmlNodeType.Element))
					{
						/* Node 名称取得*/
						iRtn = (String.Equals(pTagName,pTmpNode.LocalName));
						if(iRtn == TRUE)
						{
							return	pTmpNode;
						}
					}
				}
			}
		}
		return	null;
	}

	/// <summary>
	/// Returns the first direct child element whose tag matches and whose attribute text equals
	/// pText, or null if none matches. It uses the shared m_pXMLItem, so that item's stored string
	/// is overwritten.
	/// </summary>
	protected XmlNode search_NodeAndAttr(XmlNode pNode, string pTagName, string pAttrName, string pText)
	{
		int iWork =0;
		const bool TRUE = true;

		XmlNode			pTmpNode = null;							/* 構文木Node */
		int				i;

		XmlNodeList		pList = null;								/* 構文木Nodeリスト */
		bool			iRtn = false;								//返し値用

		CXMLItem pwkItem = null;

		pList = null;
		iRtn = false;
		pTmpNode = null;
		pwkItem = new CXMLItem(this.ErrDelegate, this.WngDelegate);

		/* 条件：Node存在論理値真 */
		if((pNode == null) || (pTagName == null) || (pAttrName == null))
		{
			return	pTmpNode;										/* 戻り値NULL */
		}

		/* 条件：Nodeが下位階層をもつ。 */
		if (pNode.HasChildNodes)
		{
			/* 下位階層リスト取得 */
			pList = pNode.ChildNodes;
			// 下位階層リストが存在すること
			if(pList != null)
			{
				/* ループ:全リスト要素の取得*/
				for (i = 0; i < pList.Count; i++)
				{
					/* Nodeリストより次ノード情報を取得 */
					pTmpNode = pList.Item(i);
					/* 条件：取得したNodeが構文木Node型　& Nodeの種別がElement */
					if ((pTmpNode != null) && (pTmpNode.NodeType == XmlNodeType.Element))
					{
						/* Node 名称取得　*/
						iRtn = (String.Equals(pTagName,pTmpNode.LocalName));
						if(iRtn == TRUE)
						{
							/* Node 指定属性名のattribute_ID内容取得*/
							m_pXMLItem.GetAttributeValue(pTmpNode, pAttrName, ref iWork);
							/* Node 指定属性名名のattribute内容のテキスト情報取得および, Node 指定属性オブジェクトのTextの比較　*/
							iRtn = Object.Equals(m_pXMLItem.GetString(), pText);
							/* 条件：attribute内容のテキスト情報か＝定数の値であること */                               
							if(iRtn == TRUE)
							{
								/* ループ抜け */
								break;
							}
						}
					}
				}
			}
		}
		// Without this reset, a loop that ran to the end would return the last child it inspected
		// and not null.
		if(iRtn == false)
		{
			pTmpNode = null;
		}
		return	pTmpNode;
	}

	public void set_Notice(CNotice pNotice)
	{
		m_pMyNotify = pNotice;
	}

	/// <summary>
	/// True once the host has cancelled the run (CDBComp.Cancel sets the notice).
	/// </summary>
	protected bool isAborted()
	{
		return (m_pMyNotify != null) && m_pMyNotify.IsAborted();
	}

	/* CXMLItemの値取得関数 */
	protected delegate void ItemGetter<T>(XmlNode pNode, ref T pVal);

	/// <summary>
	/// Reads pValNode's text with one of the CXMLItem getters. A text the getter cannot convert,
	/// or a value outside its type's range, is reported as an XML parse error naming the element.
	/// </summary>
	protected void read_Value<T>(XmlNode pValNode, ItemGetter<T> pGetter, ref T pVal)
	{
		try
		{
			pGetter(pValNode, ref pVal);
		}
		catch (MuxApplicationException)
		{
			throw;
		}
		catch (Exception e)
		{
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, pValNode.LocalName + ": " + e.Message);
		}
	}

	/// <summary>
	/// Reads the child element pTagName of pNode. Without such a child pVal keeps its value, so a
	/// field left out of the XML stays 0 (lengths and addresses are then computed on output).
	/// </summary>
	protected void get_Value<T>(XmlNode pNode, string pTagName, ItemGetter<T> pGetter, ref T pVal)
	{
		XmlNode pTmpNode = search_Node(pNode, pTagName);
		if (pTmpNode != null)
		{
			read_Value(pTmpNode, pGetter, ref pVal);
		}
	}

	/// <summary>
	/// A string field is written zero-padded to its size, so a longer text is refused.
	/// </summary>
	protected void get_String(XmlNode pNode, string pTagName, ItemGetter<string> pGetter, int iSize, ref string pVal)
	{
		get_Value(pNode, pTagName, pGetter, ref pVal);
		if (pVal != null && pVal.Length > iSize)
		{
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, String.Format("{0}: at most {1} characters", pTagName, iSize));
		}
	}

	/// <summary>
	/// A byte array is written as it is, so it must have exactly the size of its field.
	/// </summary>
	protected void read_Bytes(XmlNode pValNode, int iSize, ref byte[] pBuff)
	{
		read_Value(pValNode, m_pXMLItem.GetHexBinary, ref pBuff);
		if (pBuff.Length != iSize)
		{
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, String.Format("{0}: {1} hex digits expected", pValNode.LocalName, iSize * 2));
		}
	}

	protected void get_Bytes(XmlNode pNode, string pTagName, int iSize, ref byte[] pBuff)
	{
		XmlNode pTmpNode = search_Node(pNode, pTagName);
		if (pTmpNode != null)
		{
			read_Bytes(pTmpNode, iSize, ref pBuff);
		}
	}

	/// <summary>
	/// Returns the direct child elements of pNode named pTagName, in document order: a list
	/// field loop_X is held in the XML as a run of X elements.
	/// </summary>
	protected System.Collections.ArrayList get_Nodes(XmlNode pNode, string pTagName)
	{
		System.Collections.ArrayList pList = new System.Collections.ArrayList();
		ElementReader pReader = new ElementReader(pNode.ChildNodes);
		XmlNode pTmpNode;

		while ((pTmpNode = pReader.GetNextElement()) != null)
		{
			if (String.Equals(pTagName, pTmpNode.LocalName))
			{
				pList.Add(pTmpNode);
			}
		}
		return pList;
	}

	/// <summary>
	/// As get_Nodes, for a list whose count field holds at most iMax; a missing pNode gives an
	/// empty list.
	/// </summary>
	protected System.Collections.ArrayList get_Nodes(XmlNode pNode, string pTagName, int iMax)
	{
		System.Collections.ArrayList pList = (pNode != null) ? get_Nodes(pNode, pTagName) : new System.Collections.ArrayList();

		if (pList.Count > iMax)
		{
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, String.Format("{0}: at most {1} elements", pTagName, iMax));
		}
		return pList;
	}

	/// <summary>
	/// Reads every bool (true/false) and byte (decimal) field of pObj from the child element of
	/// the field's name; the caller reads the fields of other types. Returns pObj (boxed for a
	/// struct).
	/// </summary>
	protected object get_Fields(XmlNode pNode, object pObj)
	{
		foreach (System.Reflection.FieldInfo pField in pObj.GetType().GetFields())
		{
			if (pField.FieldType == typeof(bool))
			{
				bool bVal = false;
				get_Value(pNode, pField.Name, m_pXMLItem.GetBoolean, ref bVal);
				pField.SetValue(pObj, bVal);
			}
			else if (pField.FieldType == typeof(byte))
			{
				byte byVal = 0;
				get_Value(pNode, pField.Name, m_pXMLItem.GetByte, ref byVal);
				pField.SetValue(pObj, byVal);
			}
		}
		return pObj;
	}

	/// <summary>
	/// Reads the padding words of a loop_Padding_word_n field (4 hex digits each).
	/// </summary>
	protected System.Collections.ArrayList get_PaddingWords(XmlNode pNode, string pTagName)
	{
		System.Collections.ArrayList pWords = new System.Collections.ArrayList();

		foreach (XmlNode pTmpNode in get_Nodes(pNode, pTagName))
		{
			ushort usWord = 0;
			read_Value(pTmpNode, m_pXMLItem.GetPaddingWord, ref usWord);
			pWords.Add(usWord);
		}
		return pWords;
	}

	/// <summary>
	/// Parses the pExtension_data child of pNode, or returns null when there is none.
	/// </summary>
	protected CExtensionData parse_ExtensionData(XmlNode pNode)
	{
		XmlNode pExtNode = search_Node(pNode, "pExtension_data");
		XmlNode pCurrNode = m_pCurrNode;
		CExtensionData pExtension = null;

		if (pExtNode != null)
		{
			// The sub-parser takes its node from this parser when it is constructed.
			m_pCurrNode = pExtNode;
			pExtension = new CExtensionData(this, this.ErrDelegate, this.WngDelegate);
			m_pCurrNode = pCurrNode;
			pExtension.Parse();
		}
		return pExtension;
	}

	/* ビデオストリームの判別 */
	protected bool isCodingTypeVideo(byte bType)
	{
		/* 条件：bTypeがVideoストリーム　*/
		if ((bType == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO)					
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO_AUXL)			
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO_SUB_AUXL))	
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/* オーディオストリームの判別 */
	protected	bool isCodingTypeAudio(byte bType)
	{
		/* 条件：bTypeがAudioストリーム　*/
		if ((bType == (byte)CHAR_codeType.CODE_TYPE_AC3)
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DDPLUS_INDEPENDENT)	
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_LPCM)
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DTS)				
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DTS_HD_PRIMARY_AUDIO)		
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DTS_HD_EXTENSION_SUBSTREAM)	
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_AC3_PLUS_INDEPENDENT_SUB_STREAM)
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DDPLUS_DEPENDENT)	
		 || (bType == (byte)CHAR_codeType.CODE_TYPE_DTSHD_EXTENSION_SUBSTREAM_FOR_DD))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/* PGストリームの判別 */
	protected	bool isCodingTypePG(byte bType)
	{
		/* 条件：bTypeがPgストリーム　*/
		if (bType == (byte)CHAR_codeType.CODE_TYPE_PG)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/* IGストリームの判別 */
	protected	bool isCodingTypeIG(byte bType)
	{
		/* 条件：bTypeがIgストリーム　*/
		if (bType == (byte)CHAR_codeType.CODE_TYPE_IG)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/* TextSTストリームの判別 */
	protected	bool isCodingTypeTextST(byte bType)
	{
		/* 条件：bTypeがTextストリーム　*/
		if (bType == (byte)CHAR_codeType.CODE_TYPE_TEXTST)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// This accepts exactly the union of the video, audio, PG, IG and TextST sets checked above.
	/// Keep it in step when a coding type is added to any of them.
	/// </summary>
	protected	bool isValidStreamCodingType(byte byVal )
	{
		if((byVal == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO_AUXL)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_MPEG2VIDEO_SUB_AUXL)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_AC3)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DDPLUS_INDEPENDENT)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DDPLUS_DEPENDENT)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_LPCM)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DTS)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DTS_HD_PRIMARY_AUDIO)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DTS_HD_EXTENSION_SUBSTREAM)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_AC3_PLUS_INDEPENDENT_SUB_STREAM)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_AC3_PLUS_INDEPENDENT_SUB_STREAM)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_DTSHD_EXTENSION_SUBSTREAM_FOR_DD)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_PG)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_IG)
		|| (byVal == (byte)CHAR_codeType.CODE_TYPE_TEXTST))
		{
			return true;
		}
		else
		{
			return false;
		}
	
	}

}

/// <summary>
/// stream_coding_type values of the BD format. The names come from a draft of the format: the
/// two MPEG-2 video variants stand for the format's other video codes (MPEG-4 AVC, VC-1), the
/// Dolby and DTS-HD names for its primary and secondary audio codes.
/// </summary>
internal enum CHAR_codeType : byte
{
	CODE_TYPE_MPEG2VIDEO							= 0x02,
	CODE_TYPE_MPEG2VIDEO_AUXL						= 0x1B,
	CODE_TYPE_MPEG2VIDEO_SUB_AUXL					= 0xEA,
	CODE_TYPE_LPCM									= 0x80,
	CODE_TYPE_AC3									= 0x81,
	CODE_TYPE_DTS									= 0x82,
	CODE_TYPE_DDPLUS_DEPENDENT						= 0x83,
	CODE_TYPE_DDPLUS_INDEPENDENT					= 0x84,
	CODE_TYPE_DTS_HD_PRIMARY_AUDIO					= 0x85,
	CODE_TYPE_DTS_HD_EXTENSION_SUBSTREAM			= 0x86,
	CODE_TYPE_AC3_PLUS_INDEPENDENT_SUB_STREAM		= 0xA1,
	CODE_TYPE_DTSHD_EXTENSION_SUBSTREAM_FOR_DD		= 0xA2,
	CODE_TYPE_PG									= 0x90,
	CODE_TYPE_IG									= 0x91,
	CODE_TYPE_TEXTST								= 0x92,
}
}//namespace DBComp.dBparse
