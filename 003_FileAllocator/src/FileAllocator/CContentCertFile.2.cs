using System;
using System.Collections;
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
            return this.ReportNotImplemented("CContentCertFile", "CheckLayerNo");
        }

        // Unit_Key_RO.inf of the AACS directory is read into m_UKInf
        private bool CreateUKInfFileObject()
        {
            return this.ReportNotImplemented("CContentCertFile", "CreateUKInfFileObject");
        }

        // the .cci files of the AACS directory ordered by CPS unit number; null when there is none
        private ArrayList MakeCciFileList()
        {
            throw FileAllocatorUtility.NotImplemented("CContentCertFile", "MakeCciFileList");
        }

        // the CCI count equals the CPS unit count of Unit_Key_RO.inf
        private bool CheckCPSUnitNoAndCci()
        {
            return this.ReportNotImplemented("CContentCertFile", "CheckCPSUnitNoAndCci");
        }

        private bool WriteManifestHash()
        {
            return this.ReportNotImplemented("CContentCertFile", "WriteManifestHash");
        }

        private bool WriteBDJRootCertHash()
        {
            return this.ReportNotImplemented("CContentCertFile", "WriteBDJRootCertHash");
        }

        // SHA-1 of the file into hash (20 bytes)
        private bool CreateFileHash(string path, byte[] hash)
        {
            return this.ReportNotImplemented("CContentCertFile", "CreateFileHash");
        }
    }
}
