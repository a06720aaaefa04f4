/*
 * Builds and writes a per-layer table describing each user-data sector: a 0x40-byte general
 * header, a 0xC0-byte location block, then one entry per sector. The stages share state through
 * fields. CreateGeneralBlock and CreateLocationBlock fill m_general and m_location,
 * CreateExtentList reduces m_files to the extents on the current layer in m_exts, and
 * SetLastSectorOfLayer stores the layer's last stream sector. WriteHeader serializes both blocks,
 * then WriteEncBlock walks the sector range from m_offsetLSN and writes either an entry from
 * CreateEncEntry or a zero entry for each sector.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Resources;
using MuxCommon;

namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイル作成クラス
    /// </summary>
    public partial class CCPTableFile : CBinFile
    {
        /// <summary>
        /// Content hash table that GetCHTHashValueOffset queries with the current layer number; it
        /// is dereferenced without a null check, so it must be assigned through CHT before the
        /// location block is built.
        /// </summary>
        private CContentHashTable m_cht;      //!< CHTファイルbj
        private CUKInfFile m_UKInf;           //!< UKInfファイル
        /// <summary>
        /// Layer being written. Layers 0 and 1 take different parts of the layer-break file in
        /// CreateExtentList, CreateExtentItems and LBN2PSN, and the value is stored as
        /// Current_Layer in the general block.
        /// </summary>
        private Byte m_layerNo;               //!< レイヤ番号
        /// <summary>
        /// More than one layer switches GetLayerType to its multi-layer value and LBN2PSN to its
        /// per-layer rules.
        /// </summary>
        private byte m_layerCount;            //!< 総レイヤ数
        /// <summary>
        /// Compared with fixed thresholds in GetDiscCapacity, and only for drives other than BD-R.
        /// </summary>
        private uint m_layerSize;             //!< レイヤ容量

        private string m_version;             //!< 規格書バージョン(CPTBL_Version)
        private Byte m_BCAFlag;               //!< BCAフラグ(BCA_Flag)
        private Byte m_cpMode;                //!< CP Mode(CP_Mode)
        private string m_uniqueID;            //!< ディスク固有キー
        private Byte m_regionCode;            //!< リージョンコード
        /// <summary>
        /// Number of sectors the table covers. It becomes UD_Sector_Length and UCD_Sector_Length,
        /// and WriteEncBlock writes exactly this many entries.
        /// </summary>
        private uint m_sectorCount;           //!< ユーザデータ開始位置(UD_START_Location),UCD_START_Location
                                              //!< Userdataエリアセクタ数(UD_Sector_Length,UCD_Sector_Length)
        private uint m_offsetLSN;             //!< オフセット

        /// <summary>
        /// Written as UD_START_Location and added back in the layer-1 branch of LBN2PSN.
        /// </summary>
        private uint m_layerFAU;              //!< 2レイヤ目のファイルアロケーションユニット番号
        private MuxDriveType m_driveType;     //!< ドライブタイプ
        private CAllocateThread m_pAllocThread; //!< アロケートスレッドポインタ

        /// <summary>
        /// Id of the file that crosses the layer boundary. If no file has this id, CreateExtentList
        /// gives layer 0 every file and layer 1 none.
        /// </summary>
        private uint m_layerBreakFileID;      //!< レイ境界をまたぐファイルのファイルＩＤ
        /// <summary>
        /// When true, the layer-break file's extents are divided between the layers at
        /// m_layerBreakLBN. When false, layer 0 leaves that file out and layer 1 takes it whole.
        /// </summary>
        private Boolean m_layerBreakIsPTS;    //!< レイヤ境界ファイルのパートサイズが２対１か
        /// <summary>
        /// Boundary LBN: for the split file, extents at or above it belong to layer 1. A value of
        /// zero makes SetLastSectorOfLayer ignore the boundary.
        /// </summary>
        private uint m_layerBreakLBN;         //!< レイヤ境界のLBN

        /// <summary>
        /// Last sector of the last stream-file extent on this layer. SetLastSectorOfLayer sets it
        /// and CreateEncEntry matches against it; 0 turns that match off.
        /// </summary>
        private uint m_lastLSNOfLayer;        //!< レイヤ中の最後の論理セクタ番号

        /// <summary>
        /// Files in allocation order. The order matters because CreateExtentList splits the list at
        /// the layer-break file.
        /// </summary>
        private ArrayList m_files;            // ファイル[CBaseFile*]
        /// <summary>
        /// CCPExtentItem objects built by CreateExtentList and searched in list order for each
        /// sector by GetSectorExtentItem.
        /// </summary>
        private ArrayList m_exts;             // エクステント[CCPExtentItem*]

        /// <summary>
        /// Built by CreateGeneralBlock and CreateLocationBlock and read by WriteHeader and
        /// GetRegionCode without null checks, so both builders must run before writing.
        /// </summary>
        private CCPGeneral m_general;
        private CCPLocation m_location;
        #region publicメソッド

        /// <summary>
        /// オブジェクトをクローズする
        /// </summary>
        public override void Close()
        {
            // The extent list is emptied on every close. The hash object's init mode is reset only
            // when a nonzero last error is recorded, and this happens before the base class
            // closes.
            m_exts.Clear();

            if (this.m_hash != null && this.m_pError.GetLastError() != 0)
            {
                this.m_hash.ResetInitMode();
            }
            base.Close();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// CHTクラスプロパティ
        /// </summary>
        public CContentHashTable CHT
        {
            get { return m_cht; }
            set { m_cht = value; }
        }

        /// <summary>
        /// レイヤ番号
        /// </summary>
        public byte LayerNo
        {
            get { return m_layerNo; }
            set { m_layerNo = value; }
        }

        /// <summary>
        /// ディスクの総レイヤ数
        /// </summary>
        public byte LayerCount
        {
            get { return m_layerCount; }
            set { m_layerCount = value; }
        }

        /// <summary>
        /// ディスクの総容量
        /// </summary>
        public uint LayerSize
        {
            get { return m_layerSize; }
            set { m_layerSize = value; }
        }

        /// <summary>
        /// 規格書バージョン
        /// </summary>
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// BCAフラグ
        /// </summary>
        public byte BCAFlag
        {
            get { return m_BCAFlag; }
            set { m_BCAFlag = value; }
        }

        /// <summary>
        /// Common Pocessingモード
        /// </summary>
        public byte CpMode
        {
            get { return m_cpMode; }
            set { m_cpMode = value; }
        }

        /// <summary>
        /// 中間層にまたがっているファイルのファイルID
        /// </summary>
        public uint LayerBreakFileID
        {
            get { return m_layerBreakFileID; }
            set { m_layerBreakFileID = value; }
        }

        /// <summary>
        /// ディスク固有鍵
        /// </summary>
        public string UniqueID
        {
            get { return m_uniqueID; }
            set { m_uniqueID = value; }
        }

        /// <summary>
        /// リージョンコード
        /// </summary>
        public byte RegionCode
        {
            get { return m_regionCode; }
            set { m_regionCode = value; }
        }

        /// <summary>
        /// 総セクタ数
        /// </summary>
        public uint SectorCount
        {
            get { return m_sectorCount; }
            set { m_sectorCount = value; }
        }

        /// <summary>
        /// オフセットした FAU からの連続した論理セクタ数
        /// 二つ目のLayer のUD_START_Location
        /// </summary>
        public uint OffsetLSN
        {
            get { return m_offsetLSN; }
            set { m_offsetLSN = value; }
        }

        /// <summary>
        /// 二つ目のFileAllocationUnit
        /// </summary>
        public uint LayerFAU
        {
            get { return m_layerFAU; }
            set { m_layerFAU = value; }
        }
        /// <summary>
        /// Layer BreakまたがるファイルがPTSであるかのフラグ
        /// </summary>
        public bool LayerBreakIsPTS
        {
            get { return m_layerBreakIsPTS; }
            set { m_layerBreakIsPTS = value; }
        }
        /// <summary>
        /// Layer Break LBN
        /// </summary>
        public uint LayerBreakLBN
        {
            get { return m_layerBreakLBN; }
            set { m_layerBreakLBN = value; }
        }

        /// <summary>
        /// 一時ファイルファイル番号の配列
        /// </summary>
        public ArrayList Files
        {
            get { return m_files; }
            set { m_files = value; }
        }

        /// <summary>
        /// 一時ファイル :エクステントのリスト 
        /// </summary>
        public ArrayList Extents
        {
            get { return m_exts; }
            set { m_exts = value; }
        }

        /// <summary>
        /// ドライブタイプ
        /// </summary>
        public MuxDriveType DriveType
        {
            get { return m_driveType; }
            set { m_driveType = value; }
        }

        /// <summary>
        /// アロケートスレッドクラスポインタ
        /// </summary>
        public CAllocateThread AllocateThread
        {
            // Write-only. WriteEncBlock calls the thread for progress and abort checks, so it must
            // be set before the encryption block is written.
            set { m_pAllocThread = value; }
        }
        #endregion

        #region privateメソッド
        /// <summary>
        /// 一般ブロックを作成する
        /// </summary>
        private void CreateGeneralBlock()
        {
            CCPGeneral general = new CCPGeneral();

            general.CPTBL_Version = this.m_version;

            general.Layer_Type = this.GetLayerType();
            general.Current_Layer = this.m_layerNo;
            // Disc_Capacity is computed and stored, but WriteHeader writes byte 0x06 as zero
            // regardless.
            general.Disc_Capacity = this.GetDiscCapacity();
            general.BCA_Flag = this.m_BCAFlag;
            general.CP_mode = this.m_cpMode;
            // WriteHeader converts m_uniqueID directly instead of reading this copy.
            general.Unique_ID = this.m_uniqueID;
            general.Region_Code = this.m_regionCode;

            // These sizes match the layout WriteHeader produces: 0xC0 is the location block buffer
            // and 0x10 is the length of the zero entry from WriteNullEncEntry.
            general.Size_of_Location_Block = 0xC0;
            general.Size_of_Encryption_Block_Header = 0x10;
            general.Size_of_Encryption_Block_Entry = 0x10;

            this.m_general = general;
        }

        /// <summary>
        /// ロケーションブロックを作成する
        /// </summary>
        private void CreateLocationBlock()
        {
            CCPLocation location = new CCPLocation();

            // The user-data area starts at the layer's FAU and spans m_sectorCount sectors, and
            // the UCD pair repeats the same values.
            location.UD_START_Location = this.m_layerFAU;
            location.UD_Sector_Length = this.m_sectorCount;
            location.UCD_START_Location = location.UD_START_Location;
            location.UCD_Sector_Length = location.UD_Sector_Length;

            // Each location getter takes false for the primary copy and true for the backup copy.
            location.CHT_Location = this.GetCHTLocation(false);
            location.BAK_CHT_Location = this.GetCHTLocation(true);
            location.CHT_Offset = this.GetCHTHashValueOffset();


            location.Content_Cert_Location = this.GetContentCertLocation(false);
            location.BAK_Content_Cert_Location = this.GetContentCertLocation(true);
            location.Content_Cert_Offset = this.GetContentCertOffset();

            location.CRL_Location = this.GetCRLLocation(false);
            location.BAK_CRL_Location = this.GetCRLLocation(true);
            location.CRL_Reserved_Length = this.GetCRLReservedLength();

            location.UK_Inf_Location = this.GetUKInfLocation(false);
            location.BAK_UK_Inf_Location = this.GetUKInfLocation(true);
            location.UK_Inf_Offset = this.GetUKInfOffset();
            // Num_of_UK and Content_Cert_Offset both go through GetNumOfUK, so the UKInf object
            // and the CCI file list are built once for each of them.
            location.Num_of_UK = this.GetNumOfUK();

            location.MKB_RO_Location = this.GetMKB_ROLocation(false);
            location.BAK_MKB_RO_Location = this.GetMKB_ROLocation(true);
            location.MKB_RO_Reserved_Length = this.GetMKB_ROReservedLength();

            location.MKB_RW_Location = this.GetMKB_RWLocation(false);
            location.BAK_MKB_RW_Location = this.GetMKB_RWLocation(true);
            location.MKB_RW_Reserved_Length = this.GetMKB_RWReservedLength();

            location.SKF_Location = this.GetSegmentKeyLocation(false);
            location.BAK_SKF_Location = this.GetSegmentKeyLocation(true);
            location.Num_of_SKB = this.GetSKBNum();

            // Slots 1 to 6 are requested by index on every build, independent of the Num_of_SKB
            // value.
            location.SKB1_Location = this.GetSKBLocation(false, 1);
            location.BAK_SKB1_Location = this.GetSKBLocation(true, 1);
            location.SKB1_Reserved_Length = this.GetSKBReserveLength(1);

            location.SKB2_Location = this.GetSKBLocation(false, 2);
            location.BAK_SKB2_Location = this.GetSKBLocation(true, 2);
            location.SKB2_Reserved_Length = this.GetSKBReserveLength(2);

            location.SKB3_Location = this.GetSKBLocation(false, 3);
            location.BAK_SKB3_Location = this.GetSKBLocation(true, 3);
            location.SKB3_Reserved_Length = this.GetSKBReserveLength(3);

            location.SKB4_Location = this.GetSKBLocation(false, 4);
            location.BAK_SKB4_Location = this.GetSKBLocation(true, 4);
            location.SKB4_Reserved_Length = this.GetSKBReserveLength(4);

            location.SKB5_Location = this.GetSKBLocation(false, 5);
            location.BAK_SKB5_Location = this.GetSKBLocation(true, 5);
            location.SKB5_Reserved_Length = this.GetSKBReserveLength(5);

            location.SKB6_Location = this.GetSKBLocation(false, 6);
            location.BAK_SKB6_Location = this.GetSKBLocation(true, 6);
            location.SKB6_Reserved_Length = this.GetSKBReserveLength(6);

            this.m_location = location;
        }
        /// <summary>
        /// エクステントリストを作成する
        /// </summary>
        private void CreateExtentList()
        {
            // Clearing first makes the list describe only the current layer, even when the list
            // was filled before.
            this.m_exts.Clear();

            if (this.m_layerNo == 0)
            {   // レイヤ0の場合
                // Files are walked in list order and directories are skipped; on layer 0 every
                // file before the layer-break file is taken whole.
                for (int i = 0; i < this.m_files.Count; i++)
                {
                    CBaseFile pBaseFile = (CBaseFile)this.m_files[i];

                    // ファイル種別判定
                    if (pBaseFile.FileType != (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                    {
                        // レイヤ境界にまたがっているファイルの場合
                        if (this.m_layerBreakFileID == pBaseFile.FileId)
                        {
                            // パートサイズが2:1の場合
                            if (this.m_layerBreakIsPTS)
                            {
                                CAllocationFile pAllocationFile = (CAllocationFile)pBaseFile;

                                // Only with the 2:1 split does layer 0 get the part of this file
                                // below m_layerBreakLBN; otherwise the file is left wholly to
                                // layer 1.
                                this.CreateExtentItems(pAllocationFile);
                            }
                            // The loop stops at the layer-break file whether or not it was split,
                            // so files after it never appear on layer 0.
                            break;  // 処理の終了
                        }
                        else
                        {
                            // Non-directory entries are cast to CAllocationFile; an entry of
                            // another type would throw InvalidCastException.
                            CAllocationFile pAllocationFile = (CAllocationFile)pBaseFile;

                            this.CreateExtentItems(pAllocationFile);
                        }
                    }
                }
            }
            else
            {   // レイヤ1の場合
                // Turns true at the layer-break file and stays true, so layer 1 skips the files
                // before it and takes that file and every non-directory file after it.
                Boolean bFlag = false;  // charへのキャストを回避したかった。

                for (int i = 0; i < this.m_files.Count; i++)
                {
                    CBaseFile pBaseFile = (CBaseFile)this.m_files[i];

                    // ファイル種別判定
                    if (pBaseFile.FileType != (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                    {
                        //  レイヤ境界にまたがっているファイルの場合
                        if (this.m_layerBreakFileID == pBaseFile.FileId)
                        {
                            bFlag = true;
                        }
                        else
                        {
                            if (!bFlag)
                            {
                                continue;
                            }
                        }
                        CAllocationFile pAllocationFile = (CAllocationFile)pBaseFile;

                        this.CreateExtentItems(pAllocationFile);
                    }
                }
            }
        }
        /// <summary>
        /// エクステント情報を作成する
        /// </summary>
        /// <param name="file">アロケートファイル</param>
        private void CreateExtentItems(CAllocationFile file)
        {
            // The last-extent flag is judged against the file's full extent count, not against the
            // extents kept for this layer.
            int extentCount = file.NumOfExtents;

            // Extents are divided only for the layer-break file, and only when m_layerBreakIsPTS
            // is set.
            if (this.m_layerBreakIsPTS &&
                this.m_layerBreakFileID == file.FileId)
            {   // ファイルのパートサイズが２対１であり境界をまたぐ場合

                if (this.m_layerNo == 0)
                {	// レイヤ０のエクステント情報を作成する
                    for (int i = 0; i < extentCount; i++)
                    {
                        CExtent ex = file.GetExtent(i);
                        // Layer 0 keeps extents until the first one starting at or above the
                        // boundary and drops all that follow. With extents at LBN 100, 900 and 400
                        // and a boundary of 800, layer 0 gets only 100.
                        if (ex.LBN >= this.m_layerBreakLBN)
                        {
                            break;
                        }

                        bool last = (i == extentCount - 1);

                        this.m_exts.Add(
                            this.CreateExtentItem(file, ex, last));
                    }
                }
                else
                {	// レイヤ１のエクステント情報を作成する
                    Boolean bFlag = false;  // charへのキャストを回避したかった。

                    for (int i = 0; i < extentCount; i++)
                    {
                        CExtent ex = file.GetExtent(i);

                        // Layer 1 starts at the first extent at or above the boundary and keeps
                        // every later one. In the 100, 900, 400 example with boundary 800 it gets
                        // 900 and 400.
                        if (ex.LBN >= this.m_layerBreakLBN)
                        {
                            bFlag = true;
                        }
                        else
                        {
                            if (!bFlag)
                            {
                                continue;
                            }
                        }

                        bool last = (i == extentCount - 1);

                        this.m_exts.Add(
                            this.CreateExtentItem(file, ex, last));
                    }
                }
            }
            else
            {	// ファイルのパートサイズが２対１でないもの
                // もしくは、境界をまたがないもの
                int i;
                // Files that are not split take every extent, and only the final one is marked
                // last.
                for (i = 0; i < extentCount; i++)
                {
                    CExtent ex = file.GetExtent(i);

                    Boolean last = (i == extentCount - 1);

                    this.m_exts.Add(
                        this.CreateExtentItem(file, ex, last));
                }
            }
        }
        /// <summary>
        /// エクステント情報を作成する
        /// </summary>
        /// <param name="file">アロケートファイル</param>
        /// <param name="ex">エクステント</param>
        /// <param name="isLastEx">最終ファイルかどうか</param>
        /// <returns></returns>
        private CCPExtentItem CreateExtentItem(CAllocationFile file, CExtent ex, 
                                               Boolean isLastEx)
        {
            CCPExtentItem exInf = new CCPExtentItem();

            exInf.file = file;
            // Only the start is shifted: LBN 100 gives LSN 100 + 0x120 = 388. BlockCount is the
            // extent's sector count, so the item covers LSN through LSN + BlockCount - 1.
            exInf.LSN = LBN2LSN(ex.LBN);
            exInf.BlockCount = ex.ExtentSector;
            exInf.isLastEx = isLastEx;

            return exInf;
        }

        /// <summary>
        /// Scans the extents from the end for the last stream-file extent on this layer and records
        /// its final sector; LSN 388 with 10 blocks gives 397. It must run after CreateExtentList
        /// and before WriteEncBlock, because CreateEncEntry reads the result. If no extent
        /// qualifies, the field keeps its earlier value.
        /// </summary>
        private void SetLastSectorOfLayer()
        {
            for (int i = this.m_exts.Count - 1; i >= 0; i--)
            {
                CCPExtentItem ex = (CCPExtentItem)this.m_exts[i];

                // ファイル種類判定
                if (ex.file.FileType != (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                {
                    // StreamFileの判定
                    if (ex.file.IsStreamFile)
                    {
                        // 中間層が外であった場合
                        if (this.m_layerBreakLBN != 0 &&
                            this.m_layerNo != 1)
                        {
                            // With a nonzero boundary, only layer 0 extents starting below the
                            // boundary's LSN qualify. Layer numbers other than 0 and 1 find
                            // nothing here.
                            if (this.m_layerNo == 0 &&
                                ex.LSN < LBN2LSN(this.m_layerBreakLBN))
                            {
                                this.m_lastLSNOfLayer = ex.BlockCount + ex.LSN - 1;
                                break;  // 処理の終了
                            }
                        }
                        else
                        {
                            // With no boundary, or on layer 1, the latest stream extent in the
                            // list is taken whatever its LSN.
                            this.m_lastLSNOfLayer = ex.BlockCount + ex.LSN - 1;
                            break;  // 処理の終了
                        }
                    }
                }
            }
        }
        /// <summary>
        /// レイヤタイプを取得する
        /// </summary>
        /// <returns></returns>
        private byte GetLayerType()
        {
            byte layerType;
            // BD-R drives use 0x10 or 0x11 and other drives 0x00 or 0x01; the low bit is set when
            // more than one layer is declared.
            if (this.m_driveType == MuxDriveType.DRIVE_TYPE_BDR)
            {
                layerType = (byte)(this.m_layerCount <= 1 ? 0x10 : 0x11);
            }
            else
            {
                layerType = (byte)(this.m_layerCount > 1 ? 0x01 : 0x00);
            }

            return layerType;
        }

        /// <summary>
        /// ディスク容量のインデックスを取得する
        /// </summary>
        /// <returns></returns>
        private byte GetDiscCapacity()
        {
            byte dcIndex = 0x00;

            if (this.m_driveType == MuxDriveType.DRIVE_TYPE_BDR)
            {
                dcIndex = 0x00;
            }
            else
            {
                // Capacity is bucketed by the first threshold not exceeded: 370000 is above 355603
                // and at most 381856, so it gives 0x02. Zero and any size above 412294 leave 0x00.
                if (m_layerSize == 0)
                {
                    dcIndex = 0x00;
                }
                else if (m_layerSize <= 355603)
                {
                    dcIndex = 0x01;
                }
                else if (m_layerSize <= 381856)
                {
                    dcIndex = 0x02;
                }
                else if (m_layerSize <= 412294)
                {
                    dcIndex = 0x03;
                }
            }
            return dcIndex;
        }

        /// <summary>
        /// CHTハッシュ値のオフセットを取得する
        /// </summary>
        /// <returns></returns>
        private uint GetCHTHashValueOffset()
        {
            // Delegates to the hash table with the current layer number; m_cht must already be
            // assigned.
            return this.m_cht.GetHashValueOffset(this.m_layerNo);
        }

        
        /// <summary>
        /// UKInfファイル取り付けの存在確認を行いuk数を取得する
        /// </summary>
        /// <returns>存在する場合はUKデータ数を、存在しない場合は0を返す</returns>
        private uint GetNumOfUK()
        {
            // Returns 0 when the UKInf object cannot be created and when no CCI list comes back;
            // otherwise it returns the list's count. Each call builds both again.
            ArrayList cciFileLists;    // CCI ファイルリスト

            // UKInf ファイルクラスのインスタンス作成
            if (!this.CreateUKInfFileObject())
            {
                return 0;
            }

            // CCI ファイルリスト取得
            cciFileLists = this.MakeCciFileList();

            // CCI ファイル無し
            if (cciFileLists == null)
            {
                return 0;
            }

            // ファイル数を格納
            return (uint)cciFileLists.Count;
        }

        /// <summary>
        /// Content cert data location offset を取得
        /// </summary>
        /// <returns>content cert data location offsetを返す</returns>
        private uint GetContentCertOffset()
        {
            // AACS.ucf ファイルの値と同じなので、先に取得して置く
            uint UK_Nums = GetNumOfUK();

            // Content cert data location offset も固定、20 * UK_Nums + 0x44
            return (20 * UK_Nums + 0x44);
        }

        /// <summary>
        /// ファイルのインスタンスを取得する
        /// </summary>
        /// <param name="name">ファイル名</param>
        /// <param name="back">バックアップフォルダフラグ</param>
        /// <returns></returns>
        private CAllocationFile FindFile(string name, bool back)
        {
            // Returns the first FILE_CHAR_FILE entry whose name matches and whose parent is an
            // AACS directory with the requested backup flag, or null if there is none. A
            // same-named file in another directory is passed over and the search continues.
            int i;

            // すべてのディレクトリを検索する
            for (i = 0; i < this.m_files.Count; i++)
            {
                CBaseFile pBaseFile = (CBaseFile)m_files[i];

                if (pBaseFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE)
                {
                    // string.Compare with two arguments is case-sensitive and culture-aware.
                    int cmp = string.Compare(pBaseFile.FileName, name);
                    if (cmp == 0)
                    {
                        // ファイルインスタンスの取得
                        CAllocationFile allocFile = (CAllocationFile)pBaseFile;
                        // 親ディレクトリの取得
                        CAllocationDirectory pDir = (CAllocationDirectory)allocFile.ParentDir;
                        // AACSディレクトリ内のファイルであるかどうか
                        if (pDir.IsAACSDirectory &&
                            pDir.IsBackUpDirectory == back)
                        {
                            break;  // 検索終了
                        }
                    }
                }
            }

            // 見つかった場合
            if (i < this.m_files.Count)
            {
                // Reaching this point means the loop broke early, so i indexes the matching file.
                CAllocationFile pAllocationFile = (CAllocationFile)this.m_files[i];

                return pAllocationFile;
            }

            return null;
        }

        /// <summary>
        /// Sector Address を取得する
        /// </summary>
        /// <param name="pFile">ファイルインスタンス</param>
        /// <returns></returns>
        private uint GetFilePSN(CAllocationFile pFile)
        {
            // Returns 0 when the file is null or has no first extent; otherwise the PSN of the
            // first extent's LBN.
            uint returnValue = 0;  // ファイルの開始 PSN

            if (pFile != null)
            {
                // 先頭Extent
                CExtent pExtent = pFile.GetExtent(0);

                // Extent PSN
                if (pExtent != null)
                {
                    returnValue = LBN2PSN(pExtent.LBN);
                }
            }
            return returnValue;    // ファイルの開始 PSN を返す
        }

        /// <summary>
        /// On a single-layer disc with a non-BD-R drive, LBN 100 gives 100 + 1048576 + 0x120 =
        /// 1048964. On two layers, layer 0 uses the same formula only below the boundary, and layer
        /// 1 only at or above it. On layer 1, LBN 5000 with offset LSN 4000 and FAU 2000 gives
        /// (5000 + 0x120) - 4000 + 2000 = 3288. Any other case returns 0.
        /// </summary>
        private uint LBN2PSN(uint nLBN)
        {
            if (this.m_layerCount > 1)
            {	// 2層ディスクの場合
                if (this.m_layerNo == 0)
                {	// レイヤ0の場合
                    if (nLBN < this.m_layerBreakLBN)
                    {
                        return nLBN + GetDataZoneSize() + 0x120;
                    }
                }
                else if (m_layerNo == 1)
                {	// レイヤ1の場合
                    if (nLBN >= this.m_layerBreakLBN)
                    {
                        return LBN2LSN(nLBN) - this.m_offsetLSN + m_layerFAU;
                    }
                }
                return 0;
            }
            else
            {	// 1層ディスクの場合
                return nLBN + GetDataZoneSize() + 0x120;
            }
        }

        /// <summary>
        /// LBNから論理セクタ番号(LSN)を求める
        /// </summary>
        /// <param name="nLBN"></param>
        /// <returns></returns>
        private uint LBN2LSN(uint nLBN)
        {
            // The same fixed shift is used on every layer. The extent items and the boundary check
            // in SetLastSectorOfLayer share this numbering.
            return nLBN + 0x120;
        }

        /// <summary>
        /// データゾーンセクタ数を取得する
        /// </summary>
        /// <returns></returns>
        private uint GetDataZoneSize()
        {
            // Returned as a plain number: 1048576 for drives other than BD-R and 196608 for BD-R.
            // LBN2PSN adds it together with 0x120.
            const int AU_SECTOR_SIZE_BD = 1048576;      //!< BD-R以外の場合
            const int AU_SECTOR_SIZE_BDR = 196608;      //!< BD-Rの場合
            if (this.m_driveType != MuxDriveType.DRIVE_TYPE_BDR)
            {
                return AU_SECTOR_SIZE_BD;
            }
            else
            {
                return AU_SECTOR_SIZE_BDR;
            }
        }
        #region CPTableFileクラスの出力ストリームメソッド
        /// <summary>
        /// 一般ブロックを書き出す
        /// </summary>
        /// <returns></returns>
        private bool WriteHeader()
        {
            #region
            // The 0x40-byte header starts zeroed, so reserved and unset positions stay 0.
            byte[] data = new byte[0x40];
            Array.Clear(data, 0, data.Length);

            CopyString(data, 0x00, this.m_general.CPTBL_Version, 
                       this.m_general.CPTBL_Version.Length);

            // Bytes 0x04 to 0x08 hold the layer type, the current layer, a zero in place of disc
            // capacity, the BCA flag and the CP mode.
            data[0x04] = this.m_general.Layer_Type;
            data[0x05] = this.m_general.Current_Layer;
            data[0x06] = 0x00;                          // Disc Capacityは Reserved
            data[0x07] = this.m_general.BCA_Flag;
            data[0x08] = this.m_general.CP_mode;

            byte[] buf = new byte[0x10];

            // The unique ID hex string is converted into a 16-byte buffer and copied to bytes 0x09
            // to 0x18, with the region code following at 0x19. A null m_uniqueID throws here.
            FileAllocatorUtility.HexStringToBytes(this.m_uniqueID, buf, this.m_uniqueID.Length);

            for (int i = 0; i < buf.Length; ++i)
            {
                data[i + 0x09] = buf[i];
            }

            data[0x19] = this.GetRegionCode();

            // Only the location block size and the entry size are stored, at 0x38 and 0x3C; the
            // bytes before them stay zero.
            Copy32(data, 0x38, this.m_general.Size_of_Location_Block);
            Copy32(data, 0x3C, this.m_general.Size_of_Encryption_Block_Entry);

            // A failed write returns at once, so the location block is not written.
            if (!this.Write(data))
            {
                return false;
            }
            #endregion
            #region
            // The location block is 0xC0 bytes, matching Size_of_Location_Block. Its fields fill
            // 0x00 to 0xAF in CCPLocation order, and 0xB0 to 0xBF stay zero.
            data = new byte[0xC0];
            Array.Clear(data, 0, data.Length);


            Copy32(data, 0x00, this.m_location.UD_START_Location);          // Userdataエリア開始場所 
            Copy32(data, 0x04, this.m_location.UD_Sector_Length);           // Userdataエリアセクタ数 
            Copy32(data, 0x08, this.m_location.UCD_START_Location);         // UserCertデータ記録位置の存在時には、Userdataエリア開始場所と同じ値 
            Copy32(data, 0x0C, this.m_location.UCD_Sector_Length);          // UserCertデータ記録位置の存在時には、Userdataエリアセクタ数と同じ値 
            Copy32(data, 0x10, this.m_location.CHT_Location);               // Content Verification Hash Table ファイル記録位置 (LSN) 
            Copy32(data, 0x14, this.m_location.BAK_CHT_Location);           // バックアップHash Table ファイル(CONTENT006.CHT)記録位置 (LSN) 
            Copy32(data, 0x18, this.m_location.CHT_Offset);                 // CHのハッシュ値定義場所 (LSN) 
            Copy32(data, 0x1C, this.m_location.Content_Cert_Location);      // Content Verification Cert 記録位置 (LSN) 
            Copy32(data, 0x20, this.m_location.BAK_Content_Cert_Location);  // バックアアップ Content Verification Cert ファイル記録位置 (LSN) 
            Copy32(data, 0x24, this.m_location.Content_Cert_Offset);        // Root Cert Hashを含むCert値の定義場所 (LSN) 
            Copy32(data, 0x28, this.m_location.CRL_Location);               // Content Revocation List ファイル記録位置（LSN） 
            Copy32(data, 0x2C, this.m_location.BAK_CRL_Location);           // バックアもア Content Revocation List 記録場所 （LSN） 
            Copy32(data, 0x30, this.m_location.CRL_Reserved_Length);        // Content Revocation List 記録場所予約長（セクタ数） 
            Copy32(data, 0x34, this.m_location.UK_Inf_Location);            // AACS ドライブ用　Device Certリスト記録場所 (LSN) ※ CPMode=0x00の時のみ 
            Copy32(data, 0x38, this.m_location.BAK_UK_Inf_Location);        // AACS ドライブ用　バックアップ Device Certリスト記録場所 (LSN) ※ CPMode=0x00の時のみ 
            Copy32(data, 0x3C, this.m_location.UK_Inf_Offset);              // Device キーリストなどを含むCert値の定義場所（LSN） ※ CPMode=0x00の時のみ 
            Copy32(data, 0x40, this.m_location.Num_of_UK);                  // Device Cert数 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x44, this.m_location.MKB_RO_Location);            // RO-MKB 記録位置 （LSN） 
            Copy32(data, 0x48, this.m_location.BAK_MKB_RO_Location);        // バックアップ RO-MKB 記録位置 （LSN） 
            Copy32(data, 0x4C, this.m_location.MKB_RO_Reserved_Length);     // RO-MKB ファイル記録位置予約長（セクタ数） 
            Copy32(data, 0x50, this.m_location.MKB_RW_Location);            // RW/R-MKB 記録位置 （LSN） 
            Copy32(data, 0x54, this.m_location.BAK_MKB_RW_Location);        // バックアップ RW/R-MKB 記録位置 （LSN） 
            Copy32(data, 0x58, this.m_location.MKB_RW_Reserved_Length);     // RW/R-MKB ファイル記録位置予約長（セクタ数） 
            Copy32(data, 0x5C, this.m_location.SKF_Location);               // Segment Key File の記録場所 (LSN)　※ CPMode=0x00の時のみ 
            Copy32(data, 0x60, this.m_location.BAK_SKF_Location);           // バックアップ Segment Key File の記録場所 (LSN) ※ CPMode=0x00の時のみ 
            Copy32(data, 0x64, this.m_location.Num_of_SKB);                 // Segment Key Block 数 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x68, this.m_location.SKB1_Location);              // Segment Key Block 1 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x6C, this.m_location.BAK_SKB1_Location);          // バックアップ Segment Key Block 1 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x70, this.m_location.SKB1_Reserved_Length);       // Segment Key Block 1 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 
            Copy32(data, 0x74, this.m_location.SKB2_Location);              // Segment Key Block 2 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x78, this.m_location.BAK_SKB2_Location);          // バックアップ Segment Key Block 2 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x7C, this.m_location.SKB2_Reserved_Length);       // Segment Key Block 2 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 
            Copy32(data, 0x80, this.m_location.SKB3_Location);              // Segment Key Block 3 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x84, this.m_location.BAK_SKB3_Location);          // バックアップ Segment Key Block 3 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x88, this.m_location.SKB3_Reserved_Length);       // Segment Key Block 3 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 
            Copy32(data, 0x8C, this.m_location.SKB4_Location);              // Segment Key Block 4 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x90, this.m_location.BAK_SKB4_Location);          // バックアップ Segment Key Block 4 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x94, this.m_location.SKB4_Reserved_Length);       // Segment Key Block 4 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 
            Copy32(data, 0x98, this.m_location.SKB5_Location);              // Segment Key Block 5 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0x9C, this.m_location.BAK_SKB5_Location);          // バックアップ Segment Key Block 5 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0xA0, this.m_location.SKB5_Reserved_Length);       // Segment Key Block 5 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 
            Copy32(data, 0xA4, this.m_location.SKB6_Location);              // Segment Key Block 6 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0xA8, this.m_location.BAK_SKB6_Location);          // バックアップ Segment Key Block 6 の記録場所 ※ CPMode=0x00の時のみ 
            Copy32(data, 0xAC, this.m_location.SKB6_Reserved_Length);       // Segment Key Block 6 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ 

            if (!this.Write(data))
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Encryptionブロックを書き出す
        /// </summary>
        /// <returns></returns>
        private bool WriteEncBlock()
        {
            // Writes one entry per sector for LSNs m_offsetLSN through m_offsetLSN + m_sectorCount
            // - 1; offset 1000 with count 3 gives 1000, 1001 and 1002. It returns false on the
            // first failed write, or after registering an abort error. A count of zero writes
            // nothing and returns true.
            bool retVal = true; // 書込み結果

            for (uint i = 0; i < this.m_sectorCount; i++)
            {
                CCPEncryption encInf = this.CreateEncEntry(this.m_offsetLSN + i);

                // 暗号化エントリを作成する
                if (encInf != null)
                {
                    retVal = this.WriteEncEntry(encInf);
                }
                else
                {
                    retVal = this.WriteNullEncEntry();
                }

                // 書込み失敗チェック
                if (!retVal)
                {
                    // Breaking leaves retVal false, so the failure is returned without a progress
                    // report for that sector.
                    break;
                }

                // 進捗通知
                this.m_pAllocThread.ProgressNoticeFile(0, i, this.m_sectorCount, 
                                                        this.m_path);

                // 中断チェック
                if (this.m_pAllocThread.IsAborted())
                {
                    // The abort check runs after this sector's entry has been written and
                    // reported, so an aborted table is left partly written.
                    this.m_pError.SetErrorList(
                        CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_ABORTED,
                        this);

                    // エラーコード登録
                    this.SetErrorInfo(
                        MuxCommon.MuxStatusCode.MUX_ERROR_ALLOCATION_ABORTED,
                        this.m_pError.GetErrorList(),
                        -1,
                        this.m_pError.GetErrorPath());

                    return false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds the entry for one sector from the extent that contains it. It returns null when
        /// no extent does, and the caller then writes a zero entry.
        /// </summary>
        private CCPEncryption CreateEncEntry(uint LSN)
        {
            CCPEncryption encInf = new CCPEncryption();

            // Exrentを取得
            CCPExtentItem ex = this.GetSectorExtentItem(LSN);
            if (ex == null)
            {
                return null;
            }

            // エンクリプション設定
            if (!ex.file.IsPlain)
            {
                // Files that are not plain get flag 0x01. A plain stream file is later set to
                // 0x02, and a plain non-stream file keeps 0.
                encInf.Encryption_Flag = 0x01;
            }

            // データタイプ設定
            if (ex.file.CpsUnitNo > 0 &&
                !ex.file.IsAACSFile)
            {   // ストリームの場合

                // CPS UnitからLSNのタイプを計算
                uint Mod3 = (LSN - ex.LSN) % 3;
                // Stream sectors in a CPS unit cycle through data types 1, 2 and 3 by offset from
                // the extent start, not the file start. Extent LSN 500 and sector 505 give 5 % 3 =
                // 2, so the type is 0x03. AACS files and unit 0 keep type 0.
                if (Mod3 == 0)
                {
                    encInf.Data_Type = 0x01;
                }
                else if (Mod3 == 1)
                {
                    encInf.Data_Type = 0x02;
                }
                else if (Mod3 == 2)
                {
                    encInf.Data_Type = 0x03;
                }
            }

            // CPS Unit番号設定
            encInf.CPS_Unit_No = ex.file.CpsUnitNo;

            // SK Range設定
            encInf.SK_Range = ex.file.CpsSkbNo;

            // Segment番号設定
            encInf.Segment_No = ex.file.CpsSegNo;

            // Variation番号設定
            encInf.Variation_No = ex.file.CpsValNo;

            // ストリームファイルの判定
            if (ex.file.IsStreamFile)
            {   // ストリームファイルの場合
                // ファイル番号設定
                encInf.Clip_AV_File_No = CCPInfo.ClipName2No(ex.file.FileName);

                // クリップ最終セクタ判定
                if (LSN == (ex.BlockCount + ex.LSN - 1))
                {
                    // The final sector of an extent copies its last-extent flag into both
                    // last-sector bits. The exception is the layer-0 part of a 2:1 split
                    // layer-break file, where both bits stay false.
                    if (!this.m_layerBreakIsPTS ||
                        m_layerNo != 0 ||
                        m_layerBreakFileID != ex.file.FileId)
                    {
                        encInf.Last_Sector_of_Clip = ex.isLastEx;
                        encInf.Last_Sector_of_Layer = ex.isLastEx;
                    }
                }

                // レイヤ最終セクタ判定
                if (this.m_lastLSNOfLayer > 0)
                {
                    // The layer's final stream sector found by SetLastSectorOfLayer also sets
                    // Last_Sector_of_Layer; a stored 0 skips this check.
                    if (this.m_lastLSNOfLayer == LSN)
                    {
                        encInf.Last_Sector_of_Layer = true;
                    }
                }

                // ファイル配置時とエンクリプションフラグ設定
                if (ex.file.IsPlain)
                {
                    // 無暗号ファイルの設定
                    encInf.Encryption_Flag = 0x02;
                }
            }
            else
            {   // 非ストリームファイルの場合
                // 使用量ファイル作成フラグ設定
                encInf.Usage_File_Flag = FileAllocatorUtility.IsUsageFile(ex.file);

                // 使用量ファイルを作成した場合は、CPS Unit番号を クリアする
                if (encInf.Usage_File_Flag)
                {
                    // A usage file carries no CPS unit number, even when its file has one.
                    encInf.CPS_Unit_No = 0;
                }
            }

            // Root_Cert_Flag is false in every entry built here.
            encInf.Root_Cert_Flag = false;

            return encInf;
        }
        /// <summary>
        /// セクタの含まれるエクステント情報を取得する
        /// </summary>
        /// <param name="LSN">LSN</param>
        /// <returns></returns>
        private CCPExtentItem GetSectorExtentItem(uint LSN)
        {
            int i;
            // Returns the first extent whose range LSN through LSN + BlockCount - 1 holds the
            // sector, or null if none does; LSN 500 with 10 blocks covers 500 to 509. Each call
            // scans from the start of the list.
            for (i = 0; i < m_exts.Count; i++)
            {
                CCPExtentItem ex = (CCPExtentItem)m_exts[i];

                // エクステント内のLSNかチェック
                if (LSN >= ex.LSN && LSN < (ex.BlockCount + ex.LSN))
                    break;
            }
            if (i < this.m_exts.Count)
            {
                CCPExtentItem ex = (CCPExtentItem)this.m_exts[i];
                return ex;
            }

            return null;
        }
        /// <summary>
        /// エントリ例外エントリを書き込む   
        /// </summary>
        /// <returns></returns>
        private bool WriteNullEncEntry()
        {
            // A 16-byte all-zero entry, the same size as Size_of_Encryption_Block_Entry, written
            // for sectors that belong to no extent.
            byte[] data = new byte[0x10];
            Array.Clear(data, 0, data.Length);

            return this.Write(data);
        }

        /// <summary>
        /// リージョンコードを取得する
        /// </summary>
        /// <returns></returns>
        private byte GetRegionCode()
        {
            // Reads from the general block, so CreateGeneralBlock must have run first.
            return this.m_general.Region_Code;
        }
        #endregion

        #endregion
        #region デストラクタ

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CCPTableFile()
        {
        }


        #endregion
    }
}
