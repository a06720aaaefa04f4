using System;
using System.Collections;
using Microsoft.VisualC;
using MuxCommon;

namespace DBComp.dBparse
{


    /// <summary>
    /// MoviePlayList
    /// </summary>
    internal class CParseMoviePlayList : CParseBase
    {
        /// <summary>
        /// The parser that created this one; it hands out the play list tables held by CDBComp.
        /// </summary>
        private CwdxParse cwdx;

        public CParseMoviePlayList(CwdxParse pCwdx, ErrorDelegate pED, WarningDelegate pWD)
            : base(pCwdx, pED, pWD)
        {
            cwdx = pCwdx;
        }

        public DBData GetDBData()
        {
            return m_DBData;
        }

        /// <summary>
        /// UO_mask_table
        /// </summary>
        [MiscellaneousBits(1)]
        public struct UO_mask_table
        {
            /// <summary>
            /// reserved_for_menu_call_mask
            /// </summary>
            public bool reserved_for_menu_call_mask;
            /// <summary>
            /// reserved_for_title_search_mask
            /// </summary>
            public bool reserved_for_title_search_mask;
            /// <summary>
            /// chapter_search_mask
            /// </summary>
            public bool chapter_search_mask;
            /// <summary>
            /// time_search_mask
            /// </summary>
            public bool time_search_mask;
            /// <summary>
            /// skip_to_next_point_mask
            /// </summary>
            public bool skip_to_next_point_mask;
            /// <summary>
            /// skip_back_to_previous_point_mask
            /// </summary>
            public bool skip_back_to_previous_point_mask;
            /// <summary>
            /// reserved_for_play_FirstPlay_mask
            /// </summary>
            public bool reserved_for_play_FirstPlay_mask;
            /// <summary>
            /// stop_mask
            /// </summary>
            public bool stop_mask;
            /// <summary>
            /// pause_on_mask
            /// </summary>
            public bool pause_on_mask;
            /// <summary>
            /// reserved_for_pause_off_mask
            /// </summary>
            public bool reserved_for_pause_off_mask;
            /// <summary>
            /// still_off_mask
            /// </summary>
            public bool still_off_mask;
            /// <summary>
            /// forward_play_mask
            /// </summary>
            public bool forward_play_mask;
            /// <summary>
            /// backward_play_mask
            /// </summary>
            public bool backward_play_mask;
            /// <summary>
            /// resume_mask
            /// </summary>
            public bool resume_mask;
            /// <summary>
            /// move_up_selected_button_mask
            /// </summary>
            public bool move_up_selected_button_mask;
            /// <summary>
            /// move_down_selected_button_mask
            /// </summary>
            public bool move_down_selected_button_mask;
            /// <summary>
            /// move_left_selected_button_mask
            /// </summary>
            public bool move_left_selected_button_mask;
            /// <summary>
            /// move_right_selected_button_mask
            /// </summary>
            public bool move_right_selected_button_mask;
            /// <summary>
            /// select_button_mask
            /// </summary>
            public bool select_button_mask;
            /// <summary>
            /// activate_button_mask
            /// </summary>
            public bool activate_button_mask;
            /// <summary>
            /// select_button_and_activate_mask
            /// </summary>
            public bool select_button_and_activate_mask;
            /// <summary>
            /// primary_audio_stream_number_change_mask
            /// </summary>
            public bool primary_audio_stream_number_change_mask;
            /// <summary>
            /// reserved_for_PG_textST_change_mask
            /// </summary>
            public bool reserved_for_PG_textST_change_mask;
            /// <summary>
            /// angle_number_change_mask
            /// </summary>
            public bool angle_number_change_mask;
            /// <summary>
            /// popup_on_mask
            /// </summary>
            public bool popup_on_mask;
            /// <summary>
            /// popup_off_mask
            /// </summary>
            public bool popup_off_mask;
            /// <summary>
            /// PG_textST_enable_disable_mask
            /// </summary>
            public bool PG_textST_enable_disable_mask;
            /// <summary>
            /// PG_textST_stream_number_change_mask
            /// </summary>
            public bool PG_textST_stream_number_change_mask;
            /// <summary>
            /// secondary_video_enable_disable_mask
            /// </summary>
            public bool secondary_video_enable_disable_mask;
            /// <summary>
            /// secondary_video_stream_number_change_mask
            /// </summary>
            public bool secondary_video_stream_number_change_mask;
            /// <summary>
            /// secondary_audio_enable_disable_mask
            /// </summary>
            public bool secondary_audio_enable_disable_mask;
            /// <summary>
            /// secondary_audio_stream_number_change_mask
            /// </summary>
            public bool secondary_audio_stream_number_change_mask;
            /// <summary>
            /// reserved_for_PiP_PG_textST_enable_disable_mask
            /// </summary>
            public bool reserved_for_PiP_PG_textST_enable_disable_mask;
            /// <summary>
            /// PiP_PG_textST_stream_number_change_mask
            /// </summary>
            public bool PiP_PG_textST_stream_number_change_mask;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public UInt64 reserved_for_future_use;
        }



