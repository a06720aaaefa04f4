/*
 * Builds a binary content certificate in two passes over an existing, non-empty file. ResizeFile
 * first pads the file with zeros or cuts it to a size derived from the stream file count and the
 * CCI files, and records that size on m_allocFile. Update then reads a few fields already in the
 * header, takes hash-unit and clip counts from the content hash table, and writes from offset 0
 * the header, the CCI hashes, zeroed digest entries and a zeroed signature. It then corrects the
 * allocation entry if the length changed. ContentHashTable, Files and AllocFile must be set before
 * either call.
 */
using System;
using System.Collections;
using System.IO;
using FileAllocator;

namespace FileAllocator
{
    public partial class CContentCertFile : CBinFile
    {
        private CContentHashTable m_contentHashTable   = null;
        private CUKInfFile        m_UKInf              = null;
        private System.Collections.ArrayList m_files   = null;
        private CAllocationFile   m_allocFile          = null;
        /// <summary>
        /// Parsed from the file name by GetLayerNo; stays 0 when the name is shorter than 14
        /// characters.
        /// </summary>
        private byte   m_layerNo           = 0;
        /// <summary>
        /// Set to 1 when the hash table's layer break LBN is 0, otherwise to 2.
        /// </summary>
        private byte   m_totalLayerNum     = 0;
        private UInt32 m_TotalNumOfHU      = 0;
        private UInt32 m_NumOfHU_0         = 0;
        private UInt32 m_NumOfHU_1         = 0;
        private UInt16 m_NumOfClipFiles_0  = 0;
        private UInt16 m_NumOfClipFiles_1  = 0;
        /// <summary>
        /// Number of CCI files, which also sizes the header length written by Update.
        /// </summary>
        private UInt16 m_CPSUnitCount      = 0;
        private bool   m_busEncryptionEnabled = false;
        private byte   m_Certificate_Type  = 0;
        /// <summary>
        /// Read from byte 1 of the existing file; Update overwrites only its top bit with the bus
        /// encryption flag.
        /// </summary>
        private byte   m_reserved01        = 0;
        /// <summary>
        /// This field and the next three are read from offset 14 onward and written back at the
        /// same positions, so their values in the file survive the rewrite.
        /// </summary>
        private UInt16 m_Applicant_ID      = 0;
        private UInt32 m_Content_Sequence_Number = 0;
        private UInt16 m_Minimum_CRL_Version = 0;
        private UInt16 m_reserved02        = 0;

        public override void SetPath(string path) { base.SetPath(path); }

        /// <summary>
        /// Missing or empty files are reported through ThrowMuxErr. Any step that fails returns
        /// false, and a failed write skips restoring attributes and correcting the size.
        /// </summary>
        public bool Update()
        {
            bool              ret            = false;
            string            errStr         = null;
            FileAttributes    fa             = new FileAttributes();
            bool              exists         = System.IO.File.Exists(m_path);
            // The attributes are saved here and set back only after every write succeeds.
            if (exists) { fa = System.IO.File.GetAttributes(m_path); }
            UInt16            headerSize     = 0;
            FileInfo          fi             = new FileInfo(m_path);
            if (exists == false || fi.Length == 0) {
                errStr = string.Format("File is not found, or File length is 0. {0}", m_path);
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, errStr);
                ThrowMuxErr(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, errStr);
                return false;
            }

            // Must run before CheckLayerNo and before the layer-0 or layer-1 counts are chosen
            // below.
            GetLayerNo();

            if (CheckLayerNo() == false)  { return false; }
            if (GetHeaderData() == false) { return false; }
            // The header is read before OpenWrite, so the values taken from the old file are in
            // memory before writing starts.
            if (ReadHeaderData() == false){ return false; }

            // With OpenOrCreate an existing file is not truncated, so any bytes after the last
            // write keep their old values.
            if (OpenWrite(FileMode.OpenOrCreate, false) == false) { return false; }

            UInt32 numOfHU         = 0;
            UInt16 numOfClipFiles  = 0;

            // Layer 0 uses the layer-0 counts, and any other layer number uses the layer-1 counts.
            if (m_layerNo == 0)
            {
                numOfHU        = m_NumOfHU_0;
                numOfClipFiles = m_NumOfClipFiles_0;
            }
            else
            {
                numOfHU        = m_NumOfHU_1;
                numOfClipFiles = m_NumOfClipFiles_1;
            }

