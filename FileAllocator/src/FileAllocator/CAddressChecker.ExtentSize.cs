/*
 * Checks the extents in m_extents and builds the text for overlap errors. Each check stops at the
 * first bad extent, leaves its text in m_errMsg and returns false.
 */
using System;
using System.Collections;

namespace FileAllocator {

	public partial class CAddressChecker {

		// 構築
		public CAddressChecker() {

			m_errMsg = "";
			m_files = null;
			m_extents = new ArrayList();
		}

		// extent のサイズをチェック
		private bool CheckExtentSize() {

			for (int i=0; i<m_extents.Count; ++i) {

				CExtent extent = m_extents[i] as CExtent;

				// 1 extent は UDF の上限 0x3FFFF800 バイトまで
				if (extent.ExtentLength > 0x3FFFF800) {
					m_errMsg = String.Format("Extent too long: LBN {0}, {1} bytes.", extent.LBN, extent.ExtentLength);
					return (false);
				}
				// セクタ数はバイト長を 2048 バイト単位に切り上げた数
				if (extent.ExtentSector != ((extent.ExtentLength + 2047) >> 11)) {
					m_errMsg = String.Format("Extent sectors do not match its length: LBN {0}, {1} bytes, {2} sectors.",
						extent.LBN, extent.ExtentLength, extent.ExtentSector);
					return (false);
				}
			}
			return (true);
		}

		// アドレス衝突のメッセージ
		private void SetErrorMsg(CExtent preExtent, CExtent nowExtent) {

			// GetLastLBN gives each extent's end, so the message shows both full ranges.
			m_errMsg = String.Format("Extents overlap: LBN {0} to {1} and LBN {2} to {3}.",
				preExtent.LBN, GetLastLBN(preExtent), nowExtent.LBN, GetLastLBN(nowExtent));
		}
	}
}