        /// <summary>
        /// AppInfoPlayList
        /// </summary>
        [MiscellaneousBits(1)]
        public class AppInfoPlayList
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt32 length;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use_1;
            /// <summary>
            /// playList_playback_type
            /// </summary>
            public byte playList_playback_type;
            /// <summary>
            /// sel_playback_count
            /// </summary>
            public UInt16 sel_playback_count;
            /// <summary>
            /// sel_reserved_for_future_use
            /// </summary>
            public UInt16 sel_reserved_for_future_use;
            /// <summary>
            /// UO_mask_table
            /// </summary>
            public UO_mask_table uo_mask_table;
            /// <summary>
            /// playList_random_access_flag
            /// </summary>
            public bool playList_random_access_flag;
            /// <summary>
            /// audio_mix_app_flag
            /// </summary>
            public bool audio_mix_app_flag;
            /// <summary>
            /// lossless_may_bypass_mixer_flag
            /// </summary>
            public bool lossless_may_bypass_mixer_flag;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public UInt16 reserved_for_future_use_2;
        }

        /// <summary>
        /// Stream_entry
        /// </summary>
        [MiscellaneousBits(1)]
        public struct Stream_entry
        {
            /// <summary>
            /// length
            /// </summary>
            public byte length;
            /// <summary>
            /// type
            /// </summary>
            public byte type;
            /// <summary>
            /// sel_1_ref_to_stream_PID_of_mainClip
            /// </summary>
            public UInt16 sel_1_ref_to_stream_PID_of_mainClip;
            /// <summary>
            /// sel_1_reserved_for_future_use
            /// </summary>
            public UInt64 sel_1_reserved_for_future_use;
            /// <summary>
            /// sel_2_ref_to_SubPath_id
            /// </summary>
            public byte sel_2_ref_to_SubPath_id;
            /// <summary>
            /// sel_2_ref_to_SubClip_entry_id
            /// </summary>
            public byte sel_2_ref_to_SubClip_entry_id;
            /// <summary>
            /// sel_2_ref_to_stream_PID_of_subClip
            /// </summary>
            public UInt16 sel_2_ref_to_stream_PID_of_subClip;
            /// <summary>
            /// sel_2_reserved_for_future_use
            /// </summary>
            public UInt32 sel_2_reserved_for_future_use;
            /// <summary>
            /// sel_3_ref_to_SubPath_id
            /// </summary>
            public byte sel_3_ref_to_SubPath_id;
            /// <summary>
            /// sel_3_ref_to_stream_PID_of_mainClip
            /// </summary>
            public UInt16 sel_3_ref_to_stream_PID_of_mainClip;
            /// <summary>
            /// sel_3_reserved_for_future_use
            /// </summary>
            public UInt64 sel_3_reserved_for_future_use;
        }

        /// <summary>
        /// Stream_attribute_video
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream_attribute_video
        {
            /// <summary>
            /// video_format
            /// </summary>
            public byte video_format;
            /// <summary>
            /// frame_rate
            /// </summary>
            public byte frame_rate;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public UInt32 reserved_for_future_use;
        }

        /// <summary>
        /// Stream_attribute_audio
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream_attribute_audio
        {
            /// <summary>
            /// audio_presentation_type
            /// </summary>
            public byte audio_presentation_type;
            /// <summary>
            /// sampling_frequency
            /// </summary>
            public byte sampling_frequency;
            /// <summary>
            /// audio_language_code
            /// </summary>
            public string audio_language_code;
        }

