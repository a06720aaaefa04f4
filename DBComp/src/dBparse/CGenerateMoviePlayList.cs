/*
 * Builds a movie play list database file from a parsed CParseMoviePlayList.DBData tree and
 * serializes it. Generate first runs setOptionalVal, which walks the play list, play items, STN
 * tables and sub paths. It fills the lengths and start addresses left at 0, summing sizes in bits
 * in the order write later emits the fields. It then checks the main path and sub path clip counts
 * against the base class limits, and the summed section lengths against a 614400-byte cap, passing
 * any failure to ThrowMuxErr. Finally write emits the header, AppInfoPlayList, PlayList,
 * PlayListMark, optional extension and padding words through the base class set_* writers. The
 * size helpers and the writers must agree field for field, since the computed lengths and
 * addresses describe what the writers produce.
 */
namespace DBComp.dBparse
{
	/// <summary>
	/// Holds no state of its own: the error and warning delegates go to CGenerateBase, and all
	/// output goes through the base class set_* methods.
	/// </summary>
	internal class CGenerateMoviePlayList : CGenerateBase
	{
		public CGenerateMoviePlayList(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD) : base(pED, pWD)
		{
		}

		/// <summary>
		/// xxxxx.mplsの生成: fills the lengths and addresses left 0, checks the clip counts and the
		/// size and writes the file.
		/// </summary>
		public bool Generate(ref CParseMoviePlayList.DBData pDBData, string pFileName)
		{
			// A local copy is needed because a C# anonymous method cannot capture a ref parameter
			// such as pDBData, so the delegate below writes from this copy.
			CParseMoviePlayList.DBData dbData;

			// Must run first: checkDBSize reads the lengths this fills in, and write emits them as
			// they stand.
			setOptionalVal(ref pDBData);
			// Multi-angle play items and multi-clip sub play items count once per angle or clip
			// entry, so an item with 3 angles uses 3 of the limit.
			if (getMainPathClipCount(ref pDBData) > MAXIMUM_NUMBER_OF_PLAYITEMS_IN_PLAYLIST
			 || getSubPathClipCount(ref pDBData) > MAXIMUM_NUMBER_OF_PLAYITEMS_IN_SUBPATHS)
			{
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_FAILED, pFileName + " has more clips than a play list or its sub paths may hold");
			}
			// The byte lengths just filled in are summed as given, so a nonzero length supplied by
			// the caller is checked without being recomputed.
			if (!checkDBSize(ref pDBData))
			{
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_FAILED, pFileName + " would be larger than 614400 bytes");
			}
			dbData = pDBData;
			// generateDB receives a delegate that runs write on the copy, so the emitted data
			// carries every value filled in above.
			generateDB(pFileName, delegate { write(ref dbData); });
			return true;
		}

		/// <summary>
		/// アドレスや領域を自動計算する。
		/// </summary>
		private void setOptionalVal(ref CParseMoviePlayList.DBData pDBData )
		{
			// Sizes here are in bits and become byte addresses through >> 3. 464 bits is 58 bytes:
			// the 40 header bytes counted in checkDBSize, plus a 4-byte length field and the 14
			// bytes later given to appInfoPlayList.length.
			uint length_DB = 464 + get_loopPaddingWordSize(pDBData.loop_Padding_word_1);

			// Addresses are filled only when 0, so a nonzero address from the caller is kept as
			// is.
			if( pDBData.playList_start_address == 0 )
				pDBData.playList_start_address = length_DB >> 3;

			// calcSize_PlayList also fills zero lengths inside the play list as it goes, and it
			// must run before the mark address is taken from the running total.
			length_DB += calcSize_PlayList(pDBData.playList);
			length_DB += get_loopPaddingWordSize(pDBData.loop_Padding_word_2);

			if( pDBData.playListMark_start_address == 0 )
				pDBData.playListMark_start_address = length_DB >> 3;

			// Each mark counts 14 bytes, plus 2 bytes for the count, without the 4-byte length
			// field: (n*112 + 48 - 32) >> 3 = 14n + 2, so 3 marks give 44.
			if( pDBData.playListMark.length == 0 )
				pDBData.playListMark.length = (uint)((pDBData.playListMark.number_of_PlayList_marks * 14 * 8 + 48)-32)>>3;

			// Adds the 32-bit length field that the stored length leaves out, then the mark body
			// converted back to bits.
			length_DB += 32;
			length_DB += pDBData.playListMark.length << 3;
			length_DB += get_loopPaddingWordSize(pDBData.loop_Padding_word_3);

			// The extension address is set only when extension data exists; GetDBData().length is
			// treated as bytes and likewise leaves out the 32-bit length field counted here.
			if ((pDBData.extensionData_start_address == 0)&&
				(pDBData.pExtension_data != null))
			{
				pDBData.extensionData_start_address = length_DB >> 3;
				length_DB += 32;
				length_DB += pDBData.pExtension_data.GetDBData().length * 8;
			}

			length_DB += get_loopPaddingWordSize(pDBData.loop_Padding_word_4);

			// AppInfoPlayList defaults to 14 bytes, the same figure built into the 464-bit
			// starting size above.
			if (pDBData.appInfoPlayList.length == 0)
				pDBData.appInfoPlayList.length = 14;
		}

		/// <summary>
		/// Returns the PlayList size in bits: an 80-bit fixed part plus every play item and sub
		/// path. The stored length is in bytes and leaves out the leading 32-bit length field.
		/// </summary>
		private uint calcSize_PlayList(CParseMoviePlayList.PlayList pPlayList)
		{
			uint length_PlayList = 80;

			// Loops run to the count fields rather than the list sizes, as write_PlayList does, so
			// sizing and writing cover the same items.
			for(int I=0;I < pPlayList.number_of_PlayItems;I++)
				length_PlayList += calcSize_PlayItem(pPlayList.loop_PlayItem[I]);

			for(int I=0;I < pPlayList.number_of_SubPaths;I++)
				length_PlayList += calcSize_SubPath(pPlayList.loop_SubPath[I]);

			if (pPlayList.length == 0)
				pPlayList.length = (length_PlayList - 32)>>3;

			return length_PlayList;
		}

		/// <summary>
		/// Returns one play item's size in bits. Along the way it sets each zero stream_entry,
		/// stream_attributes, STN table and item length, in bytes.
		/// </summary>
		private uint calcSize_PlayItem(CParseMoviePlayList.PlayItem pPlayItem)
		{
			const bool True = true;
			CParseMoviePlayList.Stream pStream = null,pStream_textST = null,pStream_IG = null;
			CParseMoviePlayList.Stream pStream_audio = null;
			CParseMoviePlayList.Secondary_Audio_Stream pSStream_audio = null;
			CParseMoviePlayList.Secondary_Video_Stream pSStream_video = null ;
			// optional val 
			uint length_PlayItem = 272;
			// 16 bits cover the angle count and flag bytes, and each angle past the first adds 80
			// bits for the 5 + 4 characters and one byte that write_PlayItem emits per extra
			// entry. With 3 angles this adds 16 + 2*80 = 176 bits.
			if (pPlayItem.is_multi_angle == True)
			{
				length_PlayItem += 16;
				length_PlayItem +=(uint)(pPlayItem.multi_clip_entries.number_of_angles - 1) * 80;
			}

			// 128 bits is the fixed STN part before the stream entries; the stored STN length
			// leaves out its first 16 bits.
			uint length_STNTable = 128;

			for (uint I=0;I < pPlayItem.stn_table.number_of_primary_video_stream_entries;I++)
			{
				pStream = pPlayItem.stn_table.loop_primary_video_stream[(int)I];
				// Each stream takes an 80-bit entry and a 48-bit attribute block. A zero entry
				// length becomes 9 and a zero attribute length becomes (48 - 8) / 8 = 5, each
				// counting the bytes after its own length byte.
				length_STNTable += 80;
				if (pStream.stream_entry.length == 0) pStream.stream_entry.length = 9;
				
				uint length_attribute = 48;
				length_STNTable += length_attribute;
				if (pStream.stream_attributes.length == 0) pStream.stream_attributes.length = (byte)((length_attribute - 8) / 8);
			}

			for (uint I=0;I<pPlayItem.stn_table.number_of_primary_audio_stream_entries;I++)
			{
				pStream_audio =pPlayItem.stn_table.loop_primary_audio_stream[(int)I];
				length_STNTable += 80;
				if (pStream_audio.stream_entry.length == 0) pStream_audio.stream_entry.length = 9;

				uint length_attribute = 48;
				length_STNTable += length_attribute;

				if (pStream_audio.stream_attributes.length == 0) pStream_audio.stream_attributes.length = (byte)((length_attribute - 8) / 8);
			}
				
			// The PG/textST loop also covers the extra PiP entries counted in
			// number_of_PiP_PG_textST_stream_entries_plus, the same range write_STN_table uses.
			for (uint I=0;I<pPlayItem.stn_table.number_of_PG_textST_stream_entries + pPlayItem.stn_table.number_of_PiP_PG_textST_stream_entries_plus;I++)
			{
				pStream_textST =pPlayItem.stn_table.loop_PG_textST_stream[(int)I];
				length_STNTable += 80;
				if (pStream_textST.stream_entry.length == 0) pStream_textST.stream_entry.length = 9;

				uint length_attribute = 48;
				length_STNTable += length_attribute;
				if (pStream_textST.stream_attributes.length == 0) pStream_textST.stream_attributes.length = (byte)((length_attribute - 8) / 8);
			}
				
			for (uint I=0;I<pPlayItem.stn_table.number_of_IG_stream_entries;I++)
			{
				pStream_IG = pPlayItem.stn_table.loop_IG_stream[(int)I];
				length_STNTable += 80;
				if (pStream_IG.stream_entry.length == 0) pStream_IG.stream_entry.length = 9;

				uint length_attribute = 48;
				length_STNTable += length_attribute;
				if (pStream_IG.stream_attributes.length == 0) pStream_IG.stream_attributes.length = (byte)((length_attribute - 8) / 8);
			}

			for (uint I=0; I<pPlayItem.stn_table.number_of_secondary_audio_stream_entries;I++)
			{
				pSStream_audio = pPlayItem.stn_table.loop_secondary_audio_stream[(int)I];
				length_STNTable += 80;
				if (pSStream_audio.stream_entry.length == 0) pSStream_audio.stream_entry.length = 9;

				uint length_attribute = 48;
				length_STNTable += length_attribute;
				if (pSStream_audio.stream_attributes.length == 0) pSStream_audio.stream_attributes.length = (byte)((length_attribute - 8) / 8);

				// Two 8-bit fields (the ref count and reserved_for_word_align), one byte per
				// reference, and a pad byte for an odd count keep the block an even number of
				// bytes; 3 refs give 16 + 24 + 8 = 48 bits.
				length_STNTable += 8;
				length_STNTable += 8;

				for (int L =0; L < pSStream_audio.comb_primary_audio.number_of_primary_audio_ref_entries ; L++)
					length_STNTable += 8;

				if (( pSStream_audio.comb_primary_audio.number_of_primary_audio_ref_entries % 2) == 1)
					length_STNTable += 8;

			}

			for (uint I=0; I<pPlayItem.stn_table.number_of_secondary_video_stream_entries;I++)
			{
				pSStream_video = pPlayItem.stn_table.loop_secondary_video_stream[(int)I];
				length_STNTable += 80;
				if (pSStream_video.stream_entry.length == 0) pSStream_video.stream_entry.length = 9;

				uint length_attribute = 48;
				length_STNTable += length_attribute;
				if (pSStream_video.stream_attributes.length == 0) pSStream_video.stream_attributes.length = (byte)((length_attribute - 8) / 8);

				length_STNTable += 8;
				length_STNTable += 8;

				for (int L =0; L < pSStream_video.comb_secondary_audio.number_of_secondary_audio_ref_entries ; L++)
					length_STNTable += 8;

				if (( pSStream_video.comb_secondary_audio.number_of_secondary_audio_ref_entries % 2) == 1)
					length_STNTable += 8;

				// A second count/align pair, with its own references and odd-count padding,
				// follows for the PiP PG/textST references, mirroring write_STN_table.
				length_STNTable += 8;
				length_STNTable += 8;

				for (int L =0; L < pSStream_video.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries; L++)
					length_STNTable += 8;

				if (( pSStream_video.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries % 2) == 1)
					length_STNTable += 8 ;
			}

			// Both lengths leave out their own 16-bit length fields. An STN table with one primary
			// video stream is 128 + 80 + 48 = 256 bits, stored as (256 - 16) >> 3 = 30.
			if (pPlayItem.stn_table.length == 0)
				pPlayItem.stn_table.length = (ushort)((length_STNTable - 16)>>3);

			length_PlayItem += length_STNTable;

			if (pPlayItem.length == 0)
				pPlayItem.length = (ushort)((length_PlayItem - 16)>>3);

			return length_PlayItem;
		}

		/// <summary>
		/// Returns a sub path's size in bits: an 80-bit fixed part plus each sub play item. The
		/// stored length leaves out the 32-bit length field.
		/// </summary>
		private uint calcSize_SubPath(CParseMoviePlayList.SubPath pSubPath)
		{
			uint length_SubPath = 80;

			for (uint I=0;I<pSubPath.number_of_SubPlayItems;I++)
			{
				length_SubPath += calcSize_SubPlayItem(pSubPath.loop_SubPlayItem[(int)I]);
			}

			if (pSubPath.length == 0)
				pSubPath.length = (length_SubPath - 32)>>3;

			return length_SubPath;
		}

		private uint calcSize_SubPlayItem(CParseMoviePlayList.SubPlayItem pSubPlayItem)
		{
			const bool True = true;

			// 240 bits is the fixed part. A multi-clip item adds 16 bits for the count and
			// reserved byte, plus 80 bits per clip entry past the first, the layout
			// write_SubPlayItem emits.
			uint length_subPlayItem = 240;	
			if (pSubPlayItem.is_multi_Clip_entries == True)
			{
				length_subPlayItem += 16;
				length_subPlayItem += (uint)(pSubPlayItem.multi_clip_entries.number_of_Clip_entries - 1)  *  80;
			}
			// The stored length leaves out the 16-bit length field, so a single-clip item stores
			// (240 - 16) >> 3 = 28.
			if (pSubPlayItem.length == 0)
				pSubPlayItem.length = (ushort)((length_subPlayItem - 16) >> 3);

			return length_subPlayItem;
		}


		/// <summary>
		/// Emits the sections in the order setOptionalVal measured them, so the computed start
		/// addresses point at the right data; a padding-word loop follows each section.
		/// </summary>
		private void write(ref CParseMoviePlayList.DBData pDBData )
		{
			set_string(pDBData.type_indicator, 4);
			set_string(pDBData.version_number, 4);
			
			set_integer(pDBData.playList_start_address);
			set_integer(pDBData.playListMark_start_address);
			set_integer(pDBData.extensionData_start_address);
			set_reservedForFutureUse(pDBData.reserved_for_future_use, 20);
			
			write_AppInfoPlayList(pDBData.appInfoPlayList);
			set_loopPaddingWord(pDBData.loop_Padding_word_1);
			
			write_PlayList(pDBData.playList);
			set_loopPaddingWord(pDBData.loop_Padding_word_2);
			
			write_PlayListMark(pDBData.playListMark);
			set_loopPaddingWord(pDBData.loop_Padding_word_3);
			
			if(pDBData.pExtension_data != null)
			{
				// The extension writes itself through this generator, and only when present, as
				// setOptionalVal and checkDBSize also assume.
				pDBData.pExtension_data.Generate(this);
			}
			set_loopPaddingWord(pDBData.loop_Padding_word_4);
	}

		/// <summary>
		/// Writes the PlayList header, then every play item, then every sub path inline together
		/// with its sub play items.
		/// </summary>
		private void write_PlayList(CParseMoviePlayList.PlayList pPlayList)
		{
			const bool True =true;
			CParseMoviePlayList.SubPath pSubPath = null;
			set_integer(pPlayList.length);
			set_reservedForFutureUse(pPlayList.reserved_for_future_use);
			set_integer(pPlayList.number_of_PlayItems);
			set_integer(pPlayList.number_of_SubPaths);
			for (ushort I=0;I < pPlayList.number_of_PlayItems;I++)
				write_PlayItem(pPlayList.loop_PlayItem[I]);
	
			for (ushort I=0;I < pPlayList.number_of_SubPaths;I++)
			{
				pSubPath = pPlayList.loop_SubPath[I];
				set_integer(pSubPath.length);
				set_reservedForFutureUse(pSubPath.reserved_for_future_use_1);
				set_byte(pSubPath.subPath_type);

				// is_repeat_SubPath goes in bit 0 and reserved_for_future_use_2 in the bits above
				// it.
				ushort oneWord = (ushort)(((pSubPath.reserved_for_future_use_2) << 1) | (pSubPath.is_repeat_SubPath & True ? (ushort)1 : (ushort)0));

				set_integer(oneWord);

				set_reservedForFutureUse(pSubPath.reserved_for_future_use_3);
				set_byte(pSubPath.number_of_SubPlayItems);

				for (int L = 0;L < pSubPath.number_of_SubPlayItems; L++)
					write_SubPlayItem(pSubPath.loop_SubPlayItem[L]);

			}
		}

		private void write_AppInfoPlayList(CParseMoviePlayList.AppInfoPlayList pAppInfoPlayList)
		{
			set_integer(pAppInfoPlayList.length);
			set_reservedForFutureUse(pAppInfoPlayList.reserved_for_future_use_1);
			set_byte(pAppInfoPlayList.playList_playback_type);
			// Playback types 2 and 3 carry a playback count in this slot; any other type writes
			// the reserved value instead.
			if(pAppInfoPlayList.playList_playback_type == 2 || pAppInfoPlayList.playList_playback_type == 3)
				set_integer(pAppInfoPlayList.sel_playback_count);
			else
				set_reservedForFutureUse(pAppInfoPlayList.sel_reserved_for_future_use);
 
			write_UO_mask_table(ref pAppInfoPlayList.uo_mask_table);


			// Three flags fill bits 15, 14 and 13, and the low 13 bits come from
			// reserved_for_future_use_2. Random access plus lossless bypass, with reserved 0,
			// gives 0xA000.
			ushort oneWord = (ushort)((pAppInfoPlayList.playList_random_access_flag ? 1  : 0) << 15);
			oneWord = (ushort)(oneWord | (uint)((pAppInfoPlayList.audio_mix_app_flag ? 1  : 0) << 14));
			oneWord = (ushort)(oneWord | (uint)((pAppInfoPlayList.lossless_may_bypass_mixer_flag ? 1  : 0) << 13));
			oneWord = (ushort)(oneWord | ((pAppInfoPlayList.reserved_for_future_use_2 & 0x1FFF)));

			set_integer(oneWord);
		}

		/// <summary>
		/// Packs 34 user-operation flags from bit 63 down to bit 30 and fills the low 30 bits from
		/// reserved_for_future_use, so the order of the terms below fixes each flag's bit position.
		/// </summary>
		private void write_UO_mask_table(ref CParseMoviePlayList.UO_mask_table pTable)
		{
			//"1 : true  ,0 : false"
			ulong oneQWord = 0 ;

			oneQWord =  ((ulong)(pTable.reserved_for_menu_call_mask		? 1  : 0) << 63) |
					((ulong)(pTable.reserved_for_title_search_mask		? 1  : 0) << 62) |
					((ulong)(pTable.chapter_search_mask					? 1  : 0) << 61) |
					((ulong)(pTable.time_search_mask					? 1  : 0) << 60) |
					((ulong)(pTable.skip_to_next_point_mask				? 1  : 0) << 59) |
					((ulong)(pTable.skip_back_to_previous_point_mask	? 1  : 0) << 58) |
					((ulong)(pTable.reserved_for_play_FirstPlay_mask	? 1  : 0) << 57) |
					((ulong)(pTable.stop_mask							? 1  : 0) << 56) |
					((ulong)(pTable.pause_on_mask						? 1  : 0) << 55) |
					((ulong)(pTable.reserved_for_pause_off_mask			? 1  : 0) << 54) |
					((ulong)(pTable.still_off_mask						? 1  : 0) << 53) |
					((ulong)(pTable.forward_play_mask					? 1  : 0) << 52) |
					((ulong)(pTable.backward_play_mask					? 1  : 0) << 51) |
					((ulong)(pTable.resume_mask							? 1  : 0) << 50) |
					((ulong)(pTable.move_up_selected_button_mask		? 1  : 0) << 49) |
					((ulong)(pTable.move_down_selected_button_mask		? 1  : 0) << 48) |
					((ulong)(pTable.move_left_selected_button_mask		? 1  : 0) << 47) |
					((ulong)(pTable.move_right_selected_button_mask		? 1  : 0) << 46) |
					((ulong)(pTable.select_button_mask					? 1  : 0) << 45) |
					((ulong)(pTable.activate_button_mask				? 1  : 0) << 44) |
					((ulong)(pTable.select_button_and_activate_mask		? 1  : 0) << 43) |
					((ulong)(pTable.primary_audio_stream_number_change_mask ? 1  : 0) << 42) |
					((ulong)(pTable.reserved_for_PG_textST_change_mask	? 1  : 0) << 41) |
					((ulong)(pTable.angle_number_change_mask			? 1  : 0) << 40) |
					((ulong)(pTable.popup_on_mask						? 1  : 0) << 39) |
					((ulong)(pTable.popup_off_mask						? 1  : 0) << 38) |
					((ulong)(pTable.PG_textST_enable_disable_mask		? 1  : 0) << 37) |
					((ulong)(pTable.PG_textST_stream_number_change_mask ? 1  : 0) << 36) |
					((ulong)(pTable.secondary_video_enable_disable_mask ? 1  : 0) << 35) |
					((ulong)(pTable.secondary_video_stream_number_change_mask ? 1  : 0) << 34) |
					((ulong)(pTable.secondary_audio_enable_disable_mask ? 1  : 0) << 33) |
					((ulong)(pTable.secondary_audio_stream_number_change_mask ? 1  : 0) << 32) |
					((ulong)(pTable.reserved_for_PiP_PG_textST_enable_disable_mask ? 1  : 0) << 31) |
					((ulong)(pTable.PiP_PG_textST_stream_number_change_mask	? 1  : 0) << 30) |
					((ulong)(pTable.reserved_for_future_use & 0x3FFFFFFF));

			set_integer(oneQWord);
		}

		private void write_PlayItem(CParseMoviePlayList.PlayItem pPlayItem)
		{
			const bool True = true;
			int uc;
			CParseMoviePlayList.Clip_entry subClip_entry = null;
			set_integer(pPlayItem.length);
			set_string(pPlayItem.clip_Information_file_name, 5);
			set_string(pPlayItem.clip_codec_identifier, 4);

			// The word holds 11 reserved bits above bit 4, is_multi_angle in bit 4 and
			// connection_condition in the low 4 bits; a multi-angle item with condition 5 gives
			// 0x0015.
			ushort oneWord = (ushort)(((pPlayItem.reserved_for_future_use_1 & 0x7FF) << 5) |
									((pPlayItem.is_multi_angle ? 1 : 0) << 4) |
									(pPlayItem.connection_condition     & 0x0F));

			set_integer(oneWord);

			set_byte(pPlayItem.ref_to_STC_id);
		
			set_integer(pPlayItem.in_time);
			set_integer(pPlayItem.out_time);

			write_UO_mask_table(ref pPlayItem.uo_mask_table);

			// playItem_random_access_flag goes in bit 7 and the reserved bits in the low 7.
			byte oneByte = (byte)(((pPlayItem.playItem_random_access_flag ? 1 : 0) << 7) |
								((pPlayItem.reserved_for_future_use_2 & 0x7F)));

			set_byte(oneByte);
			
			set_byte(pPlayItem.still_mode);

			// A still_mode of 1 puts sel_still_time in this slot; any other mode writes the
			// reserved value.
			if (pPlayItem.still_mode == 1)
				set_integer(pPlayItem.sel_still_time);
			else
				set_reservedForFutureUse(pPlayItem.sel_reserved_for_future_use);


			if (pPlayItem.is_multi_angle == True)                                
			{                                               
		
				set_byte(pPlayItem.multi_clip_entries.number_of_angles);
				// Reserved bits sit above bit 1, is_different_audios is in bit 1 and
				// is_seamless_angle_change in bit 0.
				oneByte = (byte)(
					((pPlayItem.multi_clip_entries.reserved_for_future_use) << 2)  |
					((pPlayItem.multi_clip_entries.is_different_audios ? 1 : 0) << 1)  |
					((pPlayItem.multi_clip_entries.is_seamless_angle_change ? 1 : 0))
					);
				set_byte(oneByte);
			
				// Only number_of_angles - 1 entries are written, matching the size counted in
				// calcSize_PlayItem.
				for (uc = 0; uc < pPlayItem.multi_clip_entries.number_of_angles - 1; uc++)
				{
					subClip_entry = pPlayItem.multi_clip_entries.loop_Angle[uc];
					set_string(subClip_entry.clip_Information_file_name, 5);
					set_string(subClip_entry.clip_codec_identifier, 4);
			
					set_byte(subClip_entry.ref_to_STC_id);
				}
			}

			write_STN_table(ref pPlayItem.stn_table);
		}

		/// <summary>
		/// Each mark is written field by field; setOptionalVal counts 14 bytes per mark when it
		/// derives the mark length.
		/// </summary>
		private void write_PlayListMark(CParseMoviePlayList.PlayListMark pPlayListMark)
		{
			CParseMoviePlayList.PL_Mark pPL_Mark = null;
			
			set_integer(pPlayListMark.length);
			set_integer(pPlayListMark.number_of_PlayList_marks);

			
			for (int I = 0 ; I < pPlayListMark.number_of_PlayList_marks; I++)
			{
				pPL_Mark = pPlayListMark.loop_PL_Mark[I];
				set_reservedForFutureUse(pPL_Mark.reserved_for_future_use);
				set_byte(pPL_Mark.mark_type);
				set_integer(pPL_Mark.ref_to_PlayItem_id);
				set_integer(pPL_Mark.mark_time_stamp);
				set_integer(pPL_Mark.entry_ES_PID);
				set_integer(pPL_Mark.duration);
			}
		}


		/// <summary>
		/// Writes the stream groups in the order calcSize_PlayItem sized them: primary video,
		/// primary audio, PG/textST, IG, secondary audio, secondary video.
		/// </summary>
		private void write_STN_table(ref CParseMoviePlayList.STN_table pTable)
		{
			int I;
			CParseMoviePlayList.Stream pStream = null,pStream_textST = null, pStream_IG = null;
			CParseMoviePlayList.Stream pStream_audio =	null;
			CParseMoviePlayList.Secondary_Audio_Stream pStream_S_audio = null;
			CParseMoviePlayList.Secondary_Video_Stream pStream_S_video = null;

			set_integer(pTable.length);
			set_reservedForFutureUse(pTable.reserved_for_future_use_1);
			set_byte(pTable.number_of_primary_video_stream_entries);
			set_byte(pTable.number_of_primary_audio_stream_entries);
			set_byte(pTable.number_of_PG_textST_stream_entries);
			set_byte(pTable.number_of_IG_stream_entries);
			{
				// The three secondary counts take the top three bytes (bits 63-56, 55-48, 47-40),
				// and the low 28 bits come from reserved_for_future_use_2. With 2 secondary audio
				// and 1 secondary video streams and reserved 0, this gives 0x0201000000000000.
				ulong oneQWord = pTable.reserved_for_future_use_2 & 0x0fffffff;
				oneQWord |= ((ulong)pTable.number_of_secondary_audio_stream_entries << (7*8));
				oneQWord |= ((ulong)pTable.number_of_secondary_video_stream_entries << (6*8));
				oneQWord |= ((ulong)pTable.number_of_PiP_PG_textST_stream_entries_plus << (5*8));

				set_reservedForFutureUse(oneQWord);
			}

			for (I = 0; I < pTable.number_of_primary_video_stream_entries; I++)
			{
				pStream = pTable.loop_primary_video_stream[I];
				write_Stream(pStream);
			}

			for (I=0;I<pTable.number_of_primary_audio_stream_entries;I++)
			{
				pStream_audio = pTable.loop_primary_audio_stream[I];
				write_Stream(pStream_audio);
			}

			for (I=0;I < pTable.number_of_PG_textST_stream_entries + pTable.number_of_PiP_PG_textST_stream_entries_plus ;I++)
			{
				pStream_textST = pTable.loop_PG_textST_stream[I];
				write_Stream(pStream_textST);
			}
 
			for (I=0;I<pTable.number_of_IG_stream_entries;I++)
			{
				pStream_IG = pTable.loop_IG_stream[I];
				write_Stream(pStream_IG);
			}

			for (I = 0;I < pTable.number_of_secondary_audio_stream_entries;I++)
			{
				pStream_S_audio = pTable.loop_secondary_audio_stream[I];
				write_Stream(pStream_S_audio);
				set_byte(pStream_S_audio.comb_primary_audio.number_of_primary_audio_ref_entries);
				set_byte(pStream_S_audio.comb_primary_audio.reserved_for_word_align);

				for (int L=0;L<pStream_S_audio.comb_primary_audio.number_of_primary_audio_ref_entries;L++)
					set_byte(pStream_S_audio.comb_primary_audio.primary_audio_id_ref[L]);

				// An odd reference count gets a zero pad byte, as counted in calcSize_PlayItem.
				if ((pStream_S_audio.comb_primary_audio.number_of_primary_audio_ref_entries % 2) == 1)
					set_byte(0);
			}

			for (I = 0; I < pTable.number_of_secondary_video_stream_entries;I++)
			{
				pStream_S_video = pTable.loop_secondary_video_stream[I];
				write_Stream(pStream_S_video);
				set_byte(pStream_S_video.comb_secondary_audio.number_of_secondary_audio_ref_entries);
				set_byte(pStream_S_video.comb_secondary_audio.reserved_for_word_align);

				for (int L=0;L<pStream_S_video.comb_secondary_audio.number_of_secondary_audio_ref_entries;L++)
					set_byte(pStream_S_video.comb_secondary_audio.secondary_audio_id_ref[L]);

				if ((pStream_S_video.comb_secondary_audio.number_of_secondary_audio_ref_entries % 2) == 1)
					set_byte(0);
			
				set_byte(pStream_S_video.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries);
				set_byte(pStream_S_video.comb_PiP_PG_textST.reserved_for_word_align);

				for (int L=0;L<pStream_S_video.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries;L++)
					set_byte(pStream_S_video.comb_PiP_PG_textST.PiP_PG_textST_id_ref[L]);

				if ((pStream_S_video.comb_PiP_PG_textST.number_of_PiP_PG_textST_ref_entries % 2) == 1)
					set_byte(0);
			}
		}

		/// <summary>
		/// Writes a stream entry whose body depends on its type, then its attributes; a type other
		/// than 1, 2 or 3 writes only the length and type bytes of the entry.
		/// </summary>
		private void write_Stream(CParseMoviePlayList.Stream pStream)
		{
			set_byte(pStream.stream_entry.length);
			set_byte(pStream.stream_entry.type);
	
			// Type 1 puts the main clip PID from bit 48 up and keeps the low 48 bits of
			// sel_1_reserved_for_future_use.
			if (pStream.stream_entry.type == 1)
			{
				//(1 * 8 * 8 - 16)
				ulong oneQWord = ((ulong)pStream.stream_entry.sel_1_ref_to_stream_PID_of_mainClip << (8*6)) |
					(pStream.stream_entry.sel_1_reserved_for_future_use & 0x0000ffffffffffff);

				set_integer(oneQWord);
			}
			else if (pStream.stream_entry.type == 2)
			{
				set_byte(pStream.stream_entry.sel_2_ref_to_SubPath_id);
				set_byte(pStream.stream_entry.sel_2_ref_to_SubClip_entry_id);

				set_integer(pStream.stream_entry.sel_2_ref_to_stream_PID_of_subClip);
				set_reservedForFutureUse(pStream.stream_entry.sel_2_reserved_for_future_use);
			}
			else if (pStream.stream_entry.type == 3)
			{
				// Type 3 puts the SubPath id in the top byte, the main clip PID from bit 40 up and
				// 40 reserved bits below.
				ulong oneQWord = ((ulong)pStream.stream_entry.sel_3_ref_to_SubPath_id << (7*8)) |
					((ulong)pStream.stream_entry.sel_3_ref_to_stream_PID_of_mainClip << (5*8)) |
					(pStream.stream_entry.sel_3_reserved_for_future_use & 0x000000ffffffffff);

				set_integer(oneQWord);
	
			}
	
			set_byte(pStream.stream_attributes.length);
			set_byte(pStream.stream_attributes.stream_coding_type);
			
			// Only the first non-null attribute object, in the order video, audio, PG, IG, textST,
			// is written; if all are null only the length and coding type bytes go out.
			if (pStream.stream_attributes.pVideo != null)
			{
				// video_format fills bits 31-28 and frame_rate bits 27-24; reserved_for_future_use
				// is masked to the low 12 bits.
				uint oneDWord = (uint)(((uint)pStream.stream_attributes.pVideo.video_format << 28) |
				((uint)pStream.stream_attributes.pVideo.frame_rate << 24) |
				(pStream.stream_attributes.pVideo.reserved_for_future_use & 0x0fff));

				set_integer(oneDWord);
			}
			else if (pStream.stream_attributes.pAudio != null)
			{
				// audio_presentation_type goes in the high nibble and sampling_frequency in the
				// low nibble of one byte, followed by a 3-character language code.
				byte oneByte = (byte)((pStream.stream_attributes.pAudio.audio_presentation_type << 4) | (pStream.stream_attributes.pAudio.sampling_frequency & 0x0f));
				set_byte(oneByte);
				set_string(pStream.stream_attributes.pAudio.audio_language_code,3);
			}	
			else if (pStream.stream_attributes.pPG != null)
			{
				set_string(pStream.stream_attributes.pPG.PG_language_code,3);
				set_reservedForFutureUse(pStream.stream_attributes.pPG.reserved_for_future_use);
			}	
			else if (pStream.stream_attributes.pIG != null)
			{
				set_string(pStream.stream_attributes.pIG.IG_language_code,3);
				set_reservedForFutureUse(pStream.stream_attributes.pIG.reserved_for_future_use);
			}
			else if (pStream.stream_attributes.pTextST != null)
			{
				set_byte(pStream.stream_attributes.pTextST.character_code);
				set_string(pStream.stream_attributes.pTextST.textST_language_code,3);
			}	
		}

		private void write_SubPlayItem(CParseMoviePlayList.SubPlayItem pSubPlayItem)
		{
			const bool True = true;
			int sc;
			CParseMoviePlayList.Clip_entry subclip_entry = null;
			set_integer(pSubPlayItem.length);
			set_string(pSubPlayItem.clip_Information_file_name, 5);
			set_string(pSubPlayItem.clip_codec_identifier, 4);

			// Bit 0 holds is_multi_Clip_entries, bits 4-1 hold sp_connection_condition and the
			// reserved bits sit above them; condition 6 without multiple clips gives 0x0C.
			uint oneDWord = (uint)((pSubPlayItem.reserved_for_future_use << 5) |
				((pSubPlayItem.sp_connection_condition & 0xf) << 1) |
				(pSubPlayItem.is_multi_Clip_entries & True ? 1 : 0));

			set_integer(oneDWord);


			set_byte(pSubPlayItem.ref_to_STC_id);

			set_integer(pSubPlayItem.subPlayItem_IN_time);
			set_integer(pSubPlayItem.subPlayItem_OUT_time);
			set_integer(pSubPlayItem.sync_PlayItem_id);
			set_integer(pSubPlayItem.sync_start_PTS_of_PlayItem);


			if (pSubPlayItem.is_multi_Clip_entries == True)
			{
				set_byte((byte)(pSubPlayItem.multi_clip_entries.number_of_Clip_entries));
		
				set_reservedForFutureUse(pSubPlayItem.multi_clip_entries.reserved_for_future_use);

				// number_of_Clip_entries - 1 entries are written, matching the 80 bits per extra
				// clip counted in calcSize_SubPlayItem.
				for (sc = 0; sc < pSubPlayItem.multi_clip_entries.number_of_Clip_entries - 1; sc++)
				{
					subclip_entry = pSubPlayItem.multi_clip_entries.loop_subClip_entry[sc];
				
					set_string(subclip_entry.clip_Information_file_name, 5);
					set_string(subclip_entry.clip_codec_identifier, 4);
					set_byte(subclip_entry.ref_to_STC_id);
				}
			}
		}

		/// <summary>
		/// Sums the file size in bytes from the lengths set by setOptionalVal, adding 4 bytes for
		/// each section's length field and 2 bytes per padding word; it returns false above 614400
		/// bytes.
		/// </summary>
		private bool checkDBSize(ref CParseMoviePlayList.DBData pDBData)
		{
			uint db_size = 0;

			//file_type 文字数4
			//バージョン番号 文字数4
			db_size += 4 + 4;

			//プレイリスト開始アドレス(32bit)
			db_size += 4;
			//プレイリストマーク開始アドレス(32bit)
			db_size += 4;
			//_extしたデータ開始アドレス(32bit)
			db_size += 4;

			//reserved(予約) for data base info
			db_size += 20;

			//AppInfo プレイリスト
			db_size +=  4;
			db_size +=	pDBData.appInfoPlayList.length;
			db_size += (uint)(pDBData.loop_Padding_word_1.Count * 2);

			//プレイリストの大きさ(32bit)
			db_size += 4;
			db_size +=  pDBData.playList.length;
			db_size += (uint)(pDBData.loop_Padding_word_2.Count * 2);

			//プレイリストマークの大きさ(32bit)
			db_size +=  4;
			db_size +=  pDBData.playListMark.length;
			db_size += (uint)(pDBData.loop_Padding_word_3.Count * 2) ;

			// The extension is counted when it is present, as write writes it then.
			if (pDBData.pExtension_data != null)
			{
				//_extオブジェクト(32bit)
				db_size += 4;
				db_size += pDBData.pExtension_data.GetDBData().length;
			}

			db_size += (uint)(pDBData.loop_Padding_word_4.Count * 2);

			if (db_size > 614400)
				return false;


			return true;
		}

		/// <summary>
		/// Counts the clips used by the main path: a multi-angle item adds number_of_angles and any
		/// other item adds 1, so the items [single, 3 angles] give 4.
		/// </summary>
		private int getMainPathClipCount(ref CParseMoviePlayList.DBData pDBData)
		{
			const bool True = true;
			int countNUm = 0;

			CParseMoviePlayList.PlayItem pPlayItem;

			for (int i = 0;i < pDBData.playList.number_of_PlayItems;i++)
			{
				pPlayItem = pDBData.playList.loop_PlayItem[i];

				if (pPlayItem.is_multi_angle == True)
					countNUm += pPlayItem.multi_clip_entries.number_of_angles;
				else
					countNUm++;

			}

			return countNUm;
		}

		/// <summary>
		/// Counts clips across all sub paths the same way: number_of_Clip_entries for a multi-clip
		/// sub play item, 1 otherwise.
		/// </summary>
		private int getSubPathClipCount(ref CParseMoviePlayList.DBData pDBData)
		{
			const bool True = true;
			int countNUm = 0;
			CParseMoviePlayList.SubPlayItem pSubPitem;
			CParseMoviePlayList.SubPath pSubPath = null;

			for (int i = 0 ; i < pDBData.playList.number_of_SubPaths ; i++) 
			{
				pSubPath = pDBData.playList.loop_SubPath[i];

				for (int j = 0 ; j < pSubPath.number_of_SubPlayItems ; j++)
				{
					pSubPitem = pSubPath.loop_SubPlayItem[j];

					if (pSubPitem.is_multi_Clip_entries == True )
						countNUm += pSubPitem.multi_clip_entries.number_of_Clip_entries;
					else
						countNUm++;
				}
			}
			return countNUm;
		}
	}
}
