using System;
using System.Collections;
using MuxCommon;

namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイル作成クラス
    /// </summary>
    public partial class CCPTableFile : CBinFile
    {
        #region コンストラクタ

        /// <summary>
        /// クラスのインスタンスを初期化する
        /// </summary>
        public CCPTableFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            this.m_exts = new ArrayList();
            // no digest file: the digest is kept in m_byDigest only
            this.SetHashPath("");
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// CPテーブルファイルを作成する
        /// </summary>
        /// <returns></returns>
        public bool CreateFile()
        {
            // The object is used again for layer 1, so the layer end found for layer 0 is dropped.
            this.m_lastLSNOfLayer = 0;
            this.CreateGeneralBlock();
            this.CreateLocationBlock();
            this.CreateExtentList();
            this.SetLastSectorOfLayer();

            if (!this.OpenWrite(System.IO.FileMode.OpenOrCreate, true))
            {
                return false;
            }
            bool ret = this.WriteHeader() && this.WriteEncBlock();
            this.Close();
            return ret;
        }

        #endregion

        #region privateメソッド

        // Each location is the PSN of the AACS file (false: AACS, true: its backup).
        private uint GetCHTLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.CHTFileName(this.m_layerNo), back));
        }

        private uint GetContentCertLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.ContentCertFileName(this.m_layerNo), back));
        }

        private uint GetCRLLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.CRLFileName, back));
        }

        private uint GetUKInfLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.UKInfFileName, back));
        }

        private uint GetMKB_ROLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.MKB_ROFileName, back));
        }

        private uint GetMKB_RWLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.MKB_RWFileName, back));
        }

        private uint GetSegmentKeyLocation(bool back)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.SegmentKeyFileName, back));
        }

        private uint GetSKBLocation(bool back, int n)
        {
            return this.GetFilePSN(this.FindFile(CCPInfo.SKBFileName(n), back));
        }

        // Each reserved length is the size of the file in sectors (0 when there is no file).
        private uint GetCRLReservedLength()
        {
            return this.GetFileSectors(CCPInfo.CRLFileName);
        }

        private uint GetMKB_ROReservedLength()
        {
            return this.GetFileSectors(CCPInfo.MKB_ROFileName);
        }

        private uint GetMKB_RWReservedLength()
        {
            return this.GetFileSectors(CCPInfo.MKB_RWFileName);
        }

        private uint GetSKBReserveLength(int n)
        {
            return this.GetFileSectors(CCPInfo.SKBFileName(n));
        }

        private uint GetFileSectors(string name)
        {
            CAllocationFile pFile = this.FindFile(name, false);
            return (pFile == null) ? 0 : (uint)((pFile.FileSize + 2047) / 2048);
        }

        // 0 when Unit_Key_RO.inf could not be read (GetNumOfUK, called before, reads it)
        private uint GetUKInfOffset()
        {
            return (this.m_UKInf == null) ? 0 : this.m_UKInf.GetUKOffset();
        }

        // the segment key block count of the segment key file; 0 when there is none
        private uint GetSKBNum()
        {
            CAllocationFile pFile = this.FindFile(CCPInfo.SegmentKeyFileName, false);
            if (pFile == null)
            {
                return 0;
            }
            CSegmentKeyFile skf = new CSegmentKeyFile(this.ErrDelegate, this.WngDelegate);
            skf.SetError(this.m_pError);
            skf.SetPath(pFile.FilePath);
            return skf.ReadInfo() ? skf.NumOfSKB : 0U;
        }

        /// <summary>
        /// UKInf ファイルクラスのインスタンスを作成する (false: Unit_Key_RO.inf が無い、または読めない)
        /// </summary>
        private bool CreateUKInfFileObject()
        {
            this.m_UKInf = null;
            CAllocationFile pFile = this.FindFile(CCPInfo.UKInfFileName, false);
            if (pFile == null)
            {
                return false;
            }
            CUKInfFile ukInf = new CUKInfFile(this.ErrDelegate, this.WngDelegate);
            ukInf.SetError(this.m_pError);
            ukInf.SetPath(pFile.FilePath);
            if (!ukInf.ReadInfo())
            {
                return false;
            }
            this.m_UKInf = ukInf;
            return true;
        }

        /// <summary>
        /// CCI ファイルリストを作成する (null: CCI ファイル無し)
        /// </summary>
        private ArrayList MakeCciFileList()
        {
            return FileAllocatorUtility.MakeCciFileList(this.m_files);
        }

        /// <summary>
        /// 暗号化エントリ(16バイト)を書き出す
        /// The layout is not fixed by any reader: the fields of CCPEncryption in their declared
        /// order and sizes, big-endian (Encryption_Flag 1, Data_Type 1, CPS_Unit_No 2, SK_Range 1,
        /// Segment_No 1, Variation_No 1, Clip_AV_File_No 4, then one byte 0/1 for each of
        /// Usage_File_Flag, Root_Cert_Flag, Last_Sector_of_Clip, Last_Sector_of_Layer), and one
        /// reserved zero byte.
        /// </summary>
        private bool WriteEncEntry(CCPEncryption encInf)
        {
            byte[] data = new byte[0x10];
            data[0x00] = encInf.Encryption_Flag;
            data[0x01] = encInf.Data_Type;
            this.Copy16(data, 0x02, encInf.CPS_Unit_No);
            data[0x04] = encInf.SK_Range;
            data[0x05] = encInf.Segment_No;
            data[0x06] = encInf.Variation_No;
            this.Copy32(data, 0x07, encInf.Clip_AV_File_No);
            data[0x0B] = (byte)(encInf.Usage_File_Flag ? 1 : 0);
            data[0x0C] = (byte)(encInf.Root_Cert_Flag ? 1 : 0);
            data[0x0D] = (byte)(encInf.Last_Sector_of_Clip ? 1 : 0);
            data[0x0E] = (byte)(encInf.Last_Sector_of_Layer ? 1 : 0);

            return this.Write(data);
        }

        #endregion
    }
}
