using System;
using System.Collections;

namespace FileAllocator {

	public partial class CAACS1File : MuxCommon.CMuxBase {

		// CPS Unit 番号のチェック
		private bool CheckCpsUnitNo() {
			return this.ReportNotImplemented("CAACS1File", "CheckCpsUnitNo");
		}

		// エクステント情報の設定
		private bool SetExtentInfo() {
			return this.ReportNotImplemented("CAACS1File", "SetExtentInfo");
		}
	}
}