            // Twenty bytes per CPS unit plus 42, so 3 CCI files give 3 * 20 + 42 = 102.
            headerSize = (UInt16)(m_CPSUnitCount * 20 + 42);

            // バス暗号化しているかどうか
            if (m_busEncryptionEnabled == true) { m_reserved01 = (byte)(m_reserved01 |  0x80); }
            else                                { m_reserved01 = (byte)(m_reserved01 & ~0x80); }


            // The fields go out in this order from offset 0, and && stops at the first write that
            // returns false.
            if (Write(m_Certificate_Type)         &&
                Write(m_reserved01)        &&
                Write(m_TotalNumOfHU)      &&
                Write(m_totalLayerNum)     &&
                Write(m_layerNo)           &&
                Write(numOfHU)             &&
                Write(numOfClipFiles)      &&
                Write(m_Applicant_ID)      &&
                Write(m_Content_Sequence_Number) &&
                Write(m_Minimum_CRL_Version)     &&
                Write(m_reserved02)              &&
                Write(headerSize)                &&
                WriteManifestHash()              &&
                WriteBDJRootCertHash()           &&
                Write(m_CPSUnitCount)            &&
                WriteCciHash()                   &&
                WriteContentHashTableDigest()    &&
                WriteSignatureData()
                )
            {
                ret= true;
            }

            // The file is closed on success and on failure, before attributes or size are touched.
            Close();

            if (ret == true) {
                System.IO.File.SetAttributes(m_path, fa);

                // The allocation entry is updated to the real length when it differs from the size
                // recorded earlier.
                if (ResetFileSize() == false) {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Pads the file with zeros, or truncates it, to its final size before Update fills it in.
        /// The size is 8 bytes per unit counted by FileAllocatorUtility.CountStreamFiles, plus 20
        /// bytes per CCI file, plus 108 bytes.
        /// </summary>
        public bool ResizeFile(UInt32 layerBreakFileID)
        {
            bool   ret        = true;
            string errStr     = null;
            UInt32 addSize    = 0;
            int    existSize  = 0;
            int    fileSize   = 0;
            int    diff       = 0;
            byte[] bData      = null;
            FileInfo fi       = null;

            if (System.IO.File.Exists(m_path) == false) {
                errStr = string.Format("File is not found. {0}", m_path);
                ret = false;
            }
            fi = new FileInfo(m_path);
            // The length check is skipped when the file is missing, since FileInfo.Length would
            // throw for a file that does not exist.
            if (ret == true && fi.Length == 0) {
                errStr = string.Format("File length is 0. {0}", m_path);
                ret = false;
            }
            if (ret == false) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, errStr);
                ThrowMuxErr(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, errStr);
                return false;
            }

            // The layer number must be known before stream files are counted for that layer.
            GetLayerNo();
            ret = CreateUKInfFileObject();
            if (ret == false) { return false; }
            ArrayList cciFiles = MakeCciFileList();
            addSize  = (UInt32)(FileAllocatorUtility.CountStreamFiles(m_files, layerBreakFileID, m_layerNo) * 8);
            // For example, 10 counted stream files and 2 CCI files give 80 + 40 + 108 = 228 bytes.
            addSize += (UInt32)cciFiles.Count * 20 + 108;
            fileSize = (int)addSize;
            existSize = (int)fi.Length;
            // A positive difference appends zeros, a negative one keeps only the first fileSize
            // bytes, and zero leaves the file as it is but still records the size.
            diff = fileSize - existSize;
            if (diff > 0) { // 拡張
                bData = new byte[diff];
                bData.Initialize();
                ret = OpenWrite(FileMode.Append, false);
                if (ret == true) { ret = Write(bData); }
                Close();
            } else if (diff < 0) { // 縮小
                // The kept prefix is read into memory first, because the file is reopened for
                // writing afterwards.
                ret = OpenRead();
                if (ret == true) {
                    bData = ReadBytes((UInt32)fileSize);// sizeはdiffではない
                    if (bData == null) { ret = false; }
                }
                Close();
                if (ret == true) {
                    ret = OpenWrite(FileMode.OpenOrCreate, false);
                    if (ret == true) { ret = Write(bData); }
                }
                Close();
            }
            if (ret == true) {
                // The recorded size is the computed size, not a fresh measurement of the file.
                m_allocFile.FileSize = (UInt32)fileSize;
                // The attributes come from the FileInfo state taken before the writes, so the
                // earlier attributes are put back.
                FileAttributes fa = fi.Attributes;
                File.SetAttributes(m_path, fa);
            }
            return ret;
        }

