/*
 * Detects overlapping disk addresses among allocation files. DoCheck gathers every extent of every
 * entry of type FILE_CHAR_FILE into one list, sorts that list by starting LBN, and compares each
 * extent with the one before it. An extent collides when it starts at or before the last block of
 * the previous extent; an error message is then set and checking stops. The file list must be
 * assigned through Files before DoCheck runs.
 */
using System;
using System.Collections;
using FileAllocator;

namespace FileAllocator {

	public partial class CAddressChecker {

		public string m_errMsg;
		private ArrayList m_files;
		private ArrayList m_extents;

		// プロパティ

		public ArrayList Files {
			set {
				m_files = value;
			}
		}

		// 機能

		// アドレスチェック 実行
		public bool DoCheck() {

			//////////////////////////////////////////
			// ファイル群チェック

			// extent を リストに作製
			bool bRet;
			// The stages run in order, each only after the previous one succeeded, because the
			// collision test relies on the sorted list.
			bRet = CreateExtentList();
			if (bRet) {

				// アドレス衝突をチェック
				bRet = CheckAddress();
				if (bRet) {

					// extent のサイズをチェック
					bRet = CheckExtentSize();
				}
			}
			return (bRet);
		}

		private bool CreateExtentList() {

			try {

				// 作業用リストをクリア
				if (0 < m_extents.Count) {
					m_extents.Clear();
				}

				// ファイル群の全ファイルから
				for (int i=0; i<m_files.Count; ++i) {

					// A list entry that is not a CBaseFile yields null here; the resulting
					// exception is caught below, which stores its message and returns false.
					CBaseFile basefile = m_files[i] as CBaseFile;

					// アロケーションファイルならば
					if (basefile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE) {
						CAllocationFile file = basefile as CAllocationFile;

						// 全 extent を
						for (int j=0; j<file.NumOfExtents; ++j) {

							// 作業用リストに積む（後の整列のため）
							m_extents.Add(file.GetExtent(j));
						}
					}

				}

				// 作業用リストを昇順になるように整列
				// （IComparerを継承したクラスを比較オブジェクトとして）
				CAddressCheckerExtentCompare pCompare =
						new CAddressCheckerExtentCompare();
				m_extents.Sort(pCompare);
				return (true);

			} catch (Exception e) {

				m_errMsg = e.Message;
			}
			return (false);
		}

		// アドレス衝突しているかどうかのチェック
		private bool CheckAddress() {

			if (0 >= m_extents.Count) {
				return (true);
			}

			// 前の extent
			CExtent preExtent = m_extents[0] as CExtent;

			// extent 群の要素を前から順番にたどって
			for (int i=1; i<m_extents.Count; ++i) {

				// 今、着目している extent
				CExtent nowExtent = m_extents[i] as CExtent;

				// 前の最後と 今着目している先頭がアドレス的に衝突と判定された
				uint nLast = GetLastLBN(preExtent);
				// A zero on either side skips the test. For example, a previous extent at LBN 100
				// spanning 5000 bytes ends at 102, so a next extent at 102 collides and one at 103
				// does not.
				if ((nLast != 0) &&
					(nowExtent.LBN != 0) &&
					(nowExtent.LBN <= nLast)) {

					// ファイルのアドレスが衝突している旨、2つの extent 情報を
					// メッセージに入れて通知
					SetErrorMsg(preExtent, nowExtent);
					return (false);
				}
				// 次の position を新たな先頭として
				preExtent = nowExtent;
			}
			return (true);
		}

		private uint GetLastLBN(CExtent extent) {

			// null ならばゼロ（テスト部でファイルの情報をクリアして使う場合がある）
			uint nLastLBN = 0;
			// Shifting right by 11 divides by 2048, and the low-bit mask adds one block for any
			// remainder: 5000 bytes give 2 blocks plus 1 for the 904 leftover, so 3 blocks.
			if (extent != null) {

				// サイズを論理ブロック数（2048バイト単位、端数切り上げ）に換算
				uint nBlocks = extent.ExtentLength >> 11;
				if ((extent.ExtentLength & 2047) != 0) {
					nBlocks = nBlocks + 1;
				}
				nLastLBN = nBlocks + extent.LBN - 1;
			}
			return (nLastLBN);
		}
	}
}

/// <summary>
/// Orders extents by ascending LBN for the Sort in CreateExtentList.
/// </summary>
public class CAddressCheckerExtentCompare : IComparer {

	int IComparer.Compare(Object x, Object y) {

		CExtent ex = x as CExtent;
		CExtent ey = y as CExtent;

		// 符号なしの差を int に変換して比較結果とする
		return ((int)(ex.LBN - ey.LBN));
	}
}