        /// <summary>
        /// Stream_attribute_PG
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream_attribute_PG
        {
            /// <summary>
            /// PG_language_code
            /// </summary>
            public string PG_language_code;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use;
        }

        /// <summary>
        /// Stream_attribute_textST
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream_attribute_textST
        {
            /// <summary>
            /// character_code
            /// </summary>
            public byte character_code;
            /// <summary>
            /// textST_language_code
            /// </summary>
            public string textST_language_code;
        }

        /// <summary>
        /// Stream_attribute_IG
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream_attribute_IG
        {
            /// <summary>
            /// IG_language_code
            /// </summary>
            public string IG_language_code;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use;
        }

        /// <summary>
        /// Stream_attributes
        /// </summary>
        [MiscellaneousBits(1)]
        public struct Stream_attributes
        {
            /// <summary>
            /// length
            /// </summary>
            public byte length;
            /// <summary>
            /// stream_coding_type
            /// </summary>
            public byte stream_coding_type;
            /// <summary>
            /// Stream_attribute_video
            /// </summary>
            public Stream_attribute_video pVideo;
            /// <summary>
            /// Stream_attribute_audio
            /// </summary>
            public Stream_attribute_audio pAudio;
            /// <summary>
            /// Stream_attribute_PG
            /// </summary>
            public Stream_attribute_PG pPG;
            /// <summary>
            /// Stream_attribute_textST
            /// </summary>
            public Stream_attribute_textST pTextST;
            /// <summary>
            /// Stream_attribute_IG
            /// </summary>
            public Stream_attribute_IG pIG;
        }

        /// <summary>
        /// Stream
        /// </summary>
        [MiscellaneousBits(1)]
        public class Stream
        {
            /// <summary>
            /// Stream_entry
            /// </summary>
            public Stream_entry stream_entry;
            /// <summary>
            /// Stream_attributes
            /// </summary>
            public Stream_attributes stream_attributes;
        }

        /// <summary>
        /// Secondary_Audio_Stream
        /// </summary>
        [MiscellaneousBits(1)]
        public class Secondary_Audio_Stream : Stream
        {
            /// <summary>
            /// comb_info_Secondary_audio_Primary_audio
            /// </summary>
            public comb_info_Secondary_audio_Primary_audio comb_primary_audio;
        }

        /// <summary>
        /// comb_info_Secondary_audio_Primary_audio
        /// </summary>
        [MiscellaneousBits(1)]
        public struct comb_info_Secondary_audio_Primary_audio
        {
            /// <summary>
            /// number_of_primary_audio_ref_entries
            /// </summary>
            public byte number_of_primary_audio_ref_entries;
            /// <summary>
            /// reserved_for_word_align
            /// </summary>
            public byte reserved_for_word_align;

            /// <summary>
            /// primary_audio_id_ref
            /// </summary>
            public byte[] primary_audio_id_ref;

        }

        /// <summary>
        /// Secondary_Video_Stream
        /// </summary>
        [MiscellaneousBits(1)]
        public class Secondary_Video_Stream : Stream
        {
            /// <summary>
            /// reserved_for_word_align
            /// </summary>
            public byte reserved_for_word_align;
            /// <summary>
            /// comb_info_Secondary_video_Secondary_audio
            /// </summary>
            public comb_info_Secondary_video_Secondary_audio comb_secondary_audio;
            /// <summary>
            /// comb_info_Secondary_video_PiP_PG_textST
            /// </summary>
            public comb_info_Secondary_video_PiP_PG_textST comb_PiP_PG_textST;
        }

        /// <summary>
        /// comb_info_Secondary_video_Secondary_audio
        /// </summary>
        [MiscellaneousBits(1)]
        public struct comb_info_Secondary_video_Secondary_audio
        {
            /// <summary>
            /// number_of_secondary_audio_ref_entries
            /// </summary>
            public byte number_of_secondary_audio_ref_entries;
            /// <summary>
            /// reserved_for_word_align
            /// </summary>
            public byte reserved_for_word_align;
            /// <summary>
            /// secondary_audio_id_ref
            /// </summary>
            public byte[] secondary_audio_id_ref;
        }

