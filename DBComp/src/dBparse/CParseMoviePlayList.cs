/*
 * Reads the Mpls element of the XML into one DBData value that describes a whole movie playlist,
 * section by section in the order the sections appear in the file. Parse starts at m_pCurrNode,
 * reads the header and AppInfoPlayList, then calls one parse_ helper per section; each helper
 * builds a new object from its child element and returns it. Element lists are gathered with
 * get_Nodes, turned into arrays, and their number_of_ counts are set from those same element
 * counts. parse_Stream serves all six stream lists and stops on an entry type or attribute element
 * that does not fit. GetDBData returns whatever Parse last stored.
 */
using System;
using System.Collections;
using System.Xml;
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

        /// <summary>
        /// Both the base class and the cwdx field receive the same pCwdx, so this parser and
        /// CParseBase work from one shared parser object.
        /// </summary>
        public CParseMoviePlayList(CwdxParse pCwdx, ErrorDelegate pED, WarningDelegate pWD)
            : base(pCwdx, pED, pWD)
        {
            cwdx = pCwdx;
        }

        /// <summary>
        /// Call this after Parse. Until then m_DBData is still the default struct, because nothing
        /// else in this class writes it: its strings, section objects and padding lists are null
        /// and its numbers are 0.
        /// </summary>
        public DBData GetDBData()
        {
            return m_DBData;
        }

        /// <summary>
        /// Mpls: reads an Mpls section into m_DBData. Element names are the field names; a list
        /// field loop_X (or an array field X) is a run of X elements. Fields left out stay 0;
        /// lengths, addresses and counts are computed by CGenerateMoviePlayList or set here from
        /// the lists read, except number_of_PiP_PG_textST_stream_entries_plus, which says how many
        /// of the PG_textST_stream elements are the PiP ones at its end.
        /// </summary>
        public override void Parse()
        {
            // pNode is the Mpls element itself. The header fields below are read directly under
            // it, and each section is then located under it by name.
            XmlNode pNode = m_pCurrNode;
            XmlNode pTmpNode;
            // A new AppInfoPlayList is made on every Parse, so parsing twice never carries values
            // from the earlier object into the new one.
            AppInfoPlayList appInfo = new AppInfoPlayList();

            // Both identifiers are read as text with a length of 4. The file name fields further
            // down use GetDigitString instead, which is a different reader from the one used here.
            get_String(pNode, "type_indicator", m_pXMLItem.GetString, 4, ref m_DBData.type_indicator);
            get_String(pNode, "version_number", m_pXMLItem.GetString, 4, ref m_DBData.version_number);
            // Readers match the width of each field throughout this file. GetUInt32 fills 32-bit
            // fields such as these addresses, GetUInt fills 16-bit ones, and GetByte fills 8-bit
            // ones.
            get_Value(pNode, "playList_start_address", m_pXMLItem.GetUInt32, ref m_DBData.playList_start_address);
            get_Value(pNode, "playListMark_start_address", m_pXMLItem.GetUInt32, ref m_DBData.playListMark_start_address);
            get_Value(pNode, "extensionData_start_address", m_pXMLItem.GetUInt32, ref m_DBData.extensionData_start_address);
            // The header's reserved area is read as a 20-byte array with get_Bytes. Most numeric
            // reserved fields elsewhere go through GetReservedForFutureUse instead.
            get_Bytes(pNode, "reserved_for_future_use", 20, ref m_DBData.reserved_for_future_use);

            // Every AppInfoPlayList field is read relative to this child node rather than pNode. A
            // field written directly under the Mpls element is therefore not picked up here.
            pTmpNode = search_Node(pNode, "appInfoPlayList");
            get_Value(pTmpNode, "length", m_pXMLItem.GetUInt32, ref appInfo.length);
            get_Value(pTmpNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref appInfo.reserved_for_future_use_1);
            get_Value(pTmpNode, "playList_playback_type", m_pXMLItem.GetByte, ref appInfo.playList_playback_type);
            // Both sel_ fields are read whatever playList_playback_type holds. Neither one is
            // checked against that type at this point.
            get_Value(pTmpNode, "sel_playback_count", m_pXMLItem.GetUInt, ref appInfo.sel_playback_count);
            get_Value(pTmpNode, "sel_reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref appInfo.sel_reserved_for_future_use);
            // The mask table has its own uo_mask_table child. parse_UO_mask_table returns a filled
            // struct, and the struct's value is copied into appInfo.
            appInfo.uo_mask_table = parse_UO_mask_table(search_Node(pTmpNode, "uo_mask_table"));
            get_Value(pTmpNode, "playList_random_access_flag", m_pXMLItem.GetBoolean, ref appInfo.playList_random_access_flag);
            get_Value(pTmpNode, "audio_mix_app_flag", m_pXMLItem.GetBoolean, ref appInfo.audio_mix_app_flag);
            get_Value(pTmpNode, "lossless_may_bypass_mixer_flag", m_pXMLItem.GetBoolean, ref appInfo.lossless_may_bypass_mixer_flag);
            get_Value(pTmpNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref appInfo.reserved_for_future_use_2);
            // appInfo is a class, so m_DBData now refers to the very object that was filled above,
            // not a copy of it.
            m_DBData.appInfoPlayList = appInfo;

            // The padding lists use distinct element names, Padding_word_1 to Padding_word_4. Each
            // run of words therefore stays attached to its own place between sections.
            m_DBData.loop_Padding_word_1 = get_PaddingWords(pNode, "Padding_word_1");
            // PlayList and PlayListMark each come from their own child element, found with
            // search_Node. Each helper gets that child node, not the Mpls element.
            m_DBData.playList = parse_PlayList(search_Node(pNode, "playList"));
            m_DBData.loop_Padding_word_2 = get_PaddingWords(pNode, "Padding_word_2");
            m_DBData.playListMark = parse_PlayListMark(search_Node(pNode, "playListMark"));
            m_DBData.loop_Padding_word_3 = get_PaddingWords(pNode, "Padding_word_3");
            // Unlike the other sections, the extension helper is handed the Mpls element itself
            // rather than a child node found here.
            m_DBData.pExtension_data = parse_ExtensionData(pNode);
            m_DBData.loop_Padding_word_4 = get_PaddingWords(pNode, "Padding_word_4");
        }

        private UO_mask_table parse_UO_mask_table(XmlNode pNode)
        {
            // UO_mask_table is a struct, so the new value passed to get_Fields is a copy. Only the
            // value it returns, cast back to UO_mask_table, holds what it filled in. For that
            // reason table is taken from the return value and not from the argument.
            UO_mask_table table = (UO_mask_table)get_Fields(pNode, new UO_mask_table());

            // The 64-bit reserved_for_future_use is read separately by name with
            // GetReservedForFutureUse, after get_Fields has run.
            get_Value(pNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref table.reserved_for_future_use);
            return table;
        }

        /// <summary>
        /// The limits of a play list: 999 play items and 255 sub paths.
        /// </summary>
        private PlayList parse_PlayList(XmlNode pNode)
        {
            // Both element lists are gathered before any field is read. Each has its own upper
            // bound from CGenerateBase: MAXIMUM_NUMBER_OF_PLAYITEMS_IN_PLAYLIST for PlayItem, and
            // MAXIMUM_NUMBER_OF_PLAYITEMS_IN_SUBPATHS for SubPath.
            PlayList playList = new PlayList();
            ArrayList pItems = get_Nodes(pNode, "PlayItem", CGenerateBase.MAXIMUM_NUMBER_OF_PLAYITEMS_IN_PLAYLIST);
            ArrayList pPaths = get_Nodes(pNode, "SubPath", CGenerateBase.MAXIMUM_NUMBER_OF_PLAYITEMS_IN_SUBPATHS);

            get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref playList.length);
            get_Value(pNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref playList.reserved_for_future_use);
            // Each array is sized from its node count and filled in document order. A play item's
            // index in the array is therefore its position among the PlayItem elements, which is
            // what ids referring to play items count against.
            playList.loop_PlayItem = new PlayItem[pItems.Count];
            for (int i = 0; i < pItems.Count; i++)
            {
                playList.loop_PlayItem[i] = parse_PlayItem((XmlNode)pItems[i]);
            }
            playList.loop_SubPath = new SubPath[pPaths.Count];
            for (int i = 0; i < pPaths.Count; i++)
            {
                playList.loop_SubPath[i] = parse_SubPath((XmlNode)pPaths[i]);
            }
            // These counts come from the same ArrayLists that sized the arrays, so after parsing
            // each count equals the length of its array. The UInt16 casts are exact while the
            // counts stay within the limits given to get_Nodes.
            playList.number_of_PlayItems = (UInt16)pItems.Count;
            playList.number_of_SubPaths = (UInt16)pPaths.Count;
            return playList;
        }

        /// <summary>
        /// A multi-angle play item lists its other angles as Angle elements: the first angle is
        /// the play item's own clip.
        /// </summary>
        private PlayItem parse_PlayItem(XmlNode pNode)
        {
            // multi_clip_entries stays null unless is_multi_angle is true. Code that reads a
            // PlayItem has to test the flag before using it.
            PlayItem item = new PlayItem();
            XmlNode pTmpNode;

            // length is taken as written. It is the 16-bit field, read with GetUInt like the other
            // 16-bit values.
            get_Value(pNode, "length", m_pXMLItem.GetUInt, ref item.length);
            // Clip file names are read with GetDigitString and length 5, and codec identifiers
            // with GetString and length 4. Clip_entry and SubPlayItem use the same pair of
            // readers.
            get_String(pNode, "clip_Information_file_name", m_pXMLItem.GetDigitString, 5, ref item.clip_Information_file_name);
            get_String(pNode, "clip_codec_identifier", m_pXMLItem.GetString, 4, ref item.clip_codec_identifier);
            get_Value(pNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref item.reserved_for_future_use_1);
            get_Value(pNode, "is_multi_angle", m_pXMLItem.GetBoolean, ref item.is_multi_angle);
            get_Value(pNode, "connection_condition", m_pXMLItem.GetByte, ref item.connection_condition);
            get_Value(pNode, "ref_to_STC_id", m_pXMLItem.GetByte, ref item.ref_to_STC_id);
            get_Value(pNode, "in_time", m_pXMLItem.GetUInt32, ref item.in_time);
            get_Value(pNode, "out_time", m_pXMLItem.GetUInt32, ref item.out_time);
            item.uo_mask_table = parse_UO_mask_table(search_Node(pNode, "uo_mask_table"));
            get_Value(pNode, "playItem_random_access_flag", m_pXMLItem.GetBoolean, ref item.playItem_random_access_flag);
            get_Value(pNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref item.reserved_for_future_use_2);
            get_Value(pNode, "still_mode", m_pXMLItem.GetByte, ref item.still_mode);
            get_Value(pNode, "sel_still_time", m_pXMLItem.GetUInt, ref item.sel_still_time);
            get_Value(pNode, "sel_reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref item.sel_reserved_for_future_use);
            // is_multi_angle is read earlier because this test depends on it. When the flag is
            // false, any multi_clip_entries element in the XML is ignored.
            if (item.is_multi_angle)
            {
                // The angle block's fields and its Angle elements are all read under this one
                // child node.
                pTmpNode = search_Node(pNode, "multi_clip_entries");
                item.multi_clip_entries = new PlayItem_Multi_clip_entries();
                get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref item.multi_clip_entries.reserved_for_future_use);
                get_Value(pTmpNode, "is_different_audios", m_pXMLItem.GetBoolean, ref item.multi_clip_entries.is_different_audios);
                get_Value(pTmpNode, "is_seamless_angle_change", m_pXMLItem.GetBoolean, ref item.multi_clip_entries.is_seamless_angle_change);
                item.multi_clip_entries.loop_Angle = parse_Clip_entries(pTmpNode, "Angle");
                // The play item's own clip is not listed as an Angle element, so the count adds
                // one for it. For example, 2 Angle elements give number_of_angles 3. With the
                // limit of 254, the result is at most 255 and fits the byte.
                item.multi_clip_entries.number_of_angles = (byte)(item.multi_clip_entries.loop_Angle.Length + 1);
            }
            // Every play item gets an STN table from its stn_table child, whether or not it is
            // multi-angle.
            item.stn_table = parse_STN_table(search_Node(pNode, "stn_table"));
            return item;
        }

        /// <summary>
        /// The clips after the first of a multi-angle play item or multi-clip sub play item (the
        /// count field, which includes the first, holds at most 255).
        /// </summary>
        private Clip_entry[] parse_Clip_entries(XmlNode pNode, string pTagName)
        {
            // 254 is passed as the limit so that the callers' count, which adds 1 for the first
            // clip, still fits a byte: 254 + 1 = 255.
            ArrayList pNodes = get_Nodes(pNode, pTagName, 254);
            // An empty run gives a zero-length array, not null. The callers' Length + 1 therefore
            // always works, and yields 1 when no extra clips are listed.
            Clip_entry[] entries = new Clip_entry[pNodes.Count];

            // Entries are created in document order. Each Clip_entry is a new object whose three
            // fields are read from its own element.
            for (int i = 0; i < pNodes.Count; i++)
            {
                XmlNode pEntryNode = (XmlNode)pNodes[i];
                entries[i] = new Clip_entry();
                get_String(pEntryNode, "clip_Information_file_name", m_pXMLItem.GetDigitString, 5, ref entries[i].clip_Information_file_name);
                get_String(pEntryNode, "clip_codec_identifier", m_pXMLItem.GetString, 4, ref entries[i].clip_codec_identifier);
                get_Value(pEntryNode, "ref_to_STC_id", m_pXMLItem.GetByte, ref entries[i].ref_to_STC_id);
            }
            return entries;
        }

        private STN_table parse_STN_table(XmlNode pNode)
        {
            // STN_table is a struct. table is filled locally and returned by value, while the
            // stream arrays inside it are references that the returned copy shares.
            STN_table table = new STN_table();
            ArrayList pNodes;

            get_Value(pNode, "length", m_pXMLItem.GetUInt, ref table.length);
            get_Value(pNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref table.reserved_for_future_use_1);
            get_Value(pNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref table.reserved_for_future_use_2);
            // This value must be read before the PG_textST list is parsed, because it is used
            // right below to split that list's count.
            get_Value(pNode, "number_of_PiP_PG_textST_stream_entries_plus", m_pXMLItem.GetByte, ref table.number_of_PiP_PG_textST_stream_entries_plus);

            // parse_Streams writes each number_of_*_stream_entries field through ref. Each count
            // therefore starts equal to the length of the array returned beside it.
            table.loop_primary_video_stream = parse_Streams(pNode, "primary_video_stream", ref table.number_of_primary_video_stream_entries);
            table.loop_primary_audio_stream = parse_Streams(pNode, "primary_audio_stream", ref table.number_of_primary_audio_stream_entries);
            table.loop_PG_textST_stream = parse_Streams(pNode, "PG_textST_stream", ref table.number_of_PG_textST_stream_entries);
            // The generator writes PG_textST and PiP PG_textST entries from the one list.
            if (table.number_of_PiP_PG_textST_stream_entries_plus > table.number_of_PG_textST_stream_entries)
            {
                this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "stn_table: number_of_PiP_PG_textST_stream_entries_plus is more than the PG_textST_stream elements");
            }
            // For example, 5 PG_textST_stream elements with a PiP count of 2 leave
            // number_of_PG_textST_stream_entries at 3. loop_PG_textST_stream still holds all 5
            // streams, so its Length no longer equals this count.
            table.number_of_PG_textST_stream_entries -= table.number_of_PiP_PG_textST_stream_entries_plus;
            // The IG list is parsed after the split, so its count is not affected by the PiP
            // value.
            table.loop_IG_stream = parse_Streams(pNode, "IG_stream", ref table.number_of_IG_stream_entries);

            // Secondary audio streams do not go through parse_Streams, because each one also has a
            // comb_primary_audio block. The limit of byte.MaxValue keeps the count set below
            // within a byte.
            pNodes = get_Nodes(pNode, "secondary_audio_stream", byte.MaxValue);
            table.loop_secondary_audio_stream = new Secondary_Audio_Stream[pNodes.Count];
            for (int i = 0; i < pNodes.Count; i++)
            {
                Secondary_Audio_Stream stream = new Secondary_Audio_Stream();
                // parse_Stream returns the stream element it was given. This lets the
                // comb_primary_audio lookup run under that same element in a single expression.
                XmlNode pCombNode = search_Node(parse_Stream((XmlNode)pNodes[i], stream), "comb_primary_audio");
                get_Value(pCombNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref stream.comb_primary_audio.reserved_for_word_align);
                // parse_id_refs sets number_of_primary_audio_ref_entries to the number of ids it
                // reads, so the count and the id array stay equal.
                stream.comb_primary_audio.primary_audio_id_ref = parse_id_refs(pCombNode, "primary_audio_id_ref", ref stream.comb_primary_audio.number_of_primary_audio_ref_entries);
                table.loop_secondary_audio_stream[i] = stream;
            }
            // The count is set from the node list that sized the array, so an absent list gives 0
            // and an empty array.
            table.number_of_secondary_audio_stream_entries = (byte)pNodes.Count;

            pNodes = get_Nodes(pNode, "secondary_video_stream", byte.MaxValue);
            table.loop_secondary_video_stream = new Secondary_Video_Stream[pNodes.Count];
            for (int i = 0; i < pNodes.Count; i++)
            {
                Secondary_Video_Stream stream = new Secondary_Video_Stream();
                // pStreamNode is kept because three lookups depend on it: the stream's own
                // reserved_for_word_align and its two comb blocks.
                XmlNode pStreamNode = parse_Stream((XmlNode)pNodes[i], stream);
                XmlNode pCombNode = search_Node(pStreamNode, "comb_secondary_audio");
                get_Value(pStreamNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref stream.reserved_for_word_align);
                get_Value(pCombNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref stream.comb_secondary_audio.reserved_for_word_align);
                stream.comb_secondary_audio.secondary_audio_id_ref = parse_id_refs(pCombNode, "secondary_audio_id_ref", ref stream.comb_secondary_audio.number_of_secondary_audio_ref_entries);
                // pCombNode is reused for the second block. The secondary audio block is already
                // stored in stream, so nothing read earlier is lost.
                pCombNode = search_Node(pStreamNode, "comb_PiP_PG_textST");
                get_Value(pCombNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref stream.comb_PiP_PG_textST.reserved_for_word_align);
                // As with the audio block, the PiP id count is set from the number of
                // PiP_PG_textST_id_ref elements read.
                stream.comb_PiP_PG_textST.PiP_PG_textST_id_ref = parse_id_refs(pCombNode, "PiP_PG_textST_id_ref", ref stream.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries);
                table.loop_secondary_video_stream[i] = stream;
            }
            table.number_of_secondary_video_stream_entries = (byte)pNodes.Count;
            return table;
        }

        private Stream[] parse_Streams(XmlNode pNode, string pTagName, ref byte byCount)
        {
            // Every stream list is capped at byte.MaxValue elements, matching the byte count that
            // reports it.
            ArrayList pNodes = get_Nodes(pNode, pTagName, byte.MaxValue);
            Stream[] streams = new Stream[pNodes.Count];

            for (int i = 0; i < pNodes.Count; i++)
            {
                // Each Stream is a class and must exist before parse_Stream runs, since
                // parse_Stream writes into the object it receives.
                streams[i] = new Stream();
                parse_Stream((XmlNode)pNodes[i], streams[i]);
            }
            // The count is written even when the list is empty, so a missing list gives 0
            // alongside a zero-length array.
            byCount = (byte)pNodes.Count;
            return streams;
        }

        /// <summary>
        /// Reads a stream_entry (type 1, 2 or 3: the three forms the generator writes) and the
        /// stream_attributes, whose attribute element (pVideo, pAudio, pPG, pIG or pTextST) follows
        /// the stream coding type. Returns pNode.
        /// </summary>
        private XmlNode parse_Stream(XmlNode pNode, Stream pStream)
        {
            // pKinds names every attribute element that parse_Stream knows. It is used only to
            // find elements that do not match the coding type.
            string[] pKinds = { "pVideo", "pAudio", "pPG", "pIG", "pTextST" };
            XmlNode pTmpNode = search_Node(pNode, "stream_entry");
            XmlNode pAttrNode;
            string pKind;
            byte byType;

            // All three sel_ groups are read whatever the type is. No group is skipped according
            // to type here.
            get_Value(pTmpNode, "length", m_pXMLItem.GetByte, ref pStream.stream_entry.length);
            get_Value(pTmpNode, "type", m_pXMLItem.GetByte, ref pStream.stream_entry.type);
            get_Value(pTmpNode, "sel_1_ref_to_stream_PID_of_mainClip", m_pXMLItem.GetUInt, ref pStream.stream_entry.sel_1_ref_to_stream_PID_of_mainClip);
            get_Value(pTmpNode, "sel_1_reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_entry.sel_1_reserved_for_future_use);
            get_Value(pTmpNode, "sel_2_ref_to_SubPath_id", m_pXMLItem.GetByte, ref pStream.stream_entry.sel_2_ref_to_SubPath_id);
            get_Value(pTmpNode, "sel_2_ref_to_SubClip_entry_id", m_pXMLItem.GetByte, ref pStream.stream_entry.sel_2_ref_to_SubClip_entry_id);
            get_Value(pTmpNode, "sel_2_ref_to_stream_PID_of_subClip", m_pXMLItem.GetUInt, ref pStream.stream_entry.sel_2_ref_to_stream_PID_of_subClip);
            get_Value(pTmpNode, "sel_2_reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_entry.sel_2_reserved_for_future_use);
            get_Value(pTmpNode, "sel_3_ref_to_SubPath_id", m_pXMLItem.GetByte, ref pStream.stream_entry.sel_3_ref_to_SubPath_id);
            get_Value(pTmpNode, "sel_3_ref_to_stream_PID_of_mainClip", m_pXMLItem.GetUInt, ref pStream.stream_entry.sel_3_ref_to_stream_PID_of_mainClip);
            get_Value(pTmpNode, "sel_3_reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_entry.sel_3_reserved_for_future_use);
            // A type outside 1 to 3 stops parsing with MUXERR_XMLPARSE_ERROR. The message gives
            // the stream element's name, such as primary_audio_stream, and the type that was read.
            if (pStream.stream_entry.type < 1 || pStream.stream_entry.type > 3)
            {
                this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR,
                    String.Format("{0}: stream_entry type {1}, not 1, 2 or 3", pNode.LocalName, pStream.stream_entry.type));
            }

            pTmpNode = search_Node(pNode, "stream_attributes");
            get_Value(pTmpNode, "length", m_pXMLItem.GetByte, ref pStream.stream_attributes.length);
            get_Value(pTmpNode, "stream_coding_type", m_pXMLItem.GetByte, ref pStream.stream_attributes.stream_coding_type);
            // The coding type is validated before it is classified, so the textST fallback below
            // is never reached with an unknown type.
            byType = pStream.stream_attributes.stream_coding_type;
            if (!isValidStreamCodingType(byType))
            {
                this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, String.Format("{0}: unknown stream_coding_type {1}", pNode.LocalName, byType));
            }
            // The tests run in the order video, audio, PG, IG. A valid type that none of them
            // accepts is taken as textST, and a type that passed two tests would go to the first.
            pKind = isCodingTypeVideo(byType) ? "pVideo" : isCodingTypeAudio(byType) ? "pAudio"
                : isCodingTypePG(byType) ? "pPG" : isCodingTypeIG(byType) ? "pIG" : "pTextST";
            // Any attribute element other than the chosen one is an error, even when the chosen
            // one is also present. A stream therefore carries at most one attribute block. The
            // message names the expected kind and the one found.
            foreach (string pOther in pKinds)
            {
                if (pOther != pKind && search_Node(pTmpNode, pOther) != null)
                {
                    this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR,
                        String.Format("{0}: stream_coding_type {1} has the attributes {2}, not {3}", pNode.LocalName, byType, pKind, pOther));
                }
            }

            // Only the chosen attribute object is created, and the other four stay null. A reader
            // can tell the kind from which member is non-null, or from stream_coding_type.
            pAttrNode = search_Node(pTmpNode, pKind);
            switch (pKind)
            {
                case "pVideo":
                    pStream.stream_attributes.pVideo = new Stream_attribute_video();
                    get_Value(pAttrNode, "video_format", m_pXMLItem.GetByte, ref pStream.stream_attributes.pVideo.video_format);
                    get_Value(pAttrNode, "frame_rate", m_pXMLItem.GetByte, ref pStream.stream_attributes.pVideo.frame_rate);
                    get_Value(pAttrNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_attributes.pVideo.reserved_for_future_use);
                    break;
                case "pAudio":
                    pStream.stream_attributes.pAudio = new Stream_attribute_audio();
                    get_Value(pAttrNode, "audio_presentation_type", m_pXMLItem.GetByte, ref pStream.stream_attributes.pAudio.audio_presentation_type);
                    get_Value(pAttrNode, "sampling_frequency", m_pXMLItem.GetByte, ref pStream.stream_attributes.pAudio.sampling_frequency);
                    // Language codes, here and in the PG, IG and textST cases, are read as text of
                    // length 3.
                    get_String(pAttrNode, "audio_language_code", m_pXMLItem.GetString, 3, ref pStream.stream_attributes.pAudio.audio_language_code);
                    break;
                case "pPG":
                    pStream.stream_attributes.pPG = new Stream_attribute_PG();
                    get_String(pAttrNode, "PG_language_code", m_pXMLItem.GetString, 3, ref pStream.stream_attributes.pPG.PG_language_code);
                    get_Value(pAttrNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_attributes.pPG.reserved_for_future_use);
                    break;
                case "pIG":
                    pStream.stream_attributes.pIG = new Stream_attribute_IG();
                    get_String(pAttrNode, "IG_language_code", m_pXMLItem.GetString, 3, ref pStream.stream_attributes.pIG.IG_language_code);
                    get_Value(pAttrNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref pStream.stream_attributes.pIG.reserved_for_future_use);
                    break;
                // default is reached only for pTextST, since pKind always holds one of the five
                // names.
                default:
                    pStream.stream_attributes.pTextST = new Stream_attribute_textST();
                    get_Value(pAttrNode, "character_code", m_pXMLItem.GetByte, ref pStream.stream_attributes.pTextST.character_code);
                    get_String(pAttrNode, "textST_language_code", m_pXMLItem.GetString, 3, ref pStream.stream_attributes.pTextST.textST_language_code);
                    break;
            }
            // Returns the stream element, not the stream_attributes node. Callers can then search
            // the stream element for further children.
            return pNode;
        }

        /// <summary>
        /// A run of stream id references (decimal), with its count.
        /// </summary>
        private byte[] parse_id_refs(XmlNode pNode, string pTagName, ref byte byCount)
        {
            // Each id is the value of its own element and is read into a single byte. The
            // byte.MaxValue limit keeps the count within the byte that reports it.
            ArrayList pNodes = get_Nodes(pNode, pTagName, byte.MaxValue);
            byte[] refs = new byte[pNodes.Count];

            for (int i = 0; i < pNodes.Count; i++)
            {
                // read_Value takes no field name, so it reads the id element itself rather than a
                // child of it.
                read_Value((XmlNode)pNodes[i], m_pXMLItem.GetByte, ref refs[i]);
            }
            byCount = (byte)pNodes.Count;
            return refs;
        }

        private SubPath parse_SubPath(XmlNode pNode)
        {
            SubPath path = new SubPath();
            // SubPlayItem elements are gathered first and capped at byte.MaxValue, the range of
            // number_of_SubPlayItems.
            ArrayList pNodes = get_Nodes(pNode, "SubPlayItem", byte.MaxValue);

            get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref path.length);
            get_Value(pNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref path.reserved_for_future_use_1);
            get_Value(pNode, "subPath_type", m_pXMLItem.GetByte, ref path.subPath_type);
            get_Value(pNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref path.reserved_for_future_use_2);
            get_Value(pNode, "is_repeat_SubPath", m_pXMLItem.GetBoolean, ref path.is_repeat_SubPath);
            get_Value(pNode, "reserved_for_future_use_3", m_pXMLItem.GetReservedForFutureUse, ref path.reserved_for_future_use_3);
            path.loop_SubPlayItem = new SubPlayItem[pNodes.Count];
            for (int i = 0; i < pNodes.Count; i++)
            {
                XmlNode pItemNode = (XmlNode)pNodes[i];
                SubPlayItem item = new SubPlayItem();
                get_Value(pItemNode, "length", m_pXMLItem.GetUInt, ref item.length);
                get_String(pItemNode, "clip_Information_file_name", m_pXMLItem.GetDigitString, 5, ref item.clip_Information_file_name);
                get_String(pItemNode, "clip_codec_identifier", m_pXMLItem.GetString, 4, ref item.clip_codec_identifier);
                get_Value(pItemNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref item.reserved_for_future_use);
                get_Value(pItemNode, "sp_connection_condition", m_pXMLItem.GetByte, ref item.sp_connection_condition);
                get_Value(pItemNode, "is_multi_Clip_entries", m_pXMLItem.GetBoolean, ref item.is_multi_Clip_entries);
                get_Value(pItemNode, "ref_to_STC_id", m_pXMLItem.GetByte, ref item.ref_to_STC_id);
                get_Value(pItemNode, "subPlayItem_IN_time", m_pXMLItem.GetUInt32, ref item.subPlayItem_IN_time);
                get_Value(pItemNode, "subPlayItem_OUT_time", m_pXMLItem.GetUInt32, ref item.subPlayItem_OUT_time);
                // sync_PlayItem_id is stored as read. It is not compared with the number of play
                // items at this point.
                get_Value(pItemNode, "sync_PlayItem_id", m_pXMLItem.GetUInt, ref item.sync_PlayItem_id);
                get_Value(pItemNode, "sync_start_PTS_of_PlayItem", m_pXMLItem.GetUInt32, ref item.sync_start_PTS_of_PlayItem);
                // As with angles, multi_clip_entries stays null unless this flag is true. Any
                // multi_clip_entries element without the flag is ignored.
                if (item.is_multi_Clip_entries)
                {
                    XmlNode pTmpNode = search_Node(pItemNode, "multi_clip_entries");
                    item.multi_clip_entries = new SubPlayItem_Multi_clip_entries();
                    get_Value(pTmpNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref item.multi_clip_entries.reserved_for_future_use);
                    item.multi_clip_entries.loop_subClip_entry = parse_Clip_entries(pTmpNode, "subClip_entry");
                    // The sub play item's own clip is the first entry, so 0 subClip_entry elements
                    // give 1 and 254 give 255.
                    item.multi_clip_entries.number_of_Clip_entries = (byte)(item.multi_clip_entries.loop_subClip_entry.Length + 1);
                }
                path.loop_SubPlayItem[i] = item;
            }
            // The count comes from the same node list that sized loop_SubPlayItem, so the two
            // agree.
            path.number_of_SubPlayItems = (byte)pNodes.Count;
            return path;
        }

        private PlayListMark parse_PlayListMark(XmlNode pNode)
        {
            PlayListMark marks = new PlayListMark();
            // PL_Mark is capped at UInt16.MaxValue, so the UInt16 cast of the count below is
            // exact.
            ArrayList pNodes = get_Nodes(pNode, "PL_Mark", UInt16.MaxValue);

            // Only length and the marks are read. PlayListMark has no reserved field to fill.
            get_Value(pNode, "length", m_pXMLItem.GetUInt32, ref marks.length);
            marks.loop_PL_Mark = new PL_Mark[pNodes.Count];
            for (int i = 0; i < pNodes.Count; i++)
            {
                XmlNode pMarkNode = (XmlNode)pNodes[i];
                PL_Mark mark = new PL_Mark();
                get_Value(pMarkNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref mark.reserved_for_future_use);
                get_Value(pMarkNode, "mark_type", m_pXMLItem.GetByte, ref mark.mark_type);
                // ref_to_PlayItem_id is stored as read. It is not checked against the play items
                // parsed earlier.
                get_Value(pMarkNode, "ref_to_PlayItem_id", m_pXMLItem.GetUInt, ref mark.ref_to_PlayItem_id);
                get_Value(pMarkNode, "mark_time_stamp", m_pXMLItem.GetUInt32, ref mark.mark_time_stamp);
                get_Value(pMarkNode, "entry_ES_PID", m_pXMLItem.GetUInt, ref mark.entry_ES_PID);
                get_Value(pMarkNode, "duration", m_pXMLItem.GetUInt32, ref mark.duration);
                marks.loop_PL_Mark[i] = mark;
            }
            // As with the other lists, the count is set from the node list that sized
            // loop_PL_Mark, keeping the two equal.
            marks.number_of_PlayList_marks = (UInt16)pNodes.Count;
            return marks;
        }

        /// <summary>
        /// UO_mask_table
        /// </summary>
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