        public CContentHashTable ContentHashTable
        {
            get { return m_contentHashTable;}
            set { m_contentHashTable = value;}
        }

        /// <summary>
        /// Write-only list, searched by the file lookups and passed to CountStreamFiles.
        /// </summary>
        public System.Collections.ArrayList Files
        {
            set { m_files = value;}
        }

        /// <summary>
        /// Write-only; ResizeFile and ResetFileSize update this entry's size and extent.
        /// </summary>
        public CAllocationFile AllocFile
        {
            set { m_allocFile = value;}
        }

        /// <summary>
        /// Sets bit 7 of the reserved byte that Update writes.
        /// </summary>
        public bool BusEncryptionEnabled {
            get { return m_busEncryptionEnabled; }
            set { m_busEncryptionEnabled = value; }
        }

        /// <summary>
        /// Reads characters 7 to 9 of the file name as a decimal number, so a 14-character name
        /// with 001 there gives layer 1. Shorter names leave the layer unchanged, and non-numeric
        /// text or a value above 255 makes Convert.ToByte throw.
        /// </summary>
        private void GetLayerNo()
        {
            string file = Path.GetFileName(m_path);
            if (file.Length < 14) { return; }
            string layerNo = file.Substring(7, 3);
            m_layerNo = Convert.ToByte(layerNo);
        }

        /// <summary>
        /// Copies the counts from m_contentHashTable, which must be set, then sets the layer count
        /// and the CPS unit count from the CCI file list. It fails if the UK inf object cannot be
        /// created or CheckCPSUnitNoAndCci fails.
        /// </summary>
        private bool GetHeaderData()
        {
            m_TotalNumOfHU     = m_contentHashTable.TotalNumOfHU;
            m_NumOfHU_0        = m_contentHashTable.NumOfHU_0;
            m_NumOfHU_1        = m_contentHashTable.NumOfHU_1;
            m_NumOfClipFiles_0 = m_contentHashTable.NumOfClipFiles_0;
            m_NumOfClipFiles_1 = m_contentHashTable.NumOfClipFiles_1;

            if (m_contentHashTable.LayerBreakLBN == 0) {
                m_totalLayerNum = 1;
            } else {
                m_totalLayerNum = 2;
            }
            if (CreateUKInfFileObject() == false) { return false; }
            if (CheckCPSUnitNoAndCci()  == false) { return false; }

            ArrayList pCciFiles = MakeCciFileList();
            m_CPSUnitCount = (UInt16)pCciFiles.Count;

            return true;
        }

        /// <summary>
        /// Reads only the fields the file is long enough to hold and keeps the defaults for the
        /// rest. Byte 0 is the certificate type and byte 1 the reserved byte. It then seeks to
        /// offset 14 for the applicant ID (2 bytes), the sequence number (4), the CRL version (2)
        /// and the second reserved word (2), so a file of 16 to 19 bytes yields only the applicant
        /// ID.
        /// </summary>
        private bool ReadHeaderData()
        {
            if (OpenRead() == false) { return false; }

            bool ret = true;
            long length = m_fs.Length;

            if (length >= 1) {
                byte[] b = ReadBytes(1);
                if (b == null) { ret = false; }
                else {
                    m_Certificate_Type = b[0];
                }
            }
            if (length >= 2) {
                byte[] b = ReadBytes(1);
                if (b == null) { ret = false; }
                else {
                    if (ret == true) { m_reserved01 = b[0]; }
                }
            }
            if (length >= 16) {
                if (ret == true) {
                    ret = Seek(14);
                    if (ret == true) { ret = Read16(ref m_Applicant_ID); }
                }
            }
            if (length >= 20) {
                if (ret == true) { ret = Read32(ref m_Content_Sequence_Number); }
            }
            if (length >= 22) {
                if (ret == true) { ret = Read16(ref m_Minimum_CRL_Version); }
            }
            if (length >= 24) {
                if (ret == true) { ret = Read16(ref m_reserved02); }
            }

            Close();
            return ret;
        }

