using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using FileAllocator;

namespace FileAllocator
{
    public partial class CContentCertFile : CBinFile
    {
        public CContentCertFile(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
            : base(pED, pWD)
        {
        }

        // the layer number taken from the file name must be below the layer count
        private bool CheckLayerNo()
        {
            // A layer-break LBN of zero means a single-layer disc (as in GetHeaderData).
            byte layerCount = (byte)(m_contentHashTable.LayerBreakLBN == 0 ? 1 : 2);
            if (m_layerNo < layerCount) { return true; }
            return CertError(string.Format("The layer number of the file name is not below the layer count ({0}). {1}", layerCount, m_path));
        }

        // Unit_Key_RO.inf of the AACS directory is read into m_UKInf
        private bool CreateUKInfFileObject()
        {
            CAllocationFile pFile = FindFileAACS(CCPInfo.UKInfFileName, false);
            if (pFile == null) {
                return CertError(string.Format("AACS file not found. {0}", CCPInfo.UKInfFileName));
            }
            m_UKInf = new CUKInfFile(ErrDelegate, WngDelegate);
            m_UKInf.SetError(m_pError);
            m_UKInf.SetPath(pFile.FilePath);
            return m_UKInf.ReadInfo();
        }

        // the .cci files of the AACS directory ordered by CPS unit number; null when there is none
        private ArrayList MakeCciFileList()
        {
            return FileAllocatorUtility.MakeCciFileList(m_files);
        }

        // the CCI count equals the CPS unit count of Unit_Key_RO.inf, and the CCI files are the
        // CPS units 1 to that count
        private bool CheckCPSUnitNoAndCci()
        {
            ArrayList cciFiles = MakeCciFileList();
            int count = (cciFiles == null) ? 0 : cciFiles.Count;
            if (count != m_UKInf.GetCPSUnitCount()) {
                return CertError(string.Format("The number of CCI files ({0}) does not match the CPS unit count of {1} ({2}).", count, CCPInfo.UKInfFileName, m_UKInf.GetCPSUnitCount()));
            }
            for (int i = 0; i < count; i++) {
                CAllocationFile pFile = cciFiles[i] as CAllocationFile;
                if (pFile.CpsUnitNo != i + 1) {
                    return CertError(string.Format("The CPS unit numbers of the CCI files are not 1 to {0}. {1}", count, pFile.FileName));
                }
            }
            return true;
        }

        // No manifest file is among the inputs: its hash is 20 zero bytes.
        private bool WriteManifestHash()
        {
            return Write(new byte[20]);
        }

        // SHA-1 of the BD-J root certificate of the CERTIFICATE directory, or 20 zero bytes
        // when the disc has none
        private bool WriteBDJRootCertHash()
        {
            byte[] bHash = new byte[20];
            CAllocationFile pFile = FindFileCert(CCPInfo.BDJRootCertFileName, false);
            if (pFile != null && CreateFileHash(pFile.FilePath, bHash) == false) { return false; }
            return Write(bHash);
        }

        // SHA-1 of the file into hash (20 bytes)
        private bool CreateFileHash(string path, byte[] hash)
        {
            try {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                    SHA1.Create().ComputeHash(fs).CopyTo(hash, 0);
                }
                return true;
            }
            catch (Exception e) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxCommon.MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, path);
            }
            return false;
        }

        // reports an error of the certificate's inputs as the other checks of this class do
        private bool CertError(string errStr)
        {
            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, errStr);
            ThrowMuxErr(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, errStr);
            return false;
        }
    }
}
