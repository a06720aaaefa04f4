using System;
using System.Collections;
using System.Xml;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// Mobj: reads a Mobj section of the description XML into the data CGenerateMovieObject
	/// writes. Element names are the field names below; loop_MovieObject is a run of MovieObject
	/// elements and loop_navigation_command a run of navigation_command elements.
	/// </summary>
	internal class CParseMovieObject : CParseBase
	{
		/* navigation_command: 12 bytes */
		private const int NAVIGATION_COMMAND_SIZE = 12;

		public struct DBData
		{
			public string type_indicator;
			public string version_number;
			public UInt32 extensionData_start_address;
			public byte[] reserved_for_future_use;					/* null or 28 bytes */
			public MovieObjects movieObjects;
			public ArrayList loop_Padding_word_1;
			public CExtensionData pExtension_data;
			public ArrayList loop_Padding_word_2;
		}

		public struct MovieObjects
		{
			public UInt32 length;
			public UInt32 reserved_for_future_use;
			public UInt16 number_of_mobjs;
			public ArrayList loop_MovieObject;
		}

		public struct TerminalInfo
		{
			public bool resume_intention_flag;
			public bool menu_call_mask;
			public bool title_search_mask;
			public UInt16 reserved_for_word_align;
		}

		public class MovieObject
		{
			public TerminalInfo terminalInfo;
			public UInt16 number_of_navigation_commands;
			public ArrayList loop_navigation_command;				/* byte[12] each */
		}

		private DBData m_DBData;

		public CParseMovieObject(CParseBase pBase, ErrorDelegate pED, WarningDelegate pWD)
			: base(pBase, pED, pWD)
		{
			m_XMLFileKind = XmlFileKind.XMLFILE_MOBJ;
		}

		public DBData GetDBData()
		{
			return m_DBData;
		}

		/// <summary>
		/// Fields left out of the XML stay 0 or null; the length and address that are 0 are
		/// computed by CGenerateMovieObject. Every count is its list's, because the generator
		/// writes the count and then loops over the list.
		/// </summary>
		public override void Parse()
		{
			XmlNode pNode = m_pCurrNode;
			XmlNode pTmpNode;
			MovieObject mobj;

			get_String(pNode, "type_indicator", m_pXMLItem.GetString, 4, ref m_DBData.type_indicator);
			get_String(pNode, "version_number", m_pXMLItem.GetString, 4, ref m_DBData.version_number);
			get_Value(pNode, "extensionData_start_address", m_pXMLItem.GetUInt32, ref m_DBData.extensionData_start_address);
			get_Bytes(pNode, "reserved_for_future_use", 28, ref m_DBData.reserved_for_future_use);

			pTmpNode = search_Node(pNode, "movieObjects");
			if (pTmpNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "Mobj: movieObjects is missing");
			}
			get_Value(pTmpNode, "length", m_pXMLItem.GetUInt32, ref m_DBData.movieObjects.length);
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.movieObjects.reserved_for_future_use);
			m_DBData.movieObjects.loop_MovieObject = new ArrayList();
			foreach (XmlNode pMobjNode in get_Nodes(pTmpNode, "MovieObject"))
			{
				mobj = new MovieObject();
				XmlNode pInfoNode = search_Node(pMobjNode, "terminalInfo");
				get_Value(pInfoNode, "resume_intention_flag", m_pXMLItem.GetBoolean, ref mobj.terminalInfo.resume_intention_flag);
				get_Value(pInfoNode, "menu_call_mask", m_pXMLItem.GetBoolean, ref mobj.terminalInfo.menu_call_mask);
				get_Value(pInfoNode, "title_search_mask", m_pXMLItem.GetBoolean, ref mobj.terminalInfo.title_search_mask);
				get_Value(pInfoNode, "reserved_for_word_align", m_pXMLItem.GetReservedForWordAllign, ref mobj.terminalInfo.reserved_for_word_align);

				mobj.loop_navigation_command = new ArrayList();
				foreach (XmlNode pCmdNode in get_Nodes(pMobjNode, "navigation_command"))
				{
					byte[] command = null;
					read_Bytes(pCmdNode, NAVIGATION_COMMAND_SIZE, ref command);
					mobj.loop_navigation_command.Add(command);
				}
				mobj.number_of_navigation_commands = (UInt16)mobj.loop_navigation_command.Count;
				m_DBData.movieObjects.loop_MovieObject.Add(mobj);
			}
			m_DBData.movieObjects.number_of_mobjs = (UInt16)m_DBData.movieObjects.loop_MovieObject.Count;

			m_DBData.loop_Padding_word_1 = get_PaddingWords(pNode, "Padding_word_1");
			m_DBData.pExtension_data = parse_ExtensionData(pNode);
			m_DBData.loop_Padding_word_2 = get_PaddingWords(pNode, "Padding_word_2");
		}
	}
}