        /// <summary>
        /// Returns the first entry with this exact name in an AACS directory whose backup flag
        /// equals back, or null.
        /// </summary>
        private CAllocationFile FindFileAACS(string name, bool back)
        {
            int count = m_files.Count;
            for (int i = 0; i < count; i++)
            {
                CBaseFile pFile = m_files[i] as CBaseFile;
                if (pFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE) {
                    if (string.Compare(pFile.FileName, name) == 0) {
                        CAllocationFile cf = pFile as CAllocationFile;
                        CAllocationDirectory cd = cf.ParentDir as CAllocationDirectory;
                        if (cd.IsAACSDirectory && cd.IsBackUpDirectory == back) {
                            return cf;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as FindFileAACS, but the parent must be a certificate directory.
        /// </summary>
        private CAllocationFile FindFileCert(string name, bool back)
        {
            int count = m_files.Count;
            for (int i = 0; i < count; i++)
            {
                CBaseFile pFile = m_files[i] as CBaseFile;
                if (pFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE) {
                    if (string.Compare(pFile.FileName, name) == 0) {
                        CAllocationFile cf = pFile as CAllocationFile;
                        CAllocationDirectory cd = cf.ParentDir as CAllocationDirectory;
                        if (cd.IsCertDirectory && cd.IsBackUpDirectory == back) {
                            return cf;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes one 20-byte entry per CCI file in list order, passing the same buffer to
        /// CreateFileHash for each file. A null list is an error, while an empty list writes
        /// nothing.
        /// </summary>
        private bool WriteCciHash()
        {
            ArrayList cciFiles = MakeCciFileList();
            if (cciFiles == null) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "There is no CCI File.");
                ThrowMuxErr(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, "There is no CCI File.");
                return false;
            }

            byte[] bHash = new byte[20];
            bHash.Initialize();
            for (int i=0; i<cciFiles.Count; i++)
            {
                CAllocationFile pFile = cciFiles[i] as CAllocationFile;
                if (CreateFileHash(pFile.FilePath, bHash) == false) { return false; }
                if (Write(bHash) == false) { return false; }
            }
            return true;
        }

        // Content Hash Table Digest の書き込み
        private bool WriteContentHashTableDigest()
        {
            UInt32 i, n;
            UInt16 numOfClipFiles;
            byte[] bContentHashTableDigest = new byte[8];
            bContentHashTableDigest.Initialize();

            // Writes one zeroed 8-byte entry per clip file of this layer, so 4 clip files give 32
            // bytes.
            if (m_layerNo == 0) { numOfClipFiles = m_NumOfClipFiles_0; }
            else                { numOfClipFiles = m_NumOfClipFiles_1; }

            n = numOfClipFiles;

            for (i=0; i<n; i++) {
                if (Write(bContentHashTableDigest) == false) { return false; }
            }

            return true;
        }

        // 署名データの書き込み
        private bool WriteSignatureData()
        {
            // The signature is 40 zero bytes, written last.
            byte[] bSignature = new byte[40];
            bSignature.Initialize();
            
            return Write(bSignature);
        }

        /// <summary>
        /// Does nothing when the recorded size already equals the length on disk. Otherwise it
        /// replaces the size and rebuilds the extents as one extent on the first extent's layer and
        /// LBN, with blocks rounded up to 2048-byte sectors: 5000 bytes gives 2 full blocks plus 1,
        /// so 3.
        /// </summary>
        private bool ResetFileSize()
        {
            CAllocationFile alloc  = m_allocFile;
            FileInfo   fi   = new FileInfo(alloc.FilePath);
            if (alloc.FileSize == fi.Length) { return true; }

            string errStr = null;

            alloc.FileSize = fi.Length;
            CExtent extent = alloc.GetExtent(0);
            if (extent == null) {
                errStr = string.Format("File length is 0. {0}", alloc.FilePath);
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, errStr);
                ThrowMuxErr(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, errStr);
                return false;
            }
            UInt32 blkNum = (UInt32)(alloc.FileSize / 2048L);
            if (alloc.FileSize % 2048L != 0) {
                blkNum++;
            }
            alloc.RemoveAllExtent();
            alloc.AddExtent(extent.Layer, extent.LBN, (UInt32)alloc.FileSize, blkNum);
            return true;
        }

        // destractor
        ~CContentCertFile() {}
    }
}
