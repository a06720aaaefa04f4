using System;

namespace FileAllocator {
	public partial class CXmlBase : MuxCommon.CMuxBase {

		// 閉じる
		public bool Close() {

			// Only the reader is released: the document stays, so it can still be saved.
			if (m_xmlReader != null) {
				m_xmlReader.Close();
				m_xmlReader = null;
			}
			return (true);
		}
	}
}
