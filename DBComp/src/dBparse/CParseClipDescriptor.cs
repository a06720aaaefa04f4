/*
 * Builds the clip information data that CGenerateClipInformation writes, from two sources: a Clpi
 * section of the description XML and the IMF files in the clip's folder. Parse reads the XML
 * fields in their order and then calls read_IMF once. read_IMF reads m2ts.ifo and then, for each
 * STC sequence, its sequence.ifo and its CPI list. The .cpi records of each video PID are turned
 * into coarse and fine EP entries by add_EPEntry, all collected in one EP_map. Only after every
 * sequence has been read does set_CPI fill in the counts and addresses and attach that map to
 * m_DBData, the single result that all the parse methods write into.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// Clpi: reads a Clpi section of the description XML and the clip's IMF files into the data
	/// CGenerateClipInformation writes. The clip's IMF files are in the sub-folder named by the
	/// clip's 5-digit name (the section's name attribute) under the AUI path. Element names are the
	/// field names below; a loop_X field is a run of X elements.
	/// </summary>
	internal class CParseClipDescriptor : CParseBase
	{
		/* CPI_type: 1 = EP map */
		private const byte CPI_TYPE_EP_MAP = 1;
		/* EP_stream_type: 1 = video */
		private const byte EP_STREAM_TYPE_VIDEO = 1;
		/* type of the multiplexer's CPI record that closes a .cpi file: no entry point */
		private const byte CPI_RECORD_END = 0xFF;
		/* I_end_position_offset 1..7: the I picture's size in bytes is below the n-th limit */
		private static readonly uint[] I_END_POSITION_LIMITS = { 131072, 262144, 393216, 589824, 917504, 1310720 };

		/// <summary>
		/// Parse fills this and GetDBData returns it; because it is a struct the copy is shallow,
		/// so its ArrayList and class-typed members stay shared with the parser.
		/// </summary>
		public struct DBData
		{
			public string type_indicator;
			public string version_number;
			public UInt32 sequenceInfo_start_address;
			public UInt32 programInfo_start_address;
			public UInt32 CPI_start_address;
			public UInt32 clipMark_start_address;
			public UInt32 extensionData_start_address;
			public byte[] reserved_for_future_use;					/* null or 12 bytes */
			public ClipInfo clipInfo;
			public ArrayList loop_Padding_word_1;
			public SequenceInfo sequenceInfo;
			public ArrayList loop_Padding_word_2;
			public ProgramInfo programInfo;
			public ArrayList loop_Padding_word_3;
			public CPI cpi;
			public ArrayList loop_Padding_word_4;
			public ClipMark clipMark;
			public ArrayList loop_Padding_word_5;
			public CExtensionData pExtension_data;
			public ArrayList loop_Padding_word_6;
		}

		public struct TS_type_info_block
		{
			public UInt16 length;
			public byte validity_flags;
			public byte[] format_identifier;						/* 4 bytes */
			public byte[] network_information;						/* 9 bytes */
			public byte[] stream_format_name;						/* 16 bytes */
		}

		/// <summary>
		/// number_of_ATC_delta_entries is never read from the XML; parse_ClipInfo sets it to the
		/// list's Count cast to byte.
		/// </summary>
		public struct ATC_delta_info
		{
			public byte reserved_for_future_use;
			public byte number_of_ATC_delta_entries;
			public ArrayList loop_ATC_delta_entries;
		}

		public struct Application_type_textST
		{
			public byte reserved_for_future_use;
			public byte number_of_font_files;
			public ArrayList loop_font_file_name;
		}

		/// <summary>
		/// TS_recording_rate and number_of_source_packets are written by read_IMF, not by
		/// parse_ClipInfo, so the two never set the same field.
		/// </summary>
		public struct ClipInfo
		{
			public UInt32 length;
			public UInt16 reserved_for_future_use_1;
			public byte clip_stream_type;
			public byte application_type;
			public UInt32 reserved_for_future_use_2;
			public bool is_ATC_delta;
			public UInt32 TS_recording_rate;
			public UInt32 number_of_source_packets;
			public byte[] reserved_for_future_use_3;				/* null or 128 bytes */
			public TS_type_info_block TS_type_info_block;
			public ATC_delta_info atc_delta_info;
			public Application_type_textST application_type_textST;
		}

		public class ATC_delta_entry
		{
			public UInt32 ATC_delta;
			public string following_Clip_Information_file_name;		/* 5 */
			public string clip_codec_identifier;					/* 4 */
			public byte reserved_for_future_use;
		}

		public class Font_file_data
		{
			public string font_file_name;							/* 5 */
			public byte reserved_for_future_use;
		}

		/// <summary>
		/// read_IMF always builds exactly one ATC sequence here and sets number_of_ATC_sequences to
		/// 1.
		/// </summary>
		public struct SequenceInfo
		{
			public UInt32 length;
			public byte reserved_for_word_align;
			public byte number_of_ATC_sequences;
			public ArrayList loop_ATC_sequence;
		}

		/// <summary>
		/// SPN_ATC_start and offset_STC_id are never assigned by this parser, so they stay 0;
		/// number_of_STC_sequences comes from m2ts.ifo and matches the list's length after
		/// read_IMF.
		/// </summary>
		public class ATC_sequence
		{
			public UInt32 SPN_ATC_start;
			public byte number_of_STC_sequences;
			public byte offset_STC_id;
			public ArrayList loop_STC_sequence;
		}

		/// <summary>
		/// The presentation times are the sequence.ifo video PTM values halved, as read_IMF does.
		/// </summary>
		public class STC_sequence
		{
			public UInt16 PCR_PID;
			public UInt32 SPN_STC_start;
			public UInt32 presentation_start_time;
			public UInt32 presentation_end_time;
		}

		public struct ProgramInfo
		{
			public UInt32 length;
			public byte reserved_for_word_align;
			public byte number_of_program_sequences;
			public ArrayList loop_program_sequences;
		}

		public class Program_sequence
		{
			public UInt32 SPN_program_sequence_start;
			public UInt16 program_map_PID;
			public byte number_of_streams_in_ps;
			public byte reserved_for_future_use;
			public ArrayList loop_stream_in_ps;
		}

		/// <summary>
		/// streamCodingInfo is a struct field of a class, so parse_StreamCodingInfo can fill it in
		/// place through ref.
		/// </summary>
		public class Stream_in_ps
		{
			public UInt16 stream_PID;
			public StreamCodingInfo streamCodingInfo;
		}

		public struct ISRC
		{
			public string country_code;								/* 2 */
			public string copyright_holder;							/* 3 */
			public string recording_year;							/* 2 */
			public string recording_number;							/* 5 */
		}

		/// <summary>
		/// Exactly one variant is set; the generator writes the first non-null one in the order
		/// video, audio, PG, IG, and TextST otherwise.
		/// </summary>
		public struct StreamCodingInfo
		{
			public byte length;
			public byte stream_coding_type;
			public StreamCodingInfo_video pVideo;
			public StreamCodingInfo_audio pAudio;
			public StreamCodingInfo_graphics pPG;
			public StreamCodingInfo_graphics pIG;
			public StreamCodingInfo_textST pTextST;
		}

		public class StreamCodingInfo_video
		{
			public byte video_format;
			public byte frame_rate;
			public byte aspect_ratio;
			public byte reserved_for_future_use_1;
			public bool cc_flag;
			public UInt32 reserved_for_future_use_2;
			public ISRC isrc;
			public UInt32 reserved_for_future_use_3;
		}

		public class StreamCodingInfo_audio
		{
			public byte audio_presentation_type;
			public byte sampling_frequency;
			public string audio_language_code;						/* 3 */
			public ISRC isrc;
			public UInt32 reserved_for_future_use;
		}

		public class StreamCodingInfo_graphics
		{
			public string language_code;							/* 3 */
			public byte reserved_for_future_use_1;
			public ISRC isrc;
			public UInt32 reserved_for_future_use_2;
		}

		public class StreamCodingInfo_textST
		{
			public byte character_code;
			public string textST_language_code;						/* 3 */
			public ISRC isrc;
			public UInt32 reserved_for_future_use;
		}

		/// <summary>
		/// length is not set here; cpi_data is created only by set_CPI, and only when at least one
		/// video PID was found.
		/// </summary>
		public struct CPI
		{
			public UInt32 length;
			public CPI_data cpi_data;								/* null: no EP map */
		}

		/// <summary>
		/// set_CPI always sets CPI_type to CPI_TYPE_EP_MAP; reserved_for_word_align stays 0.
		/// </summary>
		public class CPI_data
		{
			public UInt16 reserved_for_word_align;
			public byte CPI_type;
			public EP_map ep_map;
		}

		/// <summary>
		/// loop_stream_PID_entries and loop_EP_map_for_one_stream_PID are parallel: entry i of one
		/// belongs to entry i of the other. get_EPMapForPID always appends to both together, and
		/// set_CPI walks them by the same index. loop_Padding_word stays empty.
		/// </summary>
		public class EP_map
		{
			public byte reserved_for_word_align;
			public byte number_of_stream_PID_entries;
			public ArrayList loop_stream_PID_entries;				/* Stream_PID_entry */
			public ArrayList loop_Padding_word;
			public ArrayList loop_EP_map_for_one_stream_PID;		/* EP_map_for_one_stream_PID_entry */
		}

		/// <summary>
		/// The two counts and the start address are written by set_CPI, and only after all .cpi
		/// records of every STC sequence have been added.
		/// </summary>
		public class Stream_PID_entry
		{
			public UInt16 stream_PID;
			public UInt16 reserved_for_word_align;
			public byte EP_stream_type;
			public UInt16 number_of_EP_coarse_entries;
			public UInt32 number_of_EP_fine_entries;
			public UInt32 EP_map_for_one_stream_PID_start_address;
		}

		/// <summary>
		/// Holds a struct, so callers reach it through the field (or by ref) so that changes land
		/// in this entry rather than in a copy.
		/// </summary>
		public class EP_map_for_one_stream_PID_entry
		{
			public EP_map_for_one_stream_PID ep_map_for_one_stream_PID;
			public ArrayList loop_Padding_word;
		}

		/// <summary>
		/// Its three lists must be allocated before add_EPEntry runs; get_EPMapForPID does this
		/// when it creates the entry.
		/// </summary>
		public struct EP_map_for_one_stream_PID
		{
			public UInt32 EP_fine_table_start_address;
			public ArrayList loop_EP_coarse_entries;
			public ArrayList loop_Padding_word;
			public ArrayList loop_EP_fine_entries;
		}

		/// <summary>
		/// ref_to_EP_fine_id is the index in loop_EP_fine_entries of the first fine entry that
		/// follows this coarse entry.
		/// </summary>
		public class EP_coarse_entry
		{
			public UInt32 ref_to_EP_fine_id;
			public UInt16 PTS_EP_coarse;
			public UInt32 SPN_EP_coarse;
		}

		/// <summary>
		/// I_end_position_offset is always between 1 and 7, chosen by add_EPEntry from the record's
		/// size.
		/// </summary>
		public class EP_fine_entry
		{
			public bool is_angle_change_point;
			public byte I_end_position_offset;
			public UInt16 PTS_EP_fine;
			public UInt32 SPN_EP_fine;
		}

		public struct ClipMark
		{
			public UInt32 length;
		}

		/// <summary>
		/// Gives the AUI path for the IMF folder and the playlists that isMultiAngleClip searches.
		/// </summary>
		private CwdxParse cwdx;
		private DBData m_DBData;
		private string m_pClipName;											/* 5桁のクリップ名 */

		/// <summary>
		/// pClipName is used twice: as the IMF sub-folder under the AUI path and to match
		/// CalClip.ClipName for the multi-angle check.
		/// </summary>
		public CParseClipDescriptor(CwdxParse pCwdx, string pClipName, ErrorDelegate pED, WarningDelegate pWD)
			: base(pCwdx, pED, pWD)
		{
			cwdx = pCwdx;
			m_pClipName = pClipName;
			m_XMLFileKind = XmlFileKind.XMLFILE_CLPI;
		}

		/// <summary>
		/// Only meaningful after Parse; the struct is returned by value.
		/// </summary>
		public DBData GetDBData()
		{
			return m_DBData;
		}

		/// <summary>
		/// ClipInfo (but TS_recording_rate and number_of_source_packets), ProgramInfo, ClipMark,
		/// the padding words and the extension data come from the XML; TS_recording_rate,
		/// number_of_source_packets, SequenceInfo and the CPI from the IMF files. Fields left out
		/// of the XML stay 0 or null; lengths and addresses that are 0 are computed by
		/// CGenerateClipInformation.
		/// </summary>
		public override void Parse()
		{
			XmlNode pNode = m_pCurrNode;

			get_String(pNode, "type_indicator", m_pXMLItem.GetString, 4, ref m_DBData.type_indicator);
			get_String(pNode, "version_number", m_pXMLItem.GetString, 4, ref m_DBData.version_number);
			get_Value(pNode, "sequenceInfo_start_address", m_pXMLItem.GetUInt32, ref m_DBData.sequenceInfo_start_address);
			get_Value(pNode, "programInfo_start_address", m_pXMLItem.GetUInt32, ref m_DBData.programInfo_start_address);
			get_Value(pNode, "CPI_start_address", m_pXMLItem.GetUInt32, ref m_DBData.CPI_start_address);
			get_Value(pNode, "clipMark_start_address", m_pXMLItem.GetUInt32, ref m_DBData.clipMark_start_address);
			get_Value(pNode, "extensionData_start_address", m_pXMLItem.GetUInt32, ref m_DBData.extensionData_start_address);
			get_Bytes(pNode, "reserved_for_future_use", 12, ref m_DBData.reserved_for_future_use);

			// parse_ClipInfo refuses a section without clipInfo before any other part is read.
			parse_ClipInfo(search_Node(pNode, "clipInfo"));
			// No sequenceInfo element is read between these two padding runs: read_IMF fills
			// SequenceInfo from sequence.ifo.
			m_DBData.loop_Padding_word_1 = get_PaddingWords(pNode, "Padding_word_1");
			m_DBData.loop_Padding_word_2 = get_PaddingWords(pNode, "Padding_word_2");
			parse_ProgramInfo(search_Node(pNode, "programInfo"));
			// Likewise no CPI element is read here; set_CPI builds the CPI from the .cpi files.
			m_DBData.loop_Padding_word_3 = get_PaddingWords(pNode, "Padding_word_3");
			m_DBData.loop_Padding_word_4 = get_PaddingWords(pNode, "Padding_word_4");
			// ClipMark carries only its length.
			get_Value(search_Node(pNode, "clipMark"), "length", m_pXMLItem.GetUInt32, ref m_DBData.clipMark.length);
			m_DBData.loop_Padding_word_5 = get_PaddingWords(pNode, "Padding_word_5");
			m_DBData.pExtension_data = parse_ExtensionData(pNode);
			m_DBData.loop_Padding_word_6 = get_PaddingWords(pNode, "Padding_word_6");

			// The IMF files are read last, once the XML part is complete, from the folder named
			// after the clip under the AUI path.
			read_IMF(Path.Combine(cwdx.GetAuiPathName(), m_pClipName));
		}

		private void parse_ClipInfo(XmlNode pNode)
		{
			XmlNode pTmpNode;

			if (pNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "Clpi: clipInfo is missing");
			}
			// Each field is read from the child element of the same name.
			get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref m_DBData.clipInfo.length);
			get_Value(pNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.clipInfo.reserved_for_future_use_1);
			get_Value(pNode, "clip_stream_type", m_pXMLItem.GetByte, ref m_DBData.clipInfo.clip_stream_type);
			get_Value(pNode, "application_type", m_pXMLItem.GetByte, ref m_DBData.clipInfo.application_type);
			get_Value(pNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.clipInfo.reserved_for_future_use_2);
			get_Value(pNode, "is_ATC_delta", m_pXMLItem.GetBoolean, ref m_DBData.clipInfo.is_ATC_delta);
			get_Bytes(pNode, "reserved_for_future_use_3", 128, ref m_DBData.clipInfo.reserved_for_future_use_3);

			// The generator writes these arrays as they are: they are never null and have their
			// field's size.
			pTmpNode = search_Node(pNode, "TS_type_info_block");
			get_Value(pTmpNode, "length", m_pXMLItem.GetUInt, ref m_DBData.clipInfo.TS_type_info_block.length);
			get_Value(pTmpNode, "validity_flags", m_pXMLItem.GetByte, ref m_DBData.clipInfo.TS_type_info_block.validity_flags);
			m_DBData.clipInfo.TS_type_info_block.format_identifier = new byte[4];
			m_DBData.clipInfo.TS_type_info_block.network_information = new byte[9];
			m_DBData.clipInfo.TS_type_info_block.stream_format_name = new byte[16];
			get_Bytes(pTmpNode, "format_identifier", 4, ref m_DBData.clipInfo.TS_type_info_block.format_identifier);
			get_Bytes(pTmpNode, "network_information", 9, ref m_DBData.clipInfo.TS_type_info_block.network_information);
			get_Bytes(pTmpNode, "stream_format_name", 16, ref m_DBData.clipInfo.TS_type_info_block.stream_format_name);

			pTmpNode = search_Node(pNode, "atc_delta_info");
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.clipInfo.atc_delta_info.reserved_for_future_use);
			// The list is allocated before the loop, so with no entries it is empty rather than
			// null and the count below becomes 0.
			m_DBData.clipInfo.atc_delta_info.loop_ATC_delta_entries = new ArrayList();
			foreach (XmlNode pEntryNode in get_Nodes(pTmpNode, "ATC_delta_entries", byte.MaxValue))
			{
				ATC_delta_entry entry = new ATC_delta_entry();
				get_Value(pEntryNode, "ATC_delta", m_pXMLItem.GetUInt32, ref entry.ATC_delta);
				get_String(pEntryNode, "following_Clip_Information_file_name", m_pXMLItem.GetDigitString, 5, ref entry.following_Clip_Information_file_name);
				get_String(pEntryNode, "clip_codec_identifier", m_pXMLItem.GetString, 4, ref entry.clip_codec_identifier);
				get_Value(pEntryNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref entry.reserved_for_future_use);
				m_DBData.clipInfo.atc_delta_info.loop_ATC_delta_entries.Add(entry);
			}
			// The count always comes from the list, never from the XML, so the two cannot
			// disagree.
			m_DBData.clipInfo.atc_delta_info.number_of_ATC_delta_entries = (byte)m_DBData.clipInfo.atc_delta_info.loop_ATC_delta_entries.Count;

			pTmpNode = search_Node(pNode, "application_type_textST");
			get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.clipInfo.application_type_textST.reserved_for_future_use);
			m_DBData.clipInfo.application_type_textST.loop_font_file_name = new ArrayList();
			// Each font_file_name element holds its own font_file_name child with the 5-digit
			// name, plus a reserved byte.
			foreach (XmlNode pFontNode in get_Nodes(pTmpNode, "font_file_name", byte.MaxValue))
			{
				Font_file_data font = new Font_file_data();
				get_String(pFontNode, "font_file_name", m_pXMLItem.GetDigitString, 5, ref font.font_file_name);
				get_Value(pFontNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref font.reserved_for_future_use);
				m_DBData.clipInfo.application_type_textST.loop_font_file_name.Add(font);
			}
			m_DBData.clipInfo.application_type_textST.number_of_font_files = (byte)m_DBData.clipInfo.application_type_textST.loop_font_file_name.Count;
		}

		private void parse_ProgramInfo(XmlNode pNode)
		{
			if (pNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "Clpi: programInfo is missing");
			}
			get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref m_DBData.programInfo.length);
			get_Value(pNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref m_DBData.programInfo.reserved_for_word_align);
			m_DBData.programInfo.loop_program_sequences = new ArrayList();
			// Program sequences nest streams; each level's count is taken from its own list once
			// that loop ends.
			foreach (XmlNode pSeqNode in get_Nodes(pNode, "program_sequences", byte.MaxValue))
			{
				Program_sequence sequence = new Program_sequence();
				get_Value(pSeqNode, "SPN_program_sequence_start", m_pXMLItem.GetUInt32, ref sequence.SPN_program_sequence_start);
				get_Value(pSeqNode, "program_map_PID", m_pXMLItem.GetUInt, ref sequence.program_map_PID);
				get_Value(pSeqNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref sequence.reserved_for_future_use);
				sequence.loop_stream_in_ps = new ArrayList();
				foreach (XmlNode pStreamNode in get_Nodes(pSeqNode, "stream_in_ps", byte.MaxValue))
				{
					Stream_in_ps stream = new Stream_in_ps();
					get_Value(pStreamNode, "stream_PID", m_pXMLItem.GetUInt, ref stream.stream_PID);
					// The variant read depends on the stream_coding_type inside streamCodingInfo,
					// so the element must be present or parse_StreamCodingInfo refuses it.
					parse_StreamCodingInfo(search_Node(pStreamNode, "streamCodingInfo"), ref stream.streamCodingInfo);
					sequence.loop_stream_in_ps.Add(stream);
				}
				sequence.number_of_streams_in_ps = (byte)sequence.loop_stream_in_ps.Count;
				m_DBData.programInfo.loop_program_sequences.Add(sequence);
			}
			m_DBData.programInfo.number_of_program_sequences = (byte)m_DBData.programInfo.loop_program_sequences.Count;
		}

		/// <summary>
		/// stream_coding_type selects the variant read (pVideo, pAudio, pPG, pIG or pTextST); a
		/// coding type of none of them is refused, because the generator would have nothing to
		/// write.
		/// </summary>
		private void parse_StreamCodingInfo(XmlNode pNode, ref StreamCodingInfo pInfo)
		{
			XmlNode pVarNode;

			if (pNode == null)
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "Clpi: streamCodingInfo is missing");
			}
			get_Value(pNode, "length", m_pXMLItem.GetByte, ref pInfo.length);
			get_Value(pNode, "stream_coding_type", m_pXMLItem.GetByte, ref pInfo.stream_coding_type);
			// The type checks run in this order and the first match wins, so exactly one of the
			// five variants is set.
			if (isCodingTypeVideo(pInfo.stream_coding_type))
			{
				pVarNode = search_Node(pNode, "pVideo");
				pInfo.pVideo = new StreamCodingInfo_video();
				get_Value(pVarNode, "video_format", m_pXMLItem.GetByte, ref pInfo.pVideo.video_format);
				get_Value(pVarNode, "frame_rate", m_pXMLItem.GetByte, ref pInfo.pVideo.frame_rate);
				get_Value(pVarNode, "aspect_ratio", m_pXMLItem.GetByte, ref pInfo.pVideo.aspect_ratio);
				get_Value(pVarNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref pInfo.pVideo.reserved_for_future_use_1);
				get_Value(pVarNode, "cc_flag", m_pXMLItem.GetBoolean, ref pInfo.pVideo.cc_flag);
				get_Value(pVarNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref pInfo.pVideo.reserved_for_future_use_2);
				pInfo.pVideo.isrc = parse_ISRC(pVarNode);
				get_Value(pVarNode, "reserved_for_future_use_3", m_pXMLItem.GetReservedForFutureUse, ref pInfo.pVideo.reserved_for_future_use_3);
			}
			else if (isCodingTypeAudio(pInfo.stream_coding_type))
			{
				pVarNode = search_Node(pNode, "pAudio");
				pInfo.pAudio = new StreamCodingInfo_audio();
				get_Value(pVarNode, "audio_presentation_type", m_pXMLItem.GetByte, ref pInfo.pAudio.audio_presentation_type);
				get_Value(pVarNode, "sampling_frequency", m_pXMLItem.GetByte, ref pInfo.pAudio.sampling_frequency);
				get_String(pVarNode, "audio_language_code", m_pXMLItem.GetString, 3, ref pInfo.pAudio.audio_language_code);
				pInfo.pAudio.isrc = parse_ISRC(pVarNode);
				get_Value(pVarNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pInfo.pAudio.reserved_for_future_use);
			}
			else if (isCodingTypePG(pInfo.stream_coding_type))
			{
				// PG and IG share one layout, so both go through parse_Graphics and differ only in
				// the element and field they fill.
				pInfo.pPG = parse_Graphics(search_Node(pNode, "pPG"));
			}
			else if (isCodingTypeIG(pInfo.stream_coding_type))
			{
				pInfo.pIG = parse_Graphics(search_Node(pNode, "pIG"));
			}
			else if (isCodingTypeTextST(pInfo.stream_coding_type))
			{
				pVarNode = search_Node(pNode, "pTextST");
				pInfo.pTextST = new StreamCodingInfo_textST();
				get_Value(pVarNode, "character_code", m_pXMLItem.GetByte, ref pInfo.pTextST.character_code);
				get_String(pVarNode, "textST_language_code", m_pXMLItem.GetString, 3, ref pInfo.pTextST.textST_language_code);
				pInfo.pTextST.isrc = parse_ISRC(pVarNode);
				get_Value(pVarNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pInfo.pTextST.reserved_for_future_use);
			}
			else
			{
				this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR,
					String.Format("Clpi: stream_coding_type {0} is no video, audio, PG, IG or text subtitle type", pInfo.stream_coding_type));
			}
		}

		/// <summary>
		/// The layout is language code (3 characters), a reserved byte, the ISRC and a reserved
		/// word.
		/// </summary>
		private StreamCodingInfo_graphics parse_Graphics(XmlNode pNode)
		{
			StreamCodingInfo_graphics graphics = new StreamCodingInfo_graphics();
			get_String(pNode, "language_code", m_pXMLItem.GetString, 3, ref graphics.language_code);
			get_Value(pNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref graphics.reserved_for_future_use_1);
			graphics.isrc = parse_ISRC(pNode);
			get_Value(pNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref graphics.reserved_for_future_use_2);
			return graphics;
		}

		/// <summary>
		/// Reads the isrc child of the given variant node as four fixed-length strings of 2, 3, 2
		/// and 5 characters.
		/// </summary>
		private ISRC parse_ISRC(XmlNode pNode)
		{
			ISRC isrc = new ISRC();
			XmlNode pIsrcNode = search_Node(pNode, "isrc");
			get_String(pIsrcNode, "country_code", m_pXMLItem.GetString, 2, ref isrc.country_code);
			get_String(pIsrcNode, "copyright_holder", m_pXMLItem.GetString, 3, ref isrc.copyright_holder);
			get_String(pIsrcNode, "recording_year", m_pXMLItem.GetString, 2, ref isrc.recording_year);
			get_String(pIsrcNode, "recording_number", m_pXMLItem.GetString, 5, ref isrc.recording_number);
			return isrc;
		}

		/* =========================================================================[+]
		 * 機能		:	IMFファイルからClipInfoの一部, SequenceInfo, CPIを取得する
		 */
		/* =========================================================================[-]*/
		/// <summary>
		/// m2ts.ifo gives the recording rate, the packet count and the number of STC sequences.
		/// STC sequence n (from 0) is SSQ&lt;n&gt;: its sequence.ifo gives one STC_sequence of the
		/// clip's one ATC sequence, and its CPI/cpi.list the .cpi files whose records become the
		/// EP map entries of each listed video PID.
		/// </summary>
		private void read_IMF(string pImfFolder)
		{
			IMFData_MSTSInfo mstsInfo = new IMFData_MSTSInfo();
			ATC_sequence atcSequence = new ATC_sequence();
			EP_map epMap = new EP_map();
			// Decided once for the clip, before any record is read; add_EPEntry uses it to drop
			// angle-change flags on single-angle clips.
			bool bMultiAngle = isMultiAngleClip();

			new CIMF_m2ts(pImfFolder).ReadData(ref mstsInfo);
			m_DBData.clipInfo.TS_recording_rate = mstsInfo.uiTSRecRate;
			m_DBData.clipInfo.number_of_source_packets = mstsInfo.uiNumSourcePackets;

			epMap.loop_stream_PID_entries = new ArrayList();
			epMap.loop_Padding_word = new ArrayList();
			epMap.loop_EP_map_for_one_stream_PID = new ArrayList();
			// i is cast to byte below; this is safe because the loop bound is this same count.
			atcSequence.number_of_STC_sequences = mstsInfo.byNumSSQ;
			atcSequence.loop_STC_sequence = new ArrayList();
			for (int i = 0; i < mstsInfo.byNumSSQ; i++)
			{
				IMFData_SeqInfo seqInfo = new IMFData_SeqInfo();
				STC_sequence stcSequence = new STC_sequence();

				// Each STC sequence index selects its own sequence.ifo, which gives the PCR PID,
				// the start packet and the video PTM range.
				new CIMF_sequence(pImfFolder, (byte)i).ReadData(ref seqInfo);
				stcSequence.PCR_PID = seqInfo.uiPCR_PID;
				stcSequence.SPN_STC_start = seqInfo.uiSPN_STC_start;
				// Presentation times are in 45 kHz, the PTM in 90 kHz.
				stcSequence.presentation_start_time = (uint)(seqInfo.uiVideoStartPtm >> 1);
				stcSequence.presentation_end_time = (uint)(seqInfo.uiVideoEndPtm >> 1);
				atcSequence.loop_STC_sequence.Add(stcSequence);

				// The same epMap is passed for every STC sequence, so a PID's EP entries are
				// appended in sequence order across the whole clip.
				read_CPIList(pImfFolder, (byte)i, epMap, bMultiAngle);
			}
			m_DBData.sequenceInfo.loop_ATC_sequence = new ArrayList();
			m_DBData.sequenceInfo.loop_ATC_sequence.Add(atcSequence);
			m_DBData.sequenceInfo.number_of_ATC_sequences = 1;

			// Counts and addresses can only be set now, when every sequence's records are in.
			set_CPI(epMap);
		}

		/// <summary>
		/// Angle-change points are kept only for a clip that SetMoviePlayLists marked multi-angle.
		/// </summary>
		private bool isMultiAngleClip()
		{
			// With no playlists the answer is false; any playlist that holds this clip marked
			// multi-angle makes it true.
			CalPlayList[] pPlayLists = cwdx.GetEpMapPlayLists();

			if (pPlayLists != null)
			{
				foreach (CalPlayList pPlayList in pPlayLists)
				{
					foreach (CalClip pClip in pPlayList.ClipInPL)
					{
						if (pClip.IsMultiangle && pClip.ClipName == m_pClipName)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private void read_CPIList(string pImfFolder, byte bySTC_id, EP_map pEpMap, bool bMultiAngle)
		{
			CIMF_cpilist pCpiList = new CIMF_cpilist(pImfFolder, bySTC_id);
			IMFData_CPIList pItem;

			while (true)
			{
				// At the end of the list ReadLine leaves pItem as it was passed.
				pItem = null;
				pCpiList.ReadLine(ref pItem);
				if (pItem == null)
				{
					break;
				}
				// Only video streams get EP map entries; the .cpi files of other coding types in
				// the list are skipped.
				if (isCodingTypeVideo(pItem.byStream_coding_type))
				{
					// The PID's entry is looked up or created before its file is read, so a PID
					// that appears in several sequences keeps a single map.
					read_CPI(pImfFolder, bySTC_id, pItem.pCPIFileName, get_EPMapForPID(pEpMap, pItem.uiPID), bMultiAngle);
				}
			}
		}

		/// <summary>
		/// The EP map of one PID collects the records of its .cpi files of every STC sequence.
		/// </summary>
		private EP_map_for_one_stream_PID_entry get_EPMapForPID(EP_map pEpMap, ushort uiPID)
		{
			Stream_PID_entry pidEntry;
			EP_map_for_one_stream_PID_entry mapEntry;

			// Linear search; the index found in the PID list is also the index of the PID's map,
			// because the two lists are kept parallel.
			for (int i = 0; i < pEpMap.loop_stream_PID_entries.Count; i++)
			{
				if (((Stream_PID_entry)pEpMap.loop_stream_PID_entries[i]).stream_PID == uiPID)
				{
					return (EP_map_for_one_stream_PID_entry)pEpMap.loop_EP_map_for_one_stream_PID[i];
				}
			}
			pidEntry = new Stream_PID_entry();
			pidEntry.stream_PID = uiPID;
			// Every entry is marked video, because read_CPIList calls this only for video coding
			// types.
			pidEntry.EP_stream_type = EP_STREAM_TYPE_VIDEO;
			mapEntry = new EP_map_for_one_stream_PID_entry();
			// The struct is a field of the class instance, so these assignments change the entry
			// itself; the lists start empty for add_EPEntry and set_CPI.
			mapEntry.ep_map_for_one_stream_PID.loop_EP_coarse_entries = new ArrayList();
			mapEntry.ep_map_for_one_stream_PID.loop_Padding_word = new ArrayList();
			mapEntry.ep_map_for_one_stream_PID.loop_EP_fine_entries = new ArrayList();
			mapEntry.loop_Padding_word = new ArrayList();
			pEpMap.loop_stream_PID_entries.Add(pidEntry);
			pEpMap.loop_EP_map_for_one_stream_PID.Add(mapEntry);
			return mapEntry;
		}

		private void read_CPI(string pImfFolder, byte bySTC_id, string pFileName, EP_map_for_one_stream_PID_entry pMapEntry, bool bMultiAngle)
		{
			CIMF_cpi pCpi = new CIMF_cpi(pImfFolder, bySTC_id);
			IMFData_CPI record = new IMFData_CPI();

			// Close is in the finally block, so the file is closed even when reading or adding an
			// entry throws.
			pCpi.Open(bySTC_id, pFileName);
			try
			{
				while (pCpi.ReadVideoRecord(ref record))
				{
					// End records close a file and carry no entry point, so they add nothing.
					if (record.byType != CPI_RECORD_END)
					{
						// Passed by ref so that the struct inside the map entry, not a copy, is
						// the one worked on.
						add_EPEntry(ref pMapEntry.ep_map_for_one_stream_PID, ref record, bMultiAngle);
					}
				}
			}
			finally
			{
				pCpi.Close();
			}
		}

		/// <summary>
		/// One fine entry per record: PTS bits 19..9 and SPN bits 16..0. A coarse entry (PTS bits
		/// 32..19, the whole SPN) starts where those upper PTS bits or SPN bits 31..17 change.
		/// </summary>
		private void add_EPEntry(ref EP_map_for_one_stream_PID pMap, ref IMFData_CPI pRecord, bool bMultiAngle)
		{
			EP_fine_entry fine = new EP_fine_entry();
			EP_coarse_entry coarse = null;
			// Fourteen bits of the PTS, bits 32..19; for example, a PTS of 1048576 gives 2 here
			// and 0 as its fine PTS.
			ushort usPTSCoarse = (ushort)((pRecord.uiPTS >> 19) & 0x3FFF);

			if (pMap.loop_EP_coarse_entries.Count > 0)
			{
				coarse = (EP_coarse_entry)pMap.loop_EP_coarse_entries[pMap.loop_EP_coarse_entries.Count - 1];
			}
			// For example, if the last coarse entry has SPN 100000 (100000 >> 17 = 0) and the
			// record has SPN 140000 (140000 >> 17 = 1), a new coarse entry starts even when the
			// PTS bits match.
			if (coarse == null || coarse.PTS_EP_coarse != usPTSCoarse || (coarse.SPN_EP_coarse >> 17) != (pRecord.uiStartSPN >> 17))
			{
				coarse = new EP_coarse_entry();
				// This is the fine list's count before the fine entry for this record is added, so
				// it points at that entry.
				coarse.ref_to_EP_fine_id = (uint)pMap.loop_EP_fine_entries.Count;
				coarse.PTS_EP_coarse = usPTSCoarse;
				coarse.SPN_EP_coarse = pRecord.uiStartSPN;
				pMap.loop_EP_coarse_entries.Add(coarse);
			}
			// The flag from the .cpi record survives only on a multi-angle clip.
			fine.is_angle_change_point = bMultiAngle && pRecord.bIsAngleChangePoint;
			// The offset starts at 1 and rises while the size reaches the next limit, stopping at
			// 7. For a size of 300000: it reaches 131072 (now 2) and 262144 (now 3) but not
			// 393216, so the result is 3. A size of 1310720 or more gives 7.
			fine.I_end_position_offset = 1;
			while (fine.I_end_position_offset < 7 && pRecord.uiSize >= I_END_POSITION_LIMITS[fine.I_end_position_offset - 1])
			{
				fine.I_end_position_offset++;
			}
			// Eleven PTS bits and the lower 17 SPN bits; the upper bits are held by the coarse
			// entry.
			fine.PTS_EP_fine = (ushort)((pRecord.uiPTS >> 9) & 0x7FF);
			fine.SPN_EP_fine = pRecord.uiStartSPN & 0x1FFFF;
			pMap.loop_EP_fine_entries.Add(fine);
		}

		/// <summary>
		/// Sets the counts and start addresses that the generator writes as they are. A clip
		/// without a listed video PID has no EP map (CPI length 0). The builder puts no padding
		/// words into the EP map.
		/// </summary>
		private void set_CPI(EP_map pEpMap)
		{
			// EP_map_for_one_stream_PID_start_address counts from the start of EP_map: its
			// 2-byte head and 12 bytes per stream PID entry come first.
			uint uiAddress = (uint)(2 + 12 * pEpMap.loop_stream_PID_entries.Count);

			// The CPI stays with a null cpi_data, so no EP map is written; the address computed
			// above goes unused.
			if (pEpMap.loop_stream_PID_entries.Count == 0)
			{
				return;
			}
			// Entries are laid out one after another in PID order, so each start address is the
			// previous one plus the previous entry's size.
			for (int i = 0; i < pEpMap.loop_stream_PID_entries.Count; i++)
			{
				Stream_PID_entry pidEntry = (Stream_PID_entry)pEpMap.loop_stream_PID_entries[i];
				EP_map_for_one_stream_PID_entry mapEntry = (EP_map_for_one_stream_PID_entry)pEpMap.loop_EP_map_for_one_stream_PID[i];

				pidEntry.number_of_EP_coarse_entries = (ushort)mapEntry.ep_map_for_one_stream_PID.loop_EP_coarse_entries.Count;
				pidEntry.number_of_EP_fine_entries = (uint)mapEntry.ep_map_for_one_stream_PID.loop_EP_fine_entries.Count;
				// Worked case: with two PIDs the first map starts at 2 + 24 = 26. If it has 3
				// coarse and 10 fine entries, its fine table starts at 4 + 24 = 28, and the second
				// map starts at 26 + 28 + 40 = 94.
				pidEntry.EP_map_for_one_stream_PID_start_address = uiAddress;
				// The fine table follows the 4-byte address and 8 bytes per coarse entry.
				mapEntry.ep_map_for_one_stream_PID.EP_fine_table_start_address = 4 + 8u * pidEntry.number_of_EP_coarse_entries;
				// Each fine entry takes 4 bytes after the fine table start.
				uiAddress += mapEntry.ep_map_for_one_stream_PID.EP_fine_table_start_address + 4 * pidEntry.number_of_EP_fine_entries;
			}
			// The count is cast to byte, like the other counts taken from list lengths.
			pEpMap.number_of_stream_PID_entries = (byte)pEpMap.loop_stream_PID_entries.Count;
			m_DBData.cpi.cpi_data = new CPI_data();
			m_DBData.cpi.cpi_data.CPI_type = CPI_TYPE_EP_MAP;
			m_DBData.cpi.cpi_data.ep_map = pEpMap;
		}
	}
}
