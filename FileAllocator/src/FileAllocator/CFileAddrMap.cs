/*
 * Writes a big-endian binary map of files and their extents. Open creates the file, presized if
 * SetFileSize gave a size. WriteNumOfFile writes a 2-byte file count. Then, for each file,
 * WriteFileHeader is followed by one WriteUnit per extent. m_nSequence enforces this order, and
 * m_nUnitNumber numbers the extents within the current file.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace FileAllocator {
    /// <summary>
    /// Creates, optionally presizes, and closes an output file. SetError must be called before Open
    /// or Close can fail.
    /// </summary>
    public class CFileAddrMap {
        /// <summary>
        /// Step counter: 0 is closed, 1 is opened and waiting for the count, and 2 is count
        /// written. Headers and units are accepted only at 2.
        /// </summary>
        private int m_nSequence;
        private FileStream m_pFs;
        private BinaryWriter m_pWriter;
        /// <summary>
        /// Unit index written before each extent. WriteFileHeader resets it to 0, and WriteUnit
        /// increments it after each successful write.
        /// </summary>
        private int m_nUnitNumber;
        private uint m_fileSize;
        private CErrorDetail m_pError;

        public CFileAddrMap() {
            m_nSequence = 0;
            m_pFs = null;
            m_pWriter = null;
            m_nUnitNumber = 0;
            m_fileSize = 0;
            m_pError = null;
        }
        public bool Open(string pFileName) {
            try {
                m_pFs = new FileStream(pFileName, FileMode.Create);

                // SetFileSize must be called before Open for preallocation to take effect.
                if (m_fileSize > 0)
                    m_pFs.SetLength(m_fileSize);

                m_pWriter = new BinaryWriter(m_pFs);
                // Moving to step 1 allows exactly one WriteNumOfFile, which then moves the
                // sequence on to 2.
                m_nSequence = 1;
                return true;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                if (m_pFs != null)
                    m_pFs.Close();
                // m_nSequence stays 0 on failure, so a later Close returns true without touching
                // the null writer.
                m_pFs = null;
            }
            return false;
        }
        public void SetFileSize(uint size) {
            m_fileSize = size;
        }
        public bool Close() {
            if (m_nSequence == 0) return true;

            try {
                // Closing the BinaryWriter also closes the FileStream under it, so the stream
                // needs no separate close.
                m_pWriter.Close();
                m_pFs = null;
                m_pWriter = null;
                m_nSequence = 0;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
        public void SetError(CErrorDetail pError) {
            m_pError = pError;
        }
        // file count: 2 bytes
        public bool WriteNumOfFile(int nNumOfFile) {
            if (m_nSequence != 1) return false;
            try {
                // The count is cut to 16 bits and stored high byte first. For example, 3 is
                // written as bytes 00 03.
                m_pWriter.Write(IPAddress.HostToNetworkOrder((short)nNumOfFile));
                m_nSequence = 2;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
        // file header: len + 4 bytes (path length, path, extent count); the units of the file follow
        public bool WriteFileHeader(int len, string pPath, int nNumOfExtents) {
            if (m_nSequence != 2) return false;
            try {
                m_pWriter.Write(IPAddress.HostToNetworkOrder((short)len));
                // Exactly len bytes of the ASCII-encoded path are written. A len longer than the
                // path throws and is reported as an exception. Non-ASCII characters are encoded as
                // '?'.
                m_pWriter.Write(Encoding.ASCII.GetBytes(pPath), 0, len);
                m_pWriter.Write(IPAddress.HostToNetworkOrder((short)nNumOfExtents));
                m_nUnitNumber = 0;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
        // extent: 10 bytes, the unit number within the file and the inclusive LSN range
        public bool WriteUnit(uint nStartLSN, uint nEndLSN) {
            // Units share step 2 with headers. For example, three calls after a header write unit
            // numbers 0, 1 and 2, each as a 2-byte number followed by two 4-byte LSNs.
            if (m_nSequence != 2) return false;
            try {
                m_pWriter.Write(IPAddress.HostToNetworkOrder((short)m_nUnitNumber));
                // Casting the uint to int keeps the bit pattern, so LSNs above int.MaxValue still
                // write their full 32 bits.
                m_pWriter.Write(IPAddress.HostToNetworkOrder((int)nStartLSN));
                m_pWriter.Write(IPAddress.HostToNetworkOrder((int)nEndLSN));
                m_nUnitNumber++;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
    }
}
