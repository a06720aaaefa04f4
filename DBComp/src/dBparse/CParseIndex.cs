/*
 * Builds the index data that CGenerateIndex writes from an index section of the description XML.
 * Parse reads the header fields, appInfoBDMV, padding runs, indexes2 and the extension data in
 * that order. parse_Indexes2 handles the first-playback object, the top-menu object and the
 * titles. Each of these goes through parse_TitleObj, which uses the object type read just before
 * it to choose between a Title_mobj and a Title_bdjo.
 */
using System;
using System.Collections;
using System.Xml;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// index: reads an index section of the description XML into the data CGenerateIndex writes.
	/// Element names are the field names below; loop_Title is a run of Title elements.
	/// </summary>
	internal class CParseIndex : CParseBase
	{
		/* object_type: 1 = HDMV (movie object), 2 = BD-J */
		private const byte OBJECT_TYPE_HDMV = 1;
		private const byte OBJECT_TYPE_BDJ = 2;

		/// <summary>
		/// Filled by Parse and returned by value from GetDBData; the copy is shallow, so its lists
		/// and objects stay shared.
		/// </summary>
		public struct DBData
		{
			public string type_indicator;
			public string version_number;
			public UInt32 indexes_start_address;
			public UInt32 extensionData_start_address;
			public byte[] reserved_for_future_use;					/* null or 24 bytes */
			public AppInfoBDMV appInfoBDMV;
			public ArrayList loop_Padding_word_1;
			public Indexes2 indexes2;
			public ArrayList loop_Padding_word_2;
			public CExtensionData pExtension_data;
			public ArrayList loop_Padding_word_3;
		}

		public struct AppInfoBDMV
		{
			public UInt32 length;
			public UInt16 reserved_for_future_use;
			public string content_provider_user_data;				/* 32 bytes */
		}

		/// <summary>
		/// firstPlayback_object is a Title_mobj or a Title_bdjo, depending on
		/// firstPlayback_object_type; TopMenu and Title follow the same rule.
		/// </summary>
		public struct FirstPlayback
		{
			public byte firstPlayback_object_type;
			public UInt32 reserved_for_future_use;
			public TitleObj firstPlayback_object;
		}

		public struct TopMenu
		{
			public byte topMenu_object_type;
			public UInt32 reserved_for_future_use;
			public TitleObj topMenu_object;
		}

		public struct Indexes2
		{
			public UInt32 length;
			public FirstPlayback firstPlayback;
			public TopMenu topMenu;
			public UInt16 number_of_Titles;
			public ArrayList loop_Title;
		}

		public class Title
		{
			public byte title_object_type;
			public byte title_access_type;
			public UInt32 reserved_for_future_use;
			public TitleObj title_object;
		}

		/// <summary>
		/// Empty base type, so one field can hold either form; readers must cast it according to
		/// the object type stored next to it.
		/// </summary>
		public class TitleObj
		{
		}

		public class Title_mobj : TitleObj
		{
			public byte hdmv_Title_playback_type;
			public UInt16 reserved_for_word_align;
			public UInt16 title_mobj_id_ref;
			public UInt32 reserved_for_future_use;
		}

		public class Title_bdjo : TitleObj
		{
			public byte bdj_Title_playback_type;
			public UInt16 reserved_for_word_align_1;
			public string title_bdjo_file_name;						/* 5 digits */
			public byte reserved_for_word_align_2;
		}

		private DBData m_DBData;

		/// <summary>
		/// Marks the parser as reading an index section.
		/// </summary>
		public CParseIndex(CParseBase pBase, ErrorDelegate pED, WarningDelegate pWD)
			: base(pBase, pED, pWD)
		{
			m_XMLFileKind = XmlFileKind.XMLFILE_INDX;
		}

		public DBData GetDBData()
		{
			return m_DBData;
		}

		/// <summary>
		/// Fields left out of the XML stay 0 or null; lengths and addresses that are 0 are
		/// computed by CGenerateIndex.
		/// </summary>
		public override void Parse()
		{
			XmlNode pNode = m_pCurrNode;
			XmlNode pTmpNode;

			get_String(pNode, "type_indicator", m_pXMLItem.GetString, 4, ref m_DBData.type_indicator);
			get_String(pNode, "version_number", m_pXMLItem.GetString, 4, ref m_DBData.version_number);
			get_Value(pNode, "indexes_start_address", m_pXMLItem.GetUInt32, ref m_DBData.indexes_start_address);
			get_Value(pNode, "extensionData_start_address", m_pXMLItem.GetUInt32, ref m_DBData.extensionData_start_address);
			get_Bytes(pNode, "reserved_for_future_use", 24, ref m_DBData.reserved_for_future_use);

			// appInfoBDMV carries only its length, a reserved word and a 32-character provider
			// string.
			pTmpNode = search_Node(pNode, "appInfoBDMV");
			get_Value(pTmpNode, "length", m_pXMLItem.GetUInt32, ref m_DBData.appInfoBDMV.length);
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.appInfoBDMV.reserved_for_future_use);
			get_String(pTmpNode, "content_provider_user_data", m_pXMLItem.GetString, 32, ref m_DBData.appInfoBDMV.content_provider_user_data);

			m_DBData.loop_Padding_word_1 = get_PaddingWords(pNode, "Padding_word_1");
			// parse_Indexes2 refuses a section without indexes2.
			parse_Indexes2(search_Node(pNode, "indexes2"));
			m_DBData.loop_Padding_word_2 = get_PaddingWords(pNode, "Padding_word_2");
			m_DBData.pExtension_data = parse_ExtensionData(pNode);
			m_DBData.loop_Padding_word_3 = get_PaddingWords(pNode, "Padding_word_3");
		}

		private void parse_Indexes2(XmlNode pNode)
		{
			XmlNode pTmpNode;
			Title title;

			if (pNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "index: indexes2 is missing");
			}
			get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref m_DBData.indexes2.length);

			pTmpNode = search_Node(pNode, "firstPlayback");
			// The object type must be read before parse_TitleObj, because it decides which form is
			// parsed and whether the object is refused.
			get_Value(pTmpNode, "firstPlayback_object_type", m_pXMLItem.GetByte, ref m_DBData.indexes2.firstPlayback.firstPlayback_object_type);
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.indexes2.firstPlayback.reserved_for_future_use);
			m_DBData.indexes2.firstPlayback.firstPlayback_object =
				parse_TitleObj(pTmpNode, "firstPlayback_object", m_DBData.indexes2.firstPlayback.firstPlayback_object_type);

			pTmpNode = search_Node(pNode, "topMenu");
			get_Value(pTmpNode, "topMenu_object_type", m_pXMLItem.GetByte, ref m_DBData.indexes2.topMenu.topMenu_object_type);
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.indexes2.topMenu.reserved_for_future_use);
			m_DBData.indexes2.topMenu.topMenu_object =
				parse_TitleObj(pTmpNode, "topMenu_object", m_DBData.indexes2.topMenu.topMenu_object_type);

			// The generator writes number_of_Titles and then loops over loop_Title, so the count is
			// the list's.
			m_DBData.indexes2.loop_Title = new ArrayList();
			// Titles are read in document order, which becomes their order in loop_Title.
			foreach (XmlNode pTitleNode in get_Nodes(pNode, "Title"))
			{
				title = new Title();
				get_Value(pTitleNode, "title_object_type", m_pXMLItem.GetByte, ref title.title_object_type);
				get_Value(pTitleNode, "title_access_type", m_pXMLItem.GetByte, ref title.title_access_type);
				get_Value(pTitleNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref title.reserved_for_future_use);
				title.title_object = parse_TitleObj(pTitleNode, "title_object", title.title_object_type);
				m_DBData.indexes2.loop_Title.Add(title);
			}
			// The count is cast to UInt16 from the list's Count.
			m_DBData.indexes2.number_of_Titles = (UInt16)m_DBData.indexes2.loop_Title.Count;
		}

		/// <summary>
		/// The object's form follows its object type: a movie object reference for HDMV, a BD-J
		/// object file name for BD-J. Any other type has no form and is refused.
		/// </summary>
		private TitleObj parse_TitleObj(XmlNode pParent, string pTagName, byte byObjectType)
		{
			XmlNode pNode = search_Node(pParent, pTagName);

			// The type is checked before the element's presence, so an unknown type is reported
			// even when the object element is missing too.
			if (byObjectType != OBJECT_TYPE_HDMV && byObjectType != OBJECT_TYPE_BDJ)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR,
					String.Format("index: the object type of {0} is {1}, not 1 (HDMV) or 2 (BD-J)", pTagName, byObjectType));
			}
			if (pNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "index: " + pTagName + " is missing");
			}
			// HDMV refers to a movie object by its id.
			if (byObjectType == OBJECT_TYPE_HDMV)
			{
				Title_mobj mobj = new Title_mobj();
				get_Value(pNode, "hdmv_Title_playback_type", m_pXMLItem.GetByte, ref mobj.hdmv_Title_playback_type);
				get_Value(pNode, "reserved_for_word_align", m_pXMLItem.GetReservedForWordAllign, ref mobj.reserved_for_word_align);
				get_Value(pNode, "title_mobj_id_ref", m_pXMLItem.GetUInt, ref mobj.title_mobj_id_ref);
				get_Value(pNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref mobj.reserved_for_future_use);
				return mobj;
			}
			// Only BD-J can reach this point, since every other type was refused above.
			Title_bdjo bdjo = new Title_bdjo();
			get_Value(pNode, "bdj_Title_playback_type", m_pXMLItem.GetByte, ref bdjo.bdj_Title_playback_type);
			get_Value(pNode, "reserved_for_word_align_1", m_pXMLItem.GetReservedForWordAllign, ref bdjo.reserved_for_word_align_1);
			// The BD-J object file name is read as a 5-digit string.
			get_String(pNode, "title_bdjo_file_name", m_pXMLItem.GetDigitString, 5, ref bdjo.title_bdjo_file_name);
			get_Value(pNode, "reserved_for_word_align_2", m_pXMLItem.GetReservedForFutureUse, ref bdjo.reserved_for_word_align_2);
			return bdjo;
		}
	}
}
