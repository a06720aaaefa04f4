/*
 * Builds a clip information file from a parsed clip descriptor and writes it out. Generate first
 * runs setOptionalVal, whose calcSize_ helpers total each section's size in bits and fill any zero
 * section length or start address (in bytes) in place. write then emits the header, the sections
 * and the padding words in the same order, through the base class's set_ calls inside generateDB.
 * Afterwards setCalClip copies the clip's EP entry counts and the byte size from getDBSize into
 * the matching clips of the host's play lists. The size sums, the address fill-in and the write
 * order must stay in step, since each start address is the running bit total at that point divided
 * by eight.
 */
namespace DBComp.dBparse
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Security.Permissions;
	
	
	enum FileType {
		
		FileType_m2tsifo = 0,
		
		FileType_seqifo,
		
		FileType_cpilist,
		
		FileType_cpi
	}
	
	internal class CGenerateClipInformation : CGenerateBase {
		
		/// <summary>
		/// Host parser whose GetEpMapPlayLists supplies the play lists that setCalClip updates
		/// after each write.
		/// </summary>
		private CwdxParse cwdx;
		
		public CGenerateClipInformation (CwdxParse pCwdx, MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD) : base(pED, pWD)
		{
			cwdx = pCwdx;
		}
		
		/// <summary>
		/// xxxxx.clpiの生成: fills the lengths and addresses left 0 and writes the file.
		/// </summary>
		public bool Generate (ref CParseClipDescriptor.DBData pDBData, string pFileName)
		{
			CParseClipDescriptor.DBData dbData;
			// Lengths and start addresses must be filled before write runs, because write emits
			// them as they stand and never recomputes them.
			setOptionalVal(ref pDBData);
			dbData = pDBData;
			// An anonymous method cannot use a ref parameter, so the filled data is held in a
			// local for the write delegate.
			generateDB(pFileName, delegate { write(ref dbData); });
			// Runs after setOptionalVal so that getDBSize sees the filled section lengths; the
			// clip name is the file name without its extension, e.g. 00001 for 00001.clpi.
			setCalClip(ref pDBData, System.IO.Path.GetFileNameWithoutExtension(pFileName));
			// The result is true on every path through this method.
			return true;
		}
		
		/// <summary>
		/// Gives every entry of this clip in the host's play list tables the clip's EP coarse and
		/// fine entry counts (over all its stream PIDs) and the size of the written file.
		/// </summary>
		private void setCalClip (ref CParseClipDescriptor.DBData pDBData, string pClipName)
		{
			uint uiCoarse = 0;
			uint uiFine = 0;
			// Byte size of the file, taken from the section lengths that are already filled.
			uint uiSize = getDBSize(ref pDBData);
			CalPlayList[] pPlayLists = cwdx.GetEpMapPlayLists();
			// With no play lists, nothing is updated.
			if ((pPlayLists == null)) {
				return;
			}
			
			// Without CPI data both counts stay 0.
			if ((pDBData.cpi.cpi_data != null)) {
				foreach (CParseClipDescriptor.Stream_PID_entry pEntry in pDBData.cpi.cpi_data.ep_map.loop_stream_PID_entries) {
					uiCoarse = (uiCoarse + pEntry.number_of_EP_coarse_entries);
					uiFine = (uiFine + pEntry.number_of_EP_fine_entries);
				}
			}
			
			foreach (CalPlayList pPlayList in pPlayLists) {
				foreach (CalClip pClip in pPlayList.ClipInPL) {
					// Every clip entry with this name, in all play lists, receives the same three
					// values.
					if ((pClip.ClipName == pClipName)) {
						pClip.CoarseTables = uiCoarse;
						pClip.FineTables = uiFine;
						pClip.FileSize = uiSize;
					}
				}
			}
		}
		
		/// <summary>
		/// Works in bits: cur is the bit offset of the next section, and each start address is that
		/// offset divided by eight, filled only when the descriptor left it 0. An address already
		/// set is kept, while cur still advances by the computed size. The calcSize_ helpers also
		/// fill zero section lengths as a side effect.
		/// </summary>
		private void setOptionalVal (ref CParseClipDescriptor.DBData pDBData)
		{
			// 320 bits is the 40-byte header that write emits first and getDBSize counts: two
			// 4-byte strings, five 32-bit addresses and 12 reserved bytes.
			uint cur = 320;
			
			cur = (cur + calcSize_ClipInfo(ref pDBData.clipInfo));
			cur = (cur + get_loopPaddingWordSize(pDBData.loop_Padding_word_1));
			if ((pDBData.sequenceInfo_start_address == 0)) {
				// Example: a 1440-bit ClipInfo with no padding words gives (320 + 1440) >> 3 =
				// 220.
				pDBData.sequenceInfo_start_address = (cur >> 3);
			}
			
			cur = (cur + calcSize_SequenceInfo(ref pDBData.sequenceInfo));
			cur = (cur + get_loopPaddingWordSize(pDBData.loop_Padding_word_2));
			if ((pDBData.programInfo_start_address == 0)) {
				pDBData.programInfo_start_address = (cur >> 3);
			}
			
			cur = (cur + calcSize_ProgramInfo(ref pDBData.programInfo));
			cur = (cur + get_loopPaddingWordSize(pDBData.loop_Padding_word_3));
			if ((pDBData.CPI_start_address == 0)) {
				pDBData.CPI_start_address = (cur >> 3);
			}
			
			cur = (cur + calcSize_CPI(ref pDBData.cpi));
			cur = (cur + get_loopPaddingWordSize(pDBData.loop_Padding_word_4));
			if ((pDBData.clipMark_start_address == 0)) {
				pDBData.clipMark_start_address = (cur >> 3);
			}
			
			// ClipMark is only its 32-bit length field, since write_ClipMark writes nothing else.
			cur = (cur + 32);
			cur = (cur + get_loopPaddingWordSize(pDBData.loop_Padding_word_5));
			// Without extension data the address is left as given.
			if (((pDBData.extensionData_start_address == 0) 
						&& (null != pDBData.pExtension_data))) {
				pDBData.extensionData_start_address = (cur >> 3);
			}
		}
		
		/// <summary>
		/// Returns ClipInfo's size in bits including its 32-bit length field; length itself counts
		/// only the bytes after that field, hence (cur - 32) &gt;&gt; 3. Example: the fixed 1440
		/// bits alone give a length of 176.
		/// </summary>
		private uint calcSize_ClipInfo (ref CParseClipDescriptor.ClipInfo pClipInfo)
		{
			bool is_ATC_delta = true;
			uint cur = 1440;
			
			// A zero TS type info block length is replaced by 30 before write emits it.
			if ((pClipInfo.TS_type_info_block.length == 0)) {
				pClipInfo.TS_type_info_block.length = 30;
			}
			
			// ATC delta block: a 16-bit header holding the reserved byte and the count, then 112
			// bits for each entry that write_ClipInfo emits.
			if ((pClipInfo.is_ATC_delta == is_ATC_delta)) {
				cur = (cur + 16);
				cur = (cur 
							+ (pClipInfo.atc_delta_info.number_of_ATC_delta_entries * 112u));
			}
			
			// Application type 6 adds the textST font block: a 16-bit header and 48 bits per font
			// file, a 5-character name plus a reserved field.
			if ((pClipInfo.application_type == 6)) {
				cur = (cur + 16);
				cur = (cur 
							+ (pClipInfo.application_type_textST.number_of_font_files * 48u));
			}
			
			if ((pClipInfo.length == 0)) {
				pClipInfo.length = ((cur - 32) 
							>> 3);
			}
			
			return cur;
		}
		
		private uint calcSize_SequenceInfo (ref CParseClipDescriptor.SequenceInfo pSequenceInfo)
		{
			// 48 bits are the 32-bit length and the 16-bit count word. Each ATC sequence adds 48
			// and each STC sequence 112, the fields write_SequenceInfo emits. Example: one ATC
			// sequence with two STC sequences gives 48 + 48 + 224 = 320 bits and a length of 36.
			uint cur = 48;
			CParseClipDescriptor.ATC_sequence atcSequence = null;
			for (uint i = 0; (i < pSequenceInfo.number_of_ATC_sequences); i = (i + 1)) {
				atcSequence = (pSequenceInfo.loop_ATC_sequence[((int)(i))] 
							as CParseClipDescriptor.ATC_sequence);
				cur = (cur + 48);
				cur = (cur 
							+ (atcSequence.number_of_STC_sequences * 112u));
			}
			
			if ((pSequenceInfo.length == 0)) {
				pSequenceInfo.length = ((cur - 32) 
							>> 3);
			}
			
			return cur;
		}
		
		private uint calcSize_ProgramInfo (ref CParseClipDescriptor.ProgramInfo pProgramInfo)
		{
			uint cur = 48;
			CParseClipDescriptor.Program_sequence programSequence = null;
			CParseClipDescriptor.Stream_in_ps streamInPs = null;
			uint codingInfoSize;
			// Each program sequence adds 64 bits: its 32-bit start SPN and the packed PID, count
			// and reserved word.
			cur = (cur 
						+ (pProgramInfo.number_of_program_sequences * 64u));
			for (uint i = 0; (i < pProgramInfo.number_of_program_sequences); i = (i + 1)) {
				programSequence = (pProgramInfo.loop_program_sequences[((int)(i))] 
							as CParseClipDescriptor.Program_sequence);
				// Each stream adds 32 bits for its PID and the length/type word of its coding
				// info, ahead of the coding info body.
				cur = (cur 
							+ (programSequence.number_of_streams_in_ps * 32u));
				for (uint j = 0; (j < programSequence.number_of_streams_in_ps); j = (j + 1)) {
					streamInPs = (programSequence.loop_stream_in_ps[((int)(j))] 
								as CParseClipDescriptor.Stream_in_ps);
					// Every branch gives a 160-bit coding info body, whatever the stream kind.
					if ((streamInPs.streamCodingInfo.pVideo != null)) {
						codingInfoSize = 160;
					}
					else {
						if ((streamInPs.streamCodingInfo.pAudio != null)) {
							codingInfoSize = 160;
						}
						else {
							if ((streamInPs.streamCodingInfo.pPG != null)) {
								codingInfoSize = 160;
							}
							else {
								if ((streamInPs.streamCodingInfo.pIG != null)) {
									codingInfoSize = 160;
								}
								else {
									codingInfoSize = 160;
								}
							}
						}
					}
					
					cur = (cur + codingInfoSize);
					// The coding info length counts the bytes after its own length byte, the 8-bit
					// coding type plus the body: (160 + 16 - 8) >> 3 = 21.
					if ((streamInPs.streamCodingInfo.length == 0)) {
						streamInPs.streamCodingInfo.length = 
								((byte)((((codingInfoSize + 16) 
											- 8) >> 3)));
					}
				}
			}
			
			if ((pProgramInfo.length == 0)) {
				pProgramInfo.length = ((cur - 32) 
							>> 3);
			}
			
			return cur;
		}
		
		private uint calcSize_CPI (ref CParseClipDescriptor.CPI pCPI)
		{
			// Starts with the 32-bit length field; without CPI data that is the whole section and
			// length stays as given.
			uint cur = 32;
			CParseClipDescriptor.EP_map epMap = null;
			uint j;
			CParseClipDescriptor.EP_map_for_one_stream_PID_entry mapEntry = null;
			if ((pCPI.cpi_data != null)) {
				epMap = pCPI.cpi_data.ep_map;
				// 32 bits for the CPI type word and the EP map word holding the PID entry count.
				cur = (cur + 32);
				// Each PID entry has a 64-bit packed header and a 32-bit map start address in the
				// first table, plus a 32-bit fine table start address at the head of its own map,
				// as write_CPI and write_EP_map_for_one_stream_PID emit them.
				cur = (cur 
							+ (epMap.number_of_stream_PID_entries * 96u));
				cur = (cur 
							+ get_loopPaddingWordSize(epMap.loop_Padding_word));
				cur = (cur 
							+ (epMap.number_of_stream_PID_entries * 32u));
				for (j = 0; (j < epMap.number_of_stream_PID_entries); j = (j + 1)) {
					mapEntry = (epMap.loop_EP_map_for_one_stream_PID[((int)(j))] 
								as CParseClipDescriptor.EP_map_for_one_stream_PID_entry);
					// Coarse entries are 64 bits and fine entries 32 bits each, plus the padding
					// words between the two tables, matching write_EP_map_for_one_stream_PID.
					cur = (cur 
								+ ((uint)((mapEntry.ep_map_for_one_stream_PID.loop_EP_coarse_entries.Count 
								* 64) 
								+ (mapEntry.ep_map_for_one_stream_PID.loop_EP_fine_entries.Count 
								* 32))));
					cur = (cur 
								+ get_loopPaddingWordSize(mapEntry.ep_map_for_one_stream_PID.loop_Padding_word));
					cur = (cur 
								+ get_loopPaddingWordSize(mapEntry.loop_Padding_word));
				}
			}
			
			if (((pCPI.length == 0) 
						&& (pCPI.cpi_data != null))) {
				pCPI.length = ((cur - 32) 
							>> 3);
			}
			
			return cur;
		}
		
		/// <summary>
		/// Emits fields in the order setOptionalVal counted them; any change here must be matched
		/// there and in getDBSize, or the start addresses point at the wrong bytes.
		/// </summary>
		private void write (ref CParseClipDescriptor.DBData pDBData)
		{
			set_string(pDBData.type_indicator, 4);
			set_string(pDBData.version_number, 4);
			set_integer(pDBData.sequenceInfo_start_address);
			set_integer(pDBData.programInfo_start_address);
			set_integer(pDBData.CPI_start_address);
			set_integer(pDBData.clipMark_start_address);
			set_integer(pDBData.extensionData_start_address);
			set_reservedForFutureUse(pDBData.reserved_for_future_use, 12);
			write_ClipInfo(ref pDBData.clipInfo);
			set_loopPaddingWord(pDBData.loop_Padding_word_1);
			write_SequenceInfo(ref pDBData.sequenceInfo);
			set_loopPaddingWord(pDBData.loop_Padding_word_2);
			write_ProgramInfo(ref pDBData.programInfo);
			set_loopPaddingWord(pDBData.loop_Padding_word_3);
			write_CPI(ref pDBData.cpi);
			set_loopPaddingWord(pDBData.loop_Padding_word_4);
			write_ClipMark(ref pDBData.clipMark);
			set_loopPaddingWord(pDBData.loop_Padding_word_5);
			// Extension data writes itself through this generator's set_ calls, and only when
			// present, as in the address and size calculations.
			if ((null != pDBData.pExtension_data)) {
				pDBData.pExtension_data.Generate(this);
			}
			
			set_loopPaddingWord(pDBData.loop_Padding_word_6);
		}
		
		private void write_ClipInfo (ref CParseClipDescriptor.ClipInfo pClipInfo)
		{
			bool is_ATC_delta = true;
			ulong oneQWord;
			uint oneDWord;
			ushort oneWord;
			CParseClipDescriptor.ATC_delta_entry atcDelta = null;
			ushort j;
			// Packs 64 bits: length in the high 32, then the 16-bit reserved field, the clip
			// stream type, and the application type in the low byte.
			oneQWord = ((((((ulong)(pClipInfo.length)) 
						<< 32) 
						| (((ulong)(pClipInfo.reserved_for_future_use_1)) 
						<< 16)) 
						| (((ulong)(pClipInfo.clip_stream_type)) 
						<< 8)) 
						| pClipInfo.application_type);
			set_integer(oneQWord);
			// Reserved bits above, the ATC delta flag in bit 0.
			oneDWord = (pClipInfo.reserved_for_future_use_2 << 1);
			oneDWord = (oneDWord | ((pClipInfo.is_ATC_delta == is_ATC_delta)
							 ? 1u : 0u));
			set_integer(oneDWord);
			// Recording rate in the high 32 bits, source packet count in the low 32.
			oneQWord = (((ulong)(pClipInfo.TS_recording_rate)) 
						<< 32);
			oneQWord = (oneQWord | pClipInfo.number_of_source_packets);
			set_integer(oneQWord);
			set_reservedForFutureUse(pClipInfo.reserved_for_future_use_3, 128);
			set_integer(pClipInfo.TS_type_info_block.length);
			set_byte(pClipInfo.TS_type_info_block.validity_flags);
			set_byteArray(pClipInfo.TS_type_info_block.format_identifier);
			set_byteArray(pClipInfo.TS_type_info_block.network_information);
			set_byteArray(pClipInfo.TS_type_info_block.stream_format_name);
			if ((pClipInfo.is_ATC_delta == is_ATC_delta)) {
				// 16-bit header with the reserved byte high and the entry count low; the loop then
				// writes that many entries from the list.
				oneWord = pClipInfo.atc_delta_info.reserved_for_future_use;
				oneWord = ((ushort)(oneWord << 8));
				oneWord = ((ushort)(oneWord | pClipInfo.atc_delta_info.number_of_ATC_delta_entries));
				set_integer(oneWord);
				for (j = 0; (j 
						< pClipInfo.atc_delta_info.number_of_ATC_delta_entries); j = ((ushort)(j + 1))) {
					atcDelta = (pClipInfo.atc_delta_info.loop_ATC_delta_entries[((int)(j))] 
								as CParseClipDescriptor.ATC_delta_entry);
					set_integer(atcDelta.ATC_delta);
					set_string(atcDelta.following_Clip_Information_file_name, 
								5);
					set_string(atcDelta.clip_codec_identifier, 4);
					set_reservedForFutureUse(atcDelta.reserved_for_future_use);
				}
			}
			
			if ((pClipInfo.application_type == 6)) {
				oneWord = pClipInfo.application_type_textST.reserved_for_future_use;
				oneWord = ((ushort)(oneWord << 8));
				oneWord = ((ushort)(oneWord | pClipInfo.application_type_textST.number_of_font_files));
				set_integer(oneWord);
				for (j = 0; (j 
						< pClipInfo.application_type_textST.number_of_font_files); j = ((ushort)(j + 1))) {
					CParseClipDescriptor.Font_file_data fontFile;
					fontFile = (pClipInfo.application_type_textST.loop_font_file_name[((int)(j))] 
								as CParseClipDescriptor.Font_file_data);
					set_string(fontFile.font_file_name, 5);
					set_reservedForFutureUse(fontFile.reserved_for_future_use);
				}
			}
		}
		
		private void write_SequenceInfo (ref CParseClipDescriptor.SequenceInfo pSequenceInfo)
		{
			CParseClipDescriptor.ATC_sequence atcSequence = null;
			CParseClipDescriptor.STC_sequence stcSequence = null;
			// length comes first, as filled by calcSize_SequenceInfo when it was 0.
			set_integer(pSequenceInfo.length);
			ushort j;
			ushort i;
			ushort oneWord = pSequenceInfo.reserved_for_word_align;
			oneWord = ((ushort)(oneWord << 8));
			oneWord = ((ushort)(oneWord | pSequenceInfo.number_of_ATC_sequences));
			set_integer(oneWord);
			for (i = 0; (i < pSequenceInfo.number_of_ATC_sequences); i = ((ushort)(i + 1))) {
				atcSequence = (pSequenceInfo.loop_ATC_sequence[((int)(i))] 
							as CParseClipDescriptor.ATC_sequence);
				set_integer(atcSequence.SPN_ATC_start);
				// STC count in the high byte, offset STC id in the low byte.
				oneWord = atcSequence.number_of_STC_sequences;
				oneWord = ((ushort)(oneWord << 8));
				oneWord = ((ushort)(oneWord | atcSequence.offset_STC_id));
				set_integer(oneWord);
				for (j = 0; (j 
						< atcSequence.number_of_STC_sequences); j = ((ushort)(j + 1))) {
					stcSequence = (atcSequence.loop_STC_sequence[((int)(j))] 
								as CParseClipDescriptor.STC_sequence);
					set_integer(stcSequence.PCR_PID);
					set_integer(stcSequence.SPN_STC_start);
					// Start time in the high 32 bits, end time in the low 32.
					ulong oneQWord = (((ulong)(stcSequence.presentation_start_time)) 
								<< 32);
					oneQWord = (oneQWord | stcSequence.presentation_end_time);
					set_integer(oneQWord);
				}
			}
		}
		
		private void write_ProgramInfo (ref CParseClipDescriptor.ProgramInfo pProgramInfo)
		{
			CParseClipDescriptor.Program_sequence programSequence = null;
			CParseClipDescriptor.Stream_in_ps streamInPs = null;
			set_integer(pProgramInfo.length);
			ushort i;
			ushort j;
			uint oneDWord;
			ushort oneWord = ((ushort)(((pProgramInfo.reserved_for_word_align 
						<< 8) 
						| pProgramInfo.number_of_program_sequences)));
			set_integer(oneWord);
			for (i = 0; (i < pProgramInfo.number_of_program_sequences); i = ((ushort)(i + 1))) {
				programSequence = (pProgramInfo.loop_program_sequences[((int)(i))] 
							as CParseClipDescriptor.Program_sequence);
				set_integer(programSequence.SPN_program_sequence_start);
				// Program map PID from bit 16 up, stream count in bits 8 to 15, reserved byte low.
				oneDWord = ((uint)(((programSequence.program_map_PID 
							<< 16) 
							| (programSequence.number_of_streams_in_ps 
							<< 8)) 
							| programSequence.reserved_for_future_use));
				set_integer(oneDWord);
				for (j = 0; (j 
						< programSequence.number_of_streams_in_ps); j = ((ushort)(j + 1))) {
					streamInPs = (programSequence.loop_stream_in_ps[((int)(j))] 
								as CParseClipDescriptor.Stream_in_ps);
					set_integer(streamInPs.stream_PID);
					write_StreamCodingInfo(ref streamInPs.streamCodingInfo);
				}
			}
		}
		
		private void write_CPI (ref CParseClipDescriptor.CPI pCPI)
		{
			uint i;
			CParseClipDescriptor.EP_map epMap = null;
			CParseClipDescriptor.Stream_PID_entry pidEntry = null;
			ushort oneWord;
			CParseClipDescriptor.EP_map_for_one_stream_PID_entry mapEntry = null;
			set_integer(pCPI.length);
			// A zero length means no CPI data: only the length field is written, which matches the
			// 32 bits calcSize_CPI counts in that case.
			if ((pCPI.length == 0)) {
			}
			else {
				// CPI type keeps only its low 4 bits, with the reserved field shifted above it.
				oneWord = ((ushort)(((pCPI.cpi_data.reserved_for_word_align 
								<< 4) 
								| (pCPI.cpi_data.CPI_type 
								& 15))));
				set_integer(oneWord);
				epMap = pCPI.cpi_data.ep_map;
				oneWord = ((ushort)(((epMap.reserved_for_word_align 
								<< 8) 
								| epMap.number_of_stream_PID_entries)));
				set_integer(oneWord);
				for (i = 0; (i < epMap.number_of_stream_PID_entries); i = (i + 1)) {
					pidEntry = (epMap.loop_stream_PID_entries[((int)(i))] 
								as CParseClipDescriptor.Stream_PID_entry);
					// Packed header: PID from bit 48, reserved from 38, EP stream type from 34,
					// coarse count from 18, and the fine count in the low 18 bits (mask 2^18 - 1 =
					// 262143).
					ulong oneQWord = (((((((ulong)(pidEntry.stream_PID)) 
								<< 48) 
								| (((ulong)(pidEntry.reserved_for_word_align)) 
								<< 38)) 
								| (((ulong)(pidEntry.EP_stream_type)) 
								<< 34)) 
								| (((ulong)(pidEntry.number_of_EP_coarse_entries)) 
								<< 18)) 
								| (pidEntry.number_of_EP_fine_entries 
								& 262143));
					set_integer(oneQWord);
					set_integer(pidEntry.EP_map_for_one_stream_PID_start_address);
				}
				
				// All PID headers come first, then this padding, then each PID's map with its own
				// padding, the layout calcSize_CPI sums.
				set_loopPaddingWord(epMap.loop_Padding_word);
				for (i = 0; (i < epMap.number_of_stream_PID_entries); i = (i + 1)) {
					mapEntry = (epMap.loop_EP_map_for_one_stream_PID[((int)(i))] 
								as CParseClipDescriptor.EP_map_for_one_stream_PID_entry);
					write_EP_map_for_one_stream_PID(ref mapEntry.ep_map_for_one_stream_PID);
					set_loopPaddingWord(mapEntry.loop_Padding_word);
				}
			}
		}
		
		private void write_ClipMark (ref CParseClipDescriptor.ClipMark pClipMark)
		{
			// Only the length field is written, the 32 bits setOptionalVal reserves for ClipMark.
			set_integer(pClipMark.length);
		}
		
		private void write_StreamCodingInfo (ref CParseClipDescriptor.StreamCodingInfo pStreamCodingInfo)
		{
			bool cc_flag = true;
			byte oneByte;
			uint oneDWord;
			// Length byte high, stream coding type low.
			ushort oneWord = ((ushort)(((pStreamCodingInfo.length 
							<< 8) 
							| pStreamCodingInfo.stream_coding_type)));
			set_integer(oneWord);
			if ((pStreamCodingInfo.pVideo != null)) {
				// Video word: format, frame rate and aspect ratio take 4 bits each from bit 28
				// down, 2 reserved bits sit at 18, the cc flag at 17, and the low 17 bits are
				// reserved (mask 2^17 - 1).
				oneDWord = ((uint)(
						((((((pStreamCodingInfo.pVideo.video_format 
							& 15) 
							<< 28) 
							| ((pStreamCodingInfo.pVideo.frame_rate 
							& 15) 
							<< 24)) 
							| ((pStreamCodingInfo.pVideo.aspect_ratio 
							& 15) 
							<< 20)) 
							| ((pStreamCodingInfo.pVideo.reserved_for_future_use_1 
							& 3) 
							<< 18)) 
							| (((pStreamCodingInfo.pVideo.cc_flag 
							& cc_flag) 
							? 1 : 0) 
							<< 17)) 
							| (pStreamCodingInfo.pVideo.reserved_for_future_use_2 
							& 131071)));
				set_integer(oneDWord);
				write_ISRC(ref pStreamCodingInfo.pVideo.isrc);
				set_reservedForFutureUse(pStreamCodingInfo.pVideo.reserved_for_future_use_3);
			}
			else {
				if ((pStreamCodingInfo.pAudio != null)) {
					// Presentation type in the high nibble, sampling frequency in the low nibble.
					oneByte = ((byte)(((pStreamCodingInfo.pAudio.audio_presentation_type 
								<< 4) 
								| (pStreamCodingInfo.pAudio.sampling_frequency 
								& 15))));
					set_byte(oneByte);
					set_string(pStreamCodingInfo.pAudio.audio_language_code, 3);
					write_ISRC(ref pStreamCodingInfo.pAudio.isrc);
					set_reservedForFutureUse(pStreamCodingInfo.pAudio.reserved_for_future_use);
				}
				else {
					if ((pStreamCodingInfo.pPG != null)) {
						set_string(pStreamCodingInfo.pPG.language_code, 3);
						set_reservedForFutureUse(pStreamCodingInfo.pPG.reserved_for_future_use_1);
						write_ISRC(ref pStreamCodingInfo.pPG.isrc);
						set_reservedForFutureUse(pStreamCodingInfo.pPG.reserved_for_future_use_2);
					}
					else {
						if ((pStreamCodingInfo.pIG != null)) {
							set_string(pStreamCodingInfo.pIG.language_code, 3);
							set_reservedForFutureUse(pStreamCodingInfo.pIG.reserved_for_future_use_1);
							write_ISRC(ref pStreamCodingInfo.pIG.isrc);
							set_reservedForFutureUse(pStreamCodingInfo.pIG.reserved_for_future_use_2);
						}
						else {
							set_byte(pStreamCodingInfo.pTextST.character_code);
							set_string(pStreamCodingInfo.pTextST.textST_language_code, 3);
							write_ISRC(ref pStreamCodingInfo.pTextST.isrc);
							set_reservedForFutureUse(pStreamCodingInfo.pTextST.reserved_for_future_use);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes four fixed-width strings of 2, 3, 2 and 5 characters.
		/// </summary>
		private void write_ISRC (ref CParseClipDescriptor.ISRC pISRC)
		{
			set_string(pISRC.country_code, 2);
			set_string(pISRC.copyright_holder, 3);
			set_string(pISRC.recording_year, 2);
			set_string(pISRC.recording_number, 5);
		}
		
		private void write_EP_map_for_one_stream_PID (ref CParseClipDescriptor.EP_map_for_one_stream_PID pEntry)
		{
			uint i;
			CParseClipDescriptor.EP_coarse_entry coarse = null;
			CParseClipDescriptor.EP_fine_entry fine = null;
			// Then the coarse entries, the padding and the fine entries; each coarse entry is 64
			// bits and each fine entry 32, as calcSize_CPI counts them.
			set_integer(pEntry.EP_fine_table_start_address);
			for (i = 0; (i < pEntry.loop_EP_coarse_entries.Count); i = (i + 1)) {
				coarse = (pEntry.loop_EP_coarse_entries[((int)(i))] 
							as CParseClipDescriptor.EP_coarse_entry);
				// ref_to_EP_fine_id from bit 46, the low 14 bits of the coarse PTS at 32, and the
				// low 32 bits of the coarse SPN below.
				ulong oneQWord = (((((ulong)(coarse.ref_to_EP_fine_id)) 
							<< 46) 
							| ((coarse.PTS_EP_coarse 
							& 16383ul) 
							<< 32)) 
							| (coarse.SPN_EP_coarse 
							& 4294967295));
				set_integer(oneQWord);
			}
			
			set_loopPaddingWord(pEntry.loop_Padding_word);
			for (i = 0; (i < pEntry.loop_EP_fine_entries.Count); i = (i + 1)) {
				fine = (pEntry.loop_EP_fine_entries[((int)(i))] 
							as CParseClipDescriptor.EP_fine_entry);
				uint oneDWord;
				oneDWord = ((uint)(
						((((fine.is_angle_change_point 
							? 1 : 0) 
							<< 31) 
							| ((fine.I_end_position_offset 
							& 7) 
							<< 28)) 
							| ((fine.PTS_EP_fine 
							& 2047) 
							<< 17))));
				oneDWord = (oneDWord | (fine.SPN_EP_fine 
						& 131071));
				set_integer(oneDWord);
			}
		}
		
		/// <summary>
		/// Counts bytes, not bits: the 40-byte header, then for each section its 4-byte length
		/// field plus its length, and 2 bytes per padding word. Example: a ClipInfo length of 176
		/// with no padding brings the total to 40 + 4 + 176 = 220, the same as the sequence info
		/// start address setOptionalVal derives.
		/// </summary>
		private uint getDBSize (ref CParseClipDescriptor.DBData pDBData)
		{
			uint uiSize = 0;
			// Two 4-byte strings and five 32-bit start addresses make 28 bytes, before the 12
			// reserved bytes.
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 4);
			uiSize = (uiSize + 12);
			// Each section's 4-byte length field is added apart from its length, which excludes
			// that field.
			uiSize = (uiSize + 4);
			uiSize = (uiSize + pDBData.clipInfo.length);
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_1.Count * 2)));
			uiSize = (uiSize + 4);
			uiSize = (uiSize + pDBData.sequenceInfo.length);
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_2.Count * 2)));
			uiSize = (uiSize + 4);
			uiSize = (uiSize + pDBData.programInfo.length);
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_3.Count * 2)));
			uiSize = (uiSize + 4);
			uiSize = (uiSize + pDBData.cpi.length);
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_4.Count * 2)));
			uiSize = (uiSize + 4);
			uiSize = (uiSize + pDBData.clipMark.length);
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_5.Count * 2)));
			// Extension data is counted when it is present, as write() writes it then.
			if ((null != pDBData.pExtension_data)) {
				uiSize = (uiSize + 4);
				uiSize = (uiSize + pDBData.pExtension_data.GetDBData().length);
			}
			
			uiSize = (uiSize + ((uint)(pDBData.loop_Padding_word_6.Count * 2)));
			return uiSize;
		}
		
		/// <summary>
		/// Stops the runtime from running a finalizer for this object.
		/// </summary>
		public void __dtor() {
			System.GC.SuppressFinalize(this);
		}
	}
}
