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

			m_errMsg = FileAllocatorUtility.NotImplementedText("CAddressChecker", "CheckExtentSize");
			return (false);
		}

		// アドレス衝突のメッセージ
		private void SetErrorMsg(CExtent preExtent, CExtent nowExtent) {

			m_errMsg = String.Format("Extents overlap: LBN {0} to {1} and LBN {2} to {3}.",
				preExtent.LBN, GetLastLBN(preExtent), nowExtent.LBN, GetLastLBN(nowExtent));
		}
	}
}