        /// <summary>
        /// comb_info_Secondary_video_PiP_PG_textST
        /// </summary>
        [MiscellaneousBits(1)]
        public struct comb_info_Secondary_video_PiP_PG_textST
        {
            /// <summary>
            /// number_of_PiP_PG_textST_ref_entries
            /// </summary>
            public byte number_of_PiP_PG_textST_ref_entries;
            /// <summary>
            /// reserved_for_word_align
            /// </summary>
            public byte reserved_for_word_align;
            /// <summary>
            /// PiP_PG_textST_id_ref
            /// </summary>
            public byte[] PiP_PG_textST_id_ref;

        }

        /// <summary>
        /// STN_table
        /// </summary>
        [MiscellaneousBits(1)]
        public struct STN_table
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt16 length;
            /// <summary>
            /// reserved_for_future_use_1
            /// </summary>
            public UInt16 reserved_for_future_use_1;
            /// <summary>
            /// number_of_primary_video_stream_entries
            /// </summary>
            public byte number_of_primary_video_stream_entries;
            /// <summary>
            /// number_of_primary_audio_stream_entries
            /// </summary>
            public byte number_of_primary_audio_stream_entries;
            /// <summary>
            /// number_of_PG_textST_stream_entries
            /// </summary>
            public byte number_of_PG_textST_stream_entries;
            /// <summary>
            /// number_of_IG_stream_entries
            /// </summary>
            public byte number_of_IG_stream_entries;
            /// <summary>
            /// number_of_secondary_audio_stream_entries
            /// </summary>
            public byte number_of_secondary_audio_stream_entries;
            /// <summary>
            /// number_of_secondary_video_stream_entries
            /// </summary>
            public byte number_of_secondary_video_stream_entries;
            /// <summary>
            /// number_of_PiP_PG_textST_stream_entries_plus
            /// </summary>
            public byte number_of_PiP_PG_textST_stream_entries_plus;
            /// <summary>
            /// reserved_for_future_use_2
            /// </summary>
            public UInt64 reserved_for_future_use_2;

            /// <summary>
            /// loop_primary_video_stream
            /// </summary>
            public Stream[] loop_primary_video_stream;


            /// <summary>
            /// loop_primary_audio_stream
            /// </summary>
            public Stream[] loop_primary_audio_stream;


            /// <summary>
            /// loop_PG_textST_stream
            /// </summary>
            public Stream[] loop_PG_textST_stream;


            /// <summary>
            /// loop_IG_stream
            /// </summary>
            public Stream[] loop_IG_stream;


            /// <summary>
            /// loop_secondary_audio_stream
            /// </summary>
            public Secondary_Audio_Stream[] loop_secondary_audio_stream;

