/*
 * Sets up a seamless connection unit over the FS descriptor and the allocator, and checks that a
 * file ID named in a unit is a stream file known to the allocator.
 */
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
            // On success m_errStr is left as it was, so it may still hold the reason from an
            // earlier failed check.
            CAllocationFile pFile = m_pAlloc.FindFile(nID);
            if (pFile == null) {
                m_errStr = string.Format("FileID({0}) in <Seamless_connection_unit> is not in <Physical_dir_struct>.", nID);
                return false;
            }
            if (!pFile.IsStreamFile) {
                m_errStr = string.Format("FileID({0}) in <Seamless_connection_unit> is not a stream file. {1}", nID, pFile.PathInImage);
                return false;
            }
            return true;
        }
    }
}
