using System;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// MovieObjectファイルの生成
	/// </summary>
	internal class CGenerateMovieObject : CGenerateBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pED">Error表示委譲関数ポインタ</param>
		/// <param name="pWD">Warning表示委譲関数ポインタ</param>
		public CGenerateMovieObject(ErrorDelegate pED, WarningDelegate pWD)
			: base(pED, pWD)
		{
		}

		/// <summary>
		/// MovieObject.bdmvの生成: fills the lengths and addresses left 0, checks the size and
		/// writes the file.
		/// </summary>
		/// <param name="pDBData">ファイルに書き込むデータへの参照</param>
		/// <param name="pFileName">出力ファイル名</param>
		public bool Generate(ref CParseMovieObject.DBData pDBData, string pFileName)
		{
			CParseMovieObject.DBData dbData;

			setOptionalVal(ref pDBData);
			if (!checkDBSize(ref pDBData))
			{
				ThrowMuxErr(MuxStatusCode.MUXERR_FAILED, pFileName + " would be larger than 614400 bytes");
			}
			dbData = pDBData;
			generateDB(pFileName, delegate { write(ref dbData); });
			return true;
		}

		#region メンバ関数
		/// <summary>
		/// 設定値以外への初期化データのセット
		/// </summary>
		/// <param name="pDBData">初期化データへの参照</param>
		private void setOptionalVal(ref CParseMovieObject.DBData pDBData)
		{
			// The lengths below are accumulated in bits, not bytes.
			UInt32 dbsize, dblength;
			int i;
			CParseMovieObject.MovieObject mobj = null;

			dblength            = 0;
			// The derivation runs only when no length was supplied.
			if (pDBData.movieObjects.length == 0)
			{	
				dbsize  = 0;
				// 80 bits covers the length (32), reserved (32) and number_of_mobjs (16) fields.
				dbsize += 80;
				for (i=0; i<pDBData.movieObjects.number_of_mobjs; i++)
				{
					// 32 bits per movie object: the 16-bit terminal-info word plus the 16-bit
					// command count.
					dblength += 32;
					mobj = (CParseMovieObject.MovieObject)pDBData.movieObjects.loop_MovieObject[i];
					// Each navigation command is 12 bytes, which is 96 bits.
					dblength += mobj.number_of_navigation_commands * 12u * 8u;
				}
				dbsize += dblength;
				dbsize += get_loopPaddingWordSize(pDBData.loop_Padding_word_1);
				dbsize += get_loopPaddingWordSize(pDBData.loop_Padding_word_2);
				// Excludes the 32-bit length field, then converts bits to bytes. For example, 1
				// object with 2 commands: dblength = 32 + 192 = 224, and (224 + 48) >> 3 = 34
				// bytes.
				pDBData.movieObjects.length = (dblength + 80 - 32) >> 3;
			}	
			// As in index.bdmv, from the final length: the 40-byte header, the MovieObjects length
			// field and body, then the first padding words.
			if (pDBData.extensionData_start_address == 0 && pDBData.pExtension_data != null)
				pDBData.extensionData_start_address = 40 + 4 + pDBData.movieObjects.length
				+ (UInt32)(pDBData.loop_Padding_word_1.Count * 2);
		}

		/// <summary>
		/// データの書き込み
		/// </summary>
		/// <param name="pDBData">ファイルに書き込むデータへの参照</param>
		private void write(ref CParseMovieObject.DBData pDBData)
		{
			set_string(pDBData.type_indicator, 4);
			set_string(pDBData.version_number, 4);
			// The write order must match the layout that the length and start address were derived
			// from.
			set_integer(pDBData.extensionData_start_address);
			set_reservedForFutureUse(pDBData.reserved_for_future_use, 28);

			write_MovieObjects(ref pDBData.movieObjects);

			set_loopPaddingWord(pDBData.loop_Padding_word_1);

			// A null extension writes nothing. The address stays 0 unless it was set explicitly.
			if (pDBData.pExtension_data != null)
				pDBData.pExtension_data.Generate(this);

			set_loopPaddingWord(pDBData.loop_Padding_word_2);
		}

		/// <summary>
		/// MovieObjectsの生成
		/// </summary>
		/// <param name="pMovieObjects">MovieObjectsへの参照</param>
		private void write_MovieObjects(ref CParseMovieObject.MovieObjects pMovieObjects)
		{
			CParseMovieObject.MovieObject mobj = null;
			int i, j;
			UInt16 uirsv;
			byte[] uarsv = null;

			uirsv = 0;
			set_integer(pMovieObjects.length);
			set_reservedForFutureUse(pMovieObjects.reserved_for_future_use);
			set_integer(pMovieObjects.number_of_mobjs);
			// Iterates over loop_MovieObject.Count, while number_of_mobjs is what was written.
			// Both must agree.
			for (i=0; i<pMovieObjects.loop_MovieObject.Count; i++)
			{
				mobj = (CParseMovieObject.MovieObject)pMovieObjects.loop_MovieObject[i];
				// One 16-bit word: resume flag in bit 15, menu-call mask in bit 14, title-search
				// mask in bit 13, and 13 reserved bits below, masked so they cannot touch the
				// flags.
				uirsv = (UInt16)((mobj.terminalInfo.resume_intention_flag ? 1 : 0) << 15 |
								 (mobj.terminalInfo.menu_call_mask ? 1 : 0) << 14 |
								 (mobj.terminalInfo.title_search_mask ? 1 : 0) << 13 |
								 (mobj.terminalInfo.reserved_for_word_align & ((1 << 13) - 1)));
				set_integer(uirsv);
				set_integer(mobj.number_of_navigation_commands);
				for (j=0; j<mobj.loop_navigation_command.Count; j++)
				{
					uarsv = (byte[])mobj.loop_navigation_command[j];
					// Each command is written as stored. The 12-byte size assumed in
					// setOptionalVal holds only if every array is 12 bytes long.
					set_byteArray(uarsv);
				}
			}
		}

		/// <summary>
		/// データサイズのチェック
		/// </summary>
		/// <param name="pDBData">チェックするDBData構造体への参照</param>
		/// <returns>True:正常終了 false:異常終了</returns>
		private bool checkDBSize(ref CParseMovieObject.DBData pDBData)
		{
			int dbsize = 0;

			dbsize += 4;								// type_indicator
			dbsize += 4;								// version_number
			dbsize += 4;								// extensionData_start_address
			dbsize += 28;								// reserved_for_future_use

			dbsize += 4;								// movieObjects.length
			dbsize += (int)pDBData.movieObjects.length;	// movieObjects

			dbsize += (pDBData.loop_Padding_word_1.Count * 2);

			// The extension is counted when it is present, as write writes it then.
			if (pDBData.pExtension_data != null)
			{
				dbsize += 4;							// ../length
				dbsize += (int)pDBData.pExtension_data.GetDBData().length;
			}

			dbsize += (pDBData.loop_Padding_word_2.Count * 2);

			// 60 * 1024 * 10 = 614400 bytes. Exactly that size still passes.
			if (dbsize > 60 * 1024 * 10)
				return false;
			return true;
		}
		#endregion
	}

}
