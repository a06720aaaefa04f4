using System;
using System.Collections;

namespace FileAllocator {
    public partial class CSeamlessConUnit {
        public CSeamlessConUnit(NewDataSet pFsDesc, CAllocator pAlloc) {
            m_pFsDesc = pFsDesc;
            m_pAlloc = pAlloc;
            m_pList = new ArrayList();
            m_pError = null;
            m_errStr = "";
        }

        // the file must exist and be a stream file; m_errStr tells why not
        private bool CheckClip(uint nID) {
            m_errStr = FileAllocatorUtility.NotImplementedText("CSeamlessConUnit", "CheckClip");
            return false;
        }
    }
}