            /// <summary>
            /// loop_secondary_video_stream
            /// </summary>
            public Secondary_Video_Stream[] loop_secondary_video_stream;

        }

        /// <summary>
        /// PlayItem
        /// </summary>
        [MiscellaneousBits(1)]
        public class PlayItem
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt16 length;
            /// <summary>
            /// clip_Information_file_name
            /// </summary>
            public string clip_Information_file_name;
            /// <summary>
            /// clip_codec_identifier
            /// </summary>
            public string clip_codec_identifier;
            /// <summary>
            /// reserved_for_future_use_1
            /// </summary>
            public UInt16 reserved_for_future_use_1;
            /// <summary>
            /// is_multi_angle
            /// </summary>
            public bool is_multi_angle;
            /// <summary>
            /// connection_condition
            /// </summary>
            public byte connection_condition;
            /// <summary>
            /// ref_to_STC_id
            /// </summary>
            public byte ref_to_STC_id;
            /// <summary>
            /// in_time
            /// </summary>
            public UInt32 in_time;
            /// <summary>
            /// out_time
            /// </summary>
            public UInt32 out_time;
            /// <summary>
            /// UO_mask_table
            /// </summary>
            public UO_mask_table uo_mask_table;
            /// <summary>
            /// playItem_random_access_flag
            /// </summary>
            public bool playItem_random_access_flag;
            /// <summary>
            /// reserved_for_future_use_2
            /// </summary>
            public byte reserved_for_future_use_2;

            /// <summary>
            /// still_mode
            /// </summary>
            public byte still_mode;
            /// <summary>
            /// sel_still_time
            /// </summary>
            public UInt16 sel_still_time;
            /// <summary>
            /// sel_reserved_for_future_use
            /// </summary>
            public UInt16 sel_reserved_for_future_use;

            /// <summary>
            /// PlayItem_Multi_clip_entries
            /// </summary>
            public PlayItem_Multi_clip_entries multi_clip_entries;


            /// <summary>
            /// STN_table
            /// </summary>
            public STN_table stn_table;
        }

        /// <summary>
        /// PlayItem_Multi_clip_entries
        /// </summary>
        [MiscellaneousBits(1)]
        public class PlayItem_Multi_clip_entries
        {
            /// <summary>
            /// number_of_angles
            /// </summary>
            public byte number_of_angles;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use;
            /// <summary>
            /// is_different_audios
            /// </summary>
            public bool is_different_audios;
            /// <summary>
            /// is_seamless_angle_change
            /// </summary>
            public bool is_seamless_angle_change;

            
            /// <summary>
            /// loop_angle
            /// </summary>
            public Clip_entry[] loop_Angle;
        }

        /// <summary>
        /// Clip_entry
        /// </summary>
        [MiscellaneousBits(1)]
        public class Clip_entry
        {
            /// <summary>
            /// clip_Information_file_name
            /// </summary>
            public string clip_Information_file_name;
            /// <summary>
            /// clip_codec_identifier
            /// </summary>
            public string clip_codec_identifier;
            /// <summary>
            /// ref_to_STC_id
            /// </summary>
            public byte ref_to_STC_id;
        }

        /// <summary>
        /// SubPlayItem_Multi_clip_entries
        /// </summary>
        [MiscellaneousBits(1)]
        public class SubPlayItem_Multi_clip_entries
        {
            /// <summary>
            /// number_of_Clip_entries
            /// </summary>
            public byte number_of_Clip_entries;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use;
            
            /// <summary>
            /// loop_subClip_entry
            /// </summary>
            public Clip_entry[] loop_subClip_entry;
            
        }


        /// <summary>
        /// SubPlayItem
        /// </summary>
        [MiscellaneousBits(1)]
        public class SubPlayItem
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt16 length;
            /// <summary>
            /// clip_Information_file_name
            /// </summary>
            public string clip_Information_file_name;
            /// <summary>
            /// clip_codec_identifier
            /// </summary>
            public string clip_codec_identifier;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public UInt32 reserved_for_future_use;
            /// <summary>
            /// sp_connection_condition
            /// </summary>
            public byte sp_connection_condition;
            /// <summary>
            /// is_multi_Clip_entries
            /// </summary>
            public bool is_multi_Clip_entries;
            /// <summary>
            /// ref_to_STC_id
            /// </summary>
            public byte ref_to_STC_id;
            /// <summary>
            /// subPlayItem_IN_time
            /// </summary>
            public UInt32 subPlayItem_IN_time;
            /// <summary>
            /// subPlayItem_OUT_time
            /// </summary>
            public UInt32 subPlayItem_OUT_time;
            /// <summary>
            /// sync_PlayItem_id
            /// </summary>
            public UInt16 sync_PlayItem_id;
            /// <summary>
            /// sync_start_PTS_of_PlayItem
            /// </summary>
            public UInt32 sync_start_PTS_of_PlayItem;

            /// <summary>
            /// SubPlayItem_Multi_clip_entries
            /// </summary>
            public SubPlayItem_Multi_clip_entries multi_clip_entries;
        }

        /// <summary>
        /// SubPath
        /// </summary>
        [MiscellaneousBits(1)]
        public class SubPath
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt32 length;
            /// <summary>
            /// reserved_for_future_use_1
            /// </summary>
            public byte reserved_for_future_use_1;
            /// <summary>
            /// subPath_type
            /// </summary>
            public byte subPath_type;
            /// <summary>
            /// reserved_for_future_use_2
            /// </summary>
            public UInt16 reserved_for_future_use_2;
            /// <summary>
            /// is_repeat_SubPath
            /// </summary>
            public bool is_repeat_SubPath;
            /// <summary>
            /// reserved_for_future_use_3
            /// </summary>
            public byte reserved_for_future_use_3;
            /// <summary>
            /// number_of_SubPlayItems
            /// </summary>
            public byte number_of_SubPlayItems;
            
            /// <summary>
            /// loop_SubPlayItem
            /// </summary>
            public SubPlayItem[] loop_SubPlayItem;
        }

        /// <summary>
        /// PlayList
        /// </summary>
        [MiscellaneousBits(1)]
        public class PlayList
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt32 length;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public UInt16 reserved_for_future_use;
            /// <summary>
            /// number_of_PlayItems
            /// </summary>
            public UInt16 number_of_PlayItems;
            /// <summary>
            /// number_of_SubPaths
            /// </summary>
            public UInt16 number_of_SubPaths;
            
            /// <summary>
            /// loop_PlayItem
            /// </summary>
            public PlayItem[] loop_PlayItem;

            /// <summary>
            /// loop_SubPath
            /// </summary>
            public SubPath[] loop_SubPath;
        }

        /// <summary>
        /// PL_Mark
        /// </summary>
        [MiscellaneousBits(1)]
        public class PL_Mark
        {
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte reserved_for_future_use;
            /// <summary>
            /// mark_type
            /// </summary>
            public byte mark_type;
            /// <summary>
            /// ref_to_PlayItem_id
            /// </summary>
            public UInt16 ref_to_PlayItem_id;
            /// <summary>
            /// mark_time_stamp
            /// </summary>
            public UInt32 mark_time_stamp;
            /// <summary>
            /// entry_ES_PID
            /// </summary>
            public UInt16 entry_ES_PID;
            /// <summary>
            /// duration
            /// </summary>
            public UInt32 duration;
        }

        /// <summary>
        /// PlayListMark
        /// </summary>
        [MiscellaneousBits(1)]
        public class PlayListMark
        {
            /// <summary>
            /// length
            /// </summary>
            public UInt32 length;
            /// <summary>
            /// number_of_PlayList_marks
            /// </summary>
            public UInt16 number_of_PlayList_marks;
            
            /// <summary>
            /// loop_PL_Mark
            /// </summary>
            public PL_Mark[] loop_PL_Mark;
            
        }

        /// <summary>
        /// Holds one whole playlist file. DBData is a struct, but most of its members are classes,
        /// arrays or ArrayLists. Copying m_DBData therefore copies only the references, and both
        /// copies share the same playList, marks and padding lists. Passing it by ref, as the
        /// generator classes do with their own DBData, avoids that sharing. The members are listed
        /// in the order the sections appear in the file: header fields, AppInfoPlayList, PlayList,
        /// PlayListMark and extension data, with a padding list after each section. The three start
        /// addresses are byte offsets of those sections from the start of the file. So adding or
        /// removing padding words before a section moves every later start address. The number_of_*
        /// counters and the loop arrays are stored separately throughout these types, and nothing
        /// here keeps them in step. Whoever fills them in must keep each count equal to the length
        /// of its array, because the file format reads the count first and then that many entries.
        /// </summary>
        private CParseMoviePlayList.DBData m_DBData;
        /// <summary>
        /// DBData
        /// </summary>
        [MiscellaneousBits(1)]
        public struct DBData
        {
            /// <summary>
            /// type_indicator
            /// </summary>
            public string type_indicator;
            /// <summary>
            /// version_number
            /// </summary>
            public string version_number;
            /// <summary>
            /// playList_start_address
            /// </summary>
            public UInt32 playList_start_address;
            /// <summary>
            /// playListMark_start_address
            /// </summary>
            public UInt32 playListMark_start_address;
            /// <summary>
            /// extensionData_start_address
            /// </summary>
            public UInt32 extensionData_start_address;
            /// <summary>
            /// reserved_for_future_use
            /// </summary>
            public byte[] reserved_for_future_use;

            /// <summary>
            /// AppInfoPlayList
            /// </summary>
            public AppInfoPlayList appInfoPlayList;
            
            /// <summary>
            /// loop_Padding_word_1
            /// </summary>
            public ArrayList loop_Padding_word_1;

            /// <summary>
            /// PlayList
            /// </summary>
            public PlayList playList;
            
            /// <summary>
            /// loop_Padding_word_2
            /// </summary>
            public ArrayList loop_Padding_word_2;

            /// <summary>
            /// PlayListMark
            /// </summary>
            public PlayListMark playListMark;
            
            /// <summary>
            /// loop_Padding_word_3
            /// </summary>
            public ArrayList loop_Padding_word_3;
            
            /// <summary>
            /// CExtensionData
            /// </summary>
            public CExtensionData pExtension_data;
            
            /// <summary>
            /// loop_Padding_word_4
            /// </summary>
            public ArrayList loop_Padding_word_4;
        }




    };

}
