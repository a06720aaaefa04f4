/*
 * Writes a small binary file holding a layer-count byte followed by per-layer records. Each record
 * has a layer number, a transfer rate, and buffer size, first-AU and last-AU values in network
 * byte order. Calls must run in order: Open, then WriteNumOfLayer once, then WritePicInfo per
 * layer, then Close. m_nSequence enforces this order, with 0 meaning closed, 1 meaning opened and
 * 2 meaning the count has been written. SetError must be called before any call that can fail.
 */
using System;
using System.IO;
using System.Net;
using MuxCommon;

namespace FileAllocator {
    public class CPicFile {
        /// <summary>
        /// Write-order state that gates each method.
        /// </summary>
        private int m_nSequence;
        private FileStream m_pFs;
        private BinaryWriter m_pWriter;
        private uint m_fileSize;
        private CErrorDetail m_pError;
        private MuxDriveType m_driveType;

        public CPicFile() {
            m_nSequence = 0;
            m_pFs = null;
            m_pWriter = null;
            m_fileSize = 0;
            m_pError = null;
            m_driveType = MuxDriveType.UNKNOWN;
        }

        public bool Open(string pFileName) {
            try {
                // FileMode.Create replaces any existing file of the same name.
                m_pFs = new FileStream(pFileName, FileMode.Create);

                // Set by SetFileSize before Open; zero leaves the new file empty.
                if (m_fileSize > 0)
                    m_pFs.SetLength(m_fileSize);

                m_pWriter = new BinaryWriter(m_pFs);
                m_nSequence = 1;
                return true;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                if (m_pFs != null)
                    m_pFs.Close();
                m_pFs = null;
            }
            return false;
        }
        public void SetFileSize(uint size) {
            m_fileSize = size;
        }
        public bool WriteNumOfLayer(byte byNum) {
            if (m_nSequence != 1) return false;
            try {
                m_pWriter.Write(byNum);
                m_nSequence = 2;
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
        public bool WritePicInfo(byte byLayerNumber, byte byTransferRate, uint nFAU, uint nLAU) {
            // WritePicInfo stays at step 2, so it may be repeated once per layer after the layer
            // count. A layer other than 0 or 1 is refused before anything is written.
            if (m_nSequence != 2 || byLayerNumber > 1) return false;
            try {
                m_pWriter.Write(byLayerNumber);
                m_pWriter.Write(byTransferRate);

                if (byLayerNumber == 0) { // Layer0
                    uint nBufSize;
                    // Example: with FAU 10 and LAU 19, the layer-0 size is 10 on BD_RE and 11 on
                    // other drive types.
                    if (m_driveType == MuxDriveType.BD_RE) {
                        nBufSize = nLAU - nFAU + 1;
                    } else {
                        nBufSize = nLAU - nFAU + 2;
                    }
                    nBufSize = (uint)IPAddress.HostToNetworkOrder((Int32)nBufSize);
                    m_pWriter.Write(nBufSize);

                } else if (byLayerNumber == 1) { // Layer1
                    uint nBufSize;
                    nBufSize = nLAU - nFAU + 1;
                    nBufSize = (uint)IPAddress.HostToNetworkOrder((Int32)nBufSize);
                    m_pWriter.Write(nBufSize);
                } else {
                    return false;
                }
                uint nTemp;

                nTemp = nFAU;
                nTemp = (uint)IPAddress.HostToNetworkOrder((Int32)nTemp);
                m_pWriter.Write(nTemp);

                nTemp = nLAU;
                nTemp = (uint)IPAddress.HostToNetworkOrder((Int32)nTemp);
                m_pWriter.Write(nTemp);

            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            return true;
        }
        public bool Close() {
            // Returns true without doing anything if the file was never opened or is already
            // closed.
            if (m_nSequence == 0) return true;

            try {
                // Closing the writer also closes the underlying FileStream.
                m_pWriter.Close();
            } catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                return false;
            }
            m_pFs = null;
            m_pWriter = null;
            m_nSequence = 0;
            return true;
        }
        public void SetError(CErrorDetail pError) {
            m_pError = pError;
        }

        public void SetDriveType(MuxDriveType type) {
            m_driveType = type;
        }
    }
}
