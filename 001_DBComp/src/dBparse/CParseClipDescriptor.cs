using System;
using System.Collections;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// Clpi: the data CGenerateClipInformation writes for one clip. Reading it from a Clpi
	/// section and from the multiplexer's IMF files is not written yet; CwdxParse refuses Clpi
	/// sections until then.
	/// </summary>
	internal class CParseClipDescriptor : CParseBase
	{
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

		public struct SequenceInfo
		{
			public UInt32 length;
			public byte reserved_for_word_align;
			public byte number_of_ATC_sequences;
			public ArrayList loop_ATC_sequence;
		}

		public class ATC_sequence
		{
			public UInt32 SPN_ATC_start;
			public byte number_of_STC_sequences;
			public byte offset_STC_id;
			public ArrayList loop_STC_sequence;
		}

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

		public struct CPI
		{
			public UInt32 length;
			public CPI_data cpi_data;								/* null: no EP map */
		}

		public class CPI_data
		{
			public UInt16 reserved_for_word_align;
			public byte CPI_type;
			public EP_map ep_map;
		}

		public class EP_map
		{
			public byte reserved_for_word_align;
			public byte number_of_stream_PID_entries;
			public ArrayList loop_stream_PID_entries;				/* Stream_PID_entry */
			public ArrayList loop_Padding_word;
			public ArrayList loop_EP_map_for_one_stream_PID;		/* EP_map_for_one_stream_PID_entry */
		}

		public class Stream_PID_entry
		{
			public UInt16 stream_PID;
			public UInt16 reserved_for_word_align;
			public byte EP_stream_type;
			public UInt16 number_of_EP_coarse_entries;
			public UInt32 number_of_EP_fine_entries;
			public UInt32 EP_map_for_one_stream_PID_start_address;
		}

		public class EP_map_for_one_stream_PID_entry
		{
			public EP_map_for_one_stream_PID ep_map_for_one_stream_PID;
			public ArrayList loop_Padding_word;
		}

		public struct EP_map_for_one_stream_PID
		{
			public UInt32 EP_fine_table_start_address;
			public ArrayList loop_EP_coarse_entries;
			public ArrayList loop_Padding_word;
			public ArrayList loop_EP_fine_entries;
		}

		public class EP_coarse_entry
		{
			public UInt32 ref_to_EP_fine_id;
			public UInt16 PTS_EP_coarse;
			public UInt32 SPN_EP_coarse;
		}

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

		public CParseClipDescriptor(CParseBase pBase, ErrorDelegate pED, WarningDelegate pWD)
			: base(pBase, pED, pWD)
		{
			m_XMLFileKind = XmlFileKind.XMLFILE_CLPI;
		}
	}
}
