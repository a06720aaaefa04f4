/*
 * Builds index.bdmv from a parsed CParseIndex.DBData and writes it through the base class.
 * Generate first fills in any lengths and addresses left at zero. It then sums the byte size of
 * every part and stops above 102400 bytes before handing write to generateDB. write emits the
 * header, AppInfoBDMV, Indexes2 and three runs of padding words, with the extension data between
 * the second and third runs when it is present. write_Indexes2 and write_TitleObj pack bit fields
 * into whole words before each set_integer call.
 */
using System;
using MuxCommon;

namespace DBComp.dBparse
{
	/// <summary>
	/// indexファイルの生成
	/// </summary>
	internal class CGenerateIndex : CGenerateBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pED">Error表示委譲関数ポインタ</param>
		/// <param name="pWD">Warning表示委譲関数ポインタ</param>
		public CGenerateIndex(ErrorDelegate pED, WarningDelegate pWD)
			: base(pED, pWD)
		{
		}

		/// <summary>
		/// index.bdmvの生成: fills the lengths and addresses left 0, checks the size and writes
		/// the file.
		/// </summary>
		/// <param name="pDBData">ファイルに書き込むデータへの参照</param>
		/// <param name="pFileName">出力ファイル名</param>
		public bool Generate(ref CParseIndex.DBData pDBData, string pFileName)
		{
			CParseIndex.DBData dbData;

			// Must run before checkDBSize, which reads appInfoBDMV.length and indexes2.length;
			// left at 0, they would be counted as empty.
			setOptionalVal(ref pDBData);
			if (!checkDBSize(ref pDBData))
			{
				ThrowMuxErr(MuxStatusCode.MUXERR_FAILED, pFileName + " would be larger than 102400 bytes");
			}
			// An anonymous method cannot capture a ref parameter, so the delegate writes from this
			// local copy, which already holds the filled-in values.
			dbData = pDBData;
			generateDB(pFileName, delegate { write(ref dbData); });
			return true;
		}

		#region メンバ関数
		/// <summary>
		/// 設定値以外への初期化データのセット
		/// </summary>
		/// <param name="pDBData">初期化データへの参照</param>
		private void setOptionalVal(ref CParseIndex.DBData pDBData)
		{
			if (pDBData.indexes_start_address == 0)							// アドレスの指定がなければ
				pDBData.indexes_start_address = (UInt32)(pDBData.loop_Padding_word_1.Count * 2 + 78);
			if (pDBData.appInfoBDMV.length == 0)
				pDBData.appInfoBDMV.length = 34;
			if (pDBData.indexes2.length == 0)
			{
				// Counted in bits: 96 each for the first-playback and top-menu entries, 16 for the
				// title count and 96 per title, then shifted down to bytes; two titles give 400
				// bits, which is 50 bytes.
				pDBData.indexes2.length += 96;
				pDBData.indexes2.length += 96;
				pDBData.indexes2.length += 16;
				pDBData.indexes2.length += pDBData.indexes2.number_of_Titles * 96u;
				pDBData.indexes2.length >>= 3;
			}
			// Set only when an extension exists; with no padding and two titles it is 78 + 50 + 4
			// = 132.
			if (pDBData.extensionData_start_address == 0 && pDBData.pExtension_data != null)
				pDBData.extensionData_start_address = pDBData.indexes_start_address + pDBData.indexes2.length
				+ 4 + (UInt32)(pDBData.loop_Padding_word_2.Count * 2);
		}

		/// <summary>
		/// データの書き込み
		/// </summary>
		/// <param name="pDBData">ファイルに書き込むデータへの参照</param>
		private void write(ref CParseIndex.DBData pDBData)
		{
			// The field order here must match the offsets setOptionalVal computes and the sizes
			// checkDBSize adds up.
			set_string(pDBData.type_indicator, 4);
			set_string(pDBData.version_number, 4);
			set_integer(pDBData.indexes_start_address);
			set_integer(pDBData.extensionData_start_address);
			set_reservedForFutureUse(pDBData.reserved_for_future_use, 24);

			write_AppInfoBDMV(ref pDBData.appInfoBDMV);

			set_loopPaddingWord(pDBData.loop_Padding_word_1);

			write_Indexes2(ref pDBData.indexes2);

			set_loopPaddingWord(pDBData.loop_Padding_word_2);

			// A null extension writes nothing, and checkDBSize does not count it.
			if (pDBData.pExtension_data != null)
				pDBData.pExtension_data.Generate(this);

			set_loopPaddingWord(pDBData.loop_Padding_word_3);
		}

		/// <summary>
		/// AppInfoBDMVの生成
		/// </summary>
		/// <param name="pAppInfoBDMV">AppInfoBDMVへの参照</param>
		private void write_AppInfoBDMV(ref CParseIndex.AppInfoBDMV pAppInfoBDMV)
		{
			set_integer(pAppInfoBDMV.length);
			set_reservedForFutureUse(pAppInfoBDMV.reserved_for_future_use);
			set_string(pAppInfoBDMV.content_provider_user_data, 32);
		}

		/// <summary>
		/// Indexes2の生成
		/// </summary>
		/// <param name="pIndexes2">Indexes2への参照</param>
		private void write_Indexes2(ref CParseIndex.Indexes2 pIndexes2)
		{
			UInt32 uirsv;
			CParseIndex.Title title = null;

			uirsv = 0;
			set_integer(pIndexes2.length);
			// The 2-bit object type takes bits 31-30, and the reserved value is masked to the low
			// 30 bits so it cannot overwrite the type.
			uirsv = uirsv | ((UInt32)pIndexes2.firstPlayback.firstPlayback_object_type << 30);
			uirsv = uirsv | (pIndexes2.firstPlayback.reserved_for_future_use & 0x3fffffff);
			set_integer(uirsv);
			write_TitleObj(pIndexes2.firstPlayback.firstPlayback_object);
			uirsv = 0;
			uirsv = uirsv | ((UInt32)pIndexes2.topMenu.topMenu_object_type << 30);
			uirsv = uirsv | (pIndexes2.topMenu.reserved_for_future_use & 0x3fffffff);
			set_integer(uirsv);
			write_TitleObj(pIndexes2.topMenu.topMenu_object);
			set_integer(pIndexes2.number_of_Titles);
			for(int i=0; i<pIndexes2.loop_Title.Count; i++)
			{
				title = (CParseIndex.Title)pIndexes2.loop_Title[i];
				// Object type goes in bits 31-30, access type in bits 29-28 and the reserved value
				// in the low 28 bits; each part is masked to its own range.
				uirsv = ((UInt32)title.title_object_type << 30) & 0xc0000000;
				uirsv = uirsv | ((UInt32)title.title_access_type << 28) & 0x30000000;
				uirsv = uirsv | (title.reserved_for_future_use & 0x0fffffff);
				set_integer(uirsv);
				write_TitleObj(title.title_object);
			}
		}

		/// <summary>
		/// TitleObjの生成
		/// </summary>
		/// <param name="title">タイトルへの参照</param>
		private void write_TitleObj(CParseIndex.TitleObj title)
		{
			UInt64 ullrsv;
			UInt16 uirsv;

			CParseIndex.Title_mobj title_mobj = null;
			CParseIndex.Title_bdjo title_bdjo = null;

			ullrsv = 0;
			// Matched by exact runtime type, so an object of any other type, including a subclass,
			// writes nothing.
			if (title.GetType() == typeof(CParseIndex.Title_mobj))
			{
				title_mobj = (CParseIndex.Title_mobj)title;
				// 64-bit word: playback type in bits 63-62, 14 bits of word-align reserve in bits
				// 61-48, the movie object id from bit 32, and the reserved value ORed into the low
				// bits.
				ullrsv = ullrsv | ((UInt64)title_mobj.hdmv_Title_playback_type << 62);
				ullrsv = ullrsv | ((UInt64)(title_mobj.reserved_for_word_align & 0x3fff) << 48);
				ullrsv = ullrsv | ((UInt64)title_mobj.title_mobj_id_ref << 32);
				ullrsv = ullrsv | title_mobj.reserved_for_future_use;
				set_integer(ullrsv);
			}
			else if (title.GetType() == typeof(CParseIndex.Title_bdjo))
			{
				title_bdjo = (CParseIndex.Title_bdjo)title;
				uirsv = 0;
				// 16-bit word with the playback type shifted to bits 15-14 and only the low 6 bits
				// of the reserve kept, followed by a 5-character file name.
				uirsv = (UInt16)(uirsv | (UInt32)(title_bdjo.bdj_Title_playback_type << 14));
				uirsv = (UInt16)(uirsv | (title_bdjo.reserved_for_word_align_1 & 0x3f));
				set_integer(uirsv);
				set_string(title_bdjo.title_bdjo_file_name, 5);
				set_reservedForFutureUse(title_bdjo.reserved_for_word_align_2);
			}
		}

		/// <summary>
		/// データサイズのチェック
		/// </summary>
		/// <param name="pDBData">チェックするDBData構造体への参照</param>
		/// <returns>True:正常終了 false:異常終了</returns>
		private bool checkDBSize(ref CParseIndex.DBData pDBData)
		{
			int dbsize = 0;

			// Each part is counted as its length field plus the length it declares, matching what
			// write emits; padding words count 2 bytes each.
			dbsize += 4;								// type_indicator
			dbsize += 4;								// version_number
			dbsize += 4;								// indexes_start_address
			dbsize += 4;								// extensionData_start_address
			dbsize += 24;								// reserved_for_future_use

			dbsize += 4;								// appInfoBDMV.length
			dbsize += (int)pDBData.appInfoBDMV.length;	// appInfoBDMV

			dbsize += (pDBData.loop_Padding_word_1.Count * 2);

			dbsize += 4;
			dbsize += (int)pDBData.indexes2.length;

			dbsize += (pDBData.loop_Padding_word_2.Count * 2);

			// The extension is counted when it is present, as write writes it then.
			if (pDBData.pExtension_data != null)
			{
				dbsize += 4;							// pExtension_data.length
				dbsize += (int)pDBData.pExtension_data.GetDBData().length;
			}

			dbsize += (pDBData.loop_Padding_word_3.Count * 2);

			// A size of exactly 102400 bytes is still accepted.
			if (dbsize > 100 * 1024)
				return false;
			return true;
		}
		#endregion
	}

}
