/*
 * Keeps an in-memory tree of directories and files rooted at a directory with ID 0, then turns
 * that tree into sector counts and layer addresses for a volume layout. The tree is built with
 * AddDirectory and AddFile, and extents are attached with AddExtent. The callers set Files0 and
 * Files1 and call the Calc methods, which cache rounded sizes in the fields. Only after that do
 * GetFileStartLBN, GetVolumeSpaceLength and the layer getters give meaningful results, because
 * they just add those cached fields. The drive type changes the data zone size, the masking of
 * layer addresses and the ECB rounding.
 */
namespace FileAllocator
{
    using System;
    using System.Collections;

    /// <summary>
    /// Every size field is a count of logical blocks, and every Calc method rounds it to a multiple
    /// of 32 before storing it.
    /// </summary>
    public class CVolumeManager
    {
        /// <summary>
        /// Handed to each CAllocationFile when it is added; replacing it later does not reach files
        /// that were added earlier.
        /// </summary>
        private CErrorDetail m_pError;
        /// <summary>
        /// Only the value 1 changes GetLayerLength: both volume structure copies and the metadata
        /// mirror then go on layer 0.
        /// </summary>
        private byte m_byNumOfLayers;
        /// <summary>
        /// Stays 0x120 because nothing in the class changes it; ConvertLBNToLSN adds the same 288
        /// as a literal.
        /// </summary>
        private uint m_nVolumeStructure;
        private uint m_nMetadataFile;
        private uint m_nUIDMappingDataFile;
        /// <summary>
        /// Filled in by the caller through Files0 and Files1; CalcTotalFileSector rounds them in
        /// place.
        /// </summary>
        private uint m_nFiles_0;
        private uint m_nMetadataMirrorFile;
        private uint m_nFiles_1;
        /// <summary>
        /// Has the same fixed 0x120 size as m_nVolumeStructure; it is counted on layer 1, or on
        /// layer 0 for a single-layer volume.
        /// </summary>
        private uint m_nRserveVolumeStructure;
        private string m_pVolumeId;
        private string m_pVolumeSetId;
        private string m_AppId;
        private string m_ImpId;
        private string m_ImpUse;
        private string m_pLogicalId;
        private string m_pFileSetId;
        private bool m_bRecordingDateValid;
        /// <summary>
        /// Selects the layer that holds the metadata mirror in two-layer layouts; values other than
        /// 0 and 1 put it on neither layer.
        /// </summary>
        private byte m_nMirrorLayerNo;
        /// <summary>
        /// The root has ID 0 and no name or parent; SearchDirectory(0) and GetLogicalFilePath both
        /// rely on that ID.
        /// </summary>
        private CAllocationDirectory m_pLogicalRoot;
        private DateTime m_dRecordingDate;
        /// <summary>
        /// Only BD_RE_RECORDER_PC changes any calculation; every other value, including the default
        /// Format, follows the same branches.
        /// </summary>
        private MuxCommon.MuxDriveType m_driveType;

		/// <summary>
		/// 初期化
		/// </summary>
        public CVolumeManager()
        {
            this.m_pError = null;
            this.m_byNumOfLayers = 0;
            this.m_nVolumeStructure = 0x120;
            this.m_nMetadataFile = 0;
            this.m_nUIDMappingDataFile = 0;
            this.m_nFiles_0 = 0;
            this.m_nMetadataMirrorFile = 0;
            this.m_nFiles_1 = 0;
            this.m_nRserveVolumeStructure = 0x120;
            this.m_pVolumeId = null;
            this.m_pVolumeSetId = null;
            this.m_AppId = null;
            this.m_ImpId = null;
            this.m_ImpUse = null;
            this.m_pLogicalId = null;
            this.m_pFileSetId = null;
            this.m_bRecordingDateValid = false;
            this.m_nMirrorLayerNo = 0;
            this.m_driveType = MuxCommon.MuxDriveType.Format;

            // Created once here and never replaced, so references returned by
            // GetLogicalRootDirectory stay valid for the life of the manager.
            this.m_pLogicalRoot = new CAllocationDirectory(0, null, null);
        }

        public byte NumOfLayers
        {
            get { return m_byNumOfLayers; }
            set { m_byNumOfLayers = value; }
        }

        /// <summary>
        /// 管理領域のサイズ
        /// </summary>
        public uint MetadataFile
        {
            get { return m_nMetadataFile; }
            set { m_nMetadataFile = value; }
        }

        /// <summary>
        /// UIDマッピングファイルのサイズ
        /// </summary>
        public uint UIDMappingDataFile
        {
            get { return m_nUIDMappingDataFile; }
            set { m_nUIDMappingDataFile = value; }
        }

        /// <summary>
        /// 管理領域のコピーサイズ
        /// </summary>
        public uint MetadataMirrorFile
        {
            get { return m_nMetadataMirrorFile; }
            set { m_nMetadataMirrorFile = value; }
        }

        /// <summary>
        /// レイヤー０にあるブロックの総数
        /// </summary>
        public uint Files0
        {
            get { return m_nFiles_0; }
            set { m_nFiles_0 = value; }
        }

        /// <summary>
        /// レイヤー１にあるブロックの総数
        /// </summary>
        public uint Files1
        {
            get { return m_nFiles_1; }
            set { m_nFiles_1 = value; }
        }

        /// <summary>
        /// ボリュームID
        /// </summary>
        public string VolumeID
        {
            get { return m_pVolumeId; }
            set { m_pVolumeId = value; }
        }

        /// <summary>
        /// セットID
        /// </summary>
        public string VolumeSetID
        {
            get { return m_pVolumeSetId; }
            set { m_pVolumeSetId = value; }
        }

        /// <summary>
        /// アプリケーションID
        /// </summary>
        public string ApplicationID
        {
            get { return m_AppId; }
            set { m_AppId = value; }
        }

        /// <summary>
        /// 実装ID
        /// </summary>
        public string ImplementationID
        {
            get { return m_ImpId; }
            set { m_ImpId = value; }
        }

        /// <summary>
        /// 実装使用ID
        /// </summary>
        public string ImplementationUse
        {
            get { return m_ImpUse; }
            set { m_ImpUse = value; }
        }

        /// <summary>
        /// 論理ボリュームID
        /// </summary>
        public string LogicalVolumeID
        {
            get { return m_pLogicalId; }
            set { m_pLogicalId = value; }
        }

        /// <summary>
        /// ファイルセットID
        /// </summary>
        public string FileSetID
        {
            get { return m_pFileSetId; }
            set { m_pFileSetId = value; }
        }

        /// <summary>
        /// ストラテジー方向
        /// </summary>
        public byte MirrorLayerNo
        {
            get { return m_nMirrorLayerNo; }
            set { m_nMirrorLayerNo = value; }
        }

        /// <summary>
        /// 記録日時
        /// </summary>
        public DateTime RecordingDate
        {
            get { return m_dRecordingDate; }
            set
            {
                // Setting a date marks it valid; IsRecordingDateValid can clear that flag again
                // without touching the stored date.
                m_dRecordingDate = value;
                m_bRecordingDateValid = true;
            }
        }

        /// <summary>
        /// 記録日時のバリッド
        /// </summary>
        public bool IsRecordingDateValid
        {
            // Stays false until RecordingDate is assigned, and m_dRecordingDate then holds
            // default(DateTime).
            get { return m_bRecordingDateValid; }
            set { m_bRecordingDateValid = value; }
        }

		/// <summary>
		/// エラー設定
		/// </summary>
		/// <param name="pError"></param>
        public void SetError(
			CErrorDetail pError)
        { 
            // Call this before adding files, because AddFile copies the current reference into
            // each new file.
            m_pError = pError;
        }

        /// <summary>
        /// ドライブもタイプ
        /// </summary>
        /// <param name="type"></param>
        public void SetDriveType(MuxCommon.MuxDriveType type)
        {
            this.m_driveType = type;
        }

		/// <summary>
		/// ルートディレクトリを取得
		/// </summary>
		/// <returns></returns>
        public CAllocationDirectory GetLogicalRootDirectory()
        {
            return this.m_pLogicalRoot;
        }

		/// <summary>
		/// 総ファイル数を取得
		/// </summary>
		/// <returns></returns>
        public uint GetNumOfAllFiles()
        {
            // Casts the root's NumOfAllFiles count to uint.
            return (uint)this.m_pLogicalRoot.NumOfAllFiles;

        }

		/// <summary>
		/// ディレクトリを追加
		/// </summary>
		/// <param name="nParentDirId"></param>
		/// <param name="nDirId"></param>
		/// <param name="pFilename"></param>
		/// <returns></returns>
        public CAllocationDirectory AddDirectory(
            uint nParentDirId, uint nDirId, string pFilename)
        {
            CAllocationDirectory p;
            // Parent ID 0 always resolves to the root; any other ID is searched depth-first, so an
            // unknown parent makes this return null.
            CAllocationDirectory pItem = SearchDirectory(nParentDirId);
            if (pItem != null)
            {
                p = new CAllocationDirectory(nDirId, pFilename, pItem);
                if (p == null)
                {
                    return null;
                }
                // Duplicate directory IDs are not checked here; later searches return whichever
                // match they reach first in depth-first order.
                pItem.AddDirectory(p);
                return p;
            }
            return null;
        }

		/// <summary>
		/// ファイルを追加
		/// </summary>
		/// <param name="nDirId"></param>
		/// <param name="nFileId"></param>
		/// <param name="pFilename"></param>
		/// <param name="pFilePath"></param>
		/// <param name="pImfFolder"></param>
		/// <returns></returns>
        public CAllocationFile AddFile(
            uint nDirId, uint nFileId, string pFilename, string pFilePath, string pImfFolder)
        {
            // As AddDirectory: null when the directory ID is unknown; ID 0 is the root.
            CAllocationDirectory pItem = SearchDirectory(nDirId);
            if (pItem == null)
            {
                return null;
            }
            CAllocationFile p = new CAllocationFile(nFileId, pFilename, pFilePath, pItem, pImfFolder);
            // Passes the current error object on, so a file added before SetError keeps the
            // earlier value.
            p.SetError(this.m_pError);
            pItem.AddFile(p);
            return p;
        }

		/// <summary>
		/// エクステントを追加
		/// </summary>
		/// <param name="nFileId"></param>
		/// <param name="byLayer"></param>
		/// <param name="nLBN"></param>
		/// <param name="nLength"></param>
		/// <param name="nSectors"></param>
		/// <returns></returns>
        public bool AddExtent(
            uint nFileId, byte byLayer, uint nLBN, uint nLength, uint nSectors)
        {
            // Searches the whole tree for a file with this ID; false means either no file was
            // found or the file itself refused the extent.
            CAllocationFile pFile = SearchFile(nFileId, m_pLogicalRoot);
            if (pFile != null)
            {
                return pFile.AddExtent(byLayer, nLBN, nLength, nSectors);
            }
            return false;
        }

		/// <summary>
		/// メタデータのセクタ数を計算
		/// </summary>
		/// <param name="nSectors"></param>
		/// <param name="pParent"></param>
		/// <returns></returns>
        private bool CalcMetaDataSectors(
            ref uint nSectors, CAllocationDirectory pParent)
        {
            // A null directory fails the whole count, and the public wrapper then reports 0.
            if (pParent == null)
            {
                return false;
            }
            // Each directory, the root included, adds one sector, and each recursive call adds one
            // for its own subdirectory.
            nSectors++;	// File Entry
            int nFileCount = 0;
            uint nTotalFIDLength = 38;//親ディレクトリは常に入る
            uint nEXTCount;
            uint nMaxLen;
            uint nExtents;
            // The first pass looks only at files: it adds their identifier lengths and estimates
            // their descriptor sectors from the file size.
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                CBaseFile pFileOrDir = pParent.GetDirectoryOrFile(i);
                if (pFileOrDir.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE)
                {
                    nTotalFIDLength += GetFIDLength(pFileOrDir.FileName);
                    nSectors++;	// IND AED
                    // Files with the .m2ts extension use the smaller maximum extent length; the
                    // comparison is case-sensitive, so ".M2TS" gets the larger one.
                    if (String.Compare(pFileOrDir.FileExt, ".m2ts") != 0)
                        nMaxLen = 1073739776;
                    else
                        nMaxLen = 1073676288;

                    // Ceiling division of size by extent length; for example 3,000,000,000 bytes
                    // of a non-.m2ts file gives 2 whole extents plus a remainder, so 3 extents.
                    nExtents = (uint)(pFileOrDir.FileSize / nMaxLen);
                    nEXTCount = 0;
                    if (pFileOrDir.FileSize % nMaxLen != 0)
                    {
                        nExtents++;
                    }
                    // Up to 112 extents need no extra sector. Each further started group of 124
                    // costs one more sector, so 200 extents leave 88 over and need 1 extra sector,
                    // and 237 extents leave 125 over and need 2.
                    if (nExtents > 112)
                    {
                        uint lRestCount = nExtents - 112;
                        nEXTCount = lRestCount / 124;
                        if ((lRestCount % 124) > 0)
                        {
                            nEXTCount += 1;
                        }
                    }
                    nSectors += nEXTCount;	// EXT AED

                    nFileCount++;
                }
            }
            // Checks that the number of file entries seen matches the directory's own file count;
            // a mismatch fails the whole calculation.
            if (nFileCount != pParent.NumOfFiles)
            {
                return false;	// 不正な数値 !
            }
            nFileCount = 0;
            // The second pass adds each subdirectory's identifier length to this directory's
            // total, then recurses to count that subdirectory's own sectors.
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                CBaseFile pFileOrDir = pParent.GetDirectoryOrFile(i);
                if (pFileOrDir.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                {
                    nTotalFIDLength += GetFIDLength(pFileOrDir.FileName);
                    if (!CalcMetaDataSectors(ref nSectors, (CAllocationDirectory)pFileOrDir))
                    {
                        return false;
                    }
                    nFileCount++;
                }
            }
            if (nFileCount != pParent.NumOfDirectories)
            {
                return false;	// 不正な数値 !
            }
			// Rounds the total identifier bytes up to whole Size2048 blocks. For example, a root
			// with two files named "A.TXT" has 38 + 44 + 44 = 126 bytes, which takes one block.
			uint secCnt = nTotalFIDLength /(uint)LogicalBlockSizeType.Size2048;
            if ((nTotalFIDLength  % (uint)LogicalBlockSizeType.Size2048) > 0)
            {
                secCnt += 1;
            }
            nSectors += secCnt;	// ＦＩＤ
            return true;
        }

		/// <summary>
		/// メタデータのセクタ数を計算(AED)
		/// </summary>
		/// <param name="nSectors"></param>
		/// <param name="pParent"></param>
		/// <returns></returns>
		private bool CalcMetaDataSectorsAED(
			ref uint nSectors, CAllocationDirectory pParent)
        {
            // Mirrors CalcMetaDataSectors, except that the extra descriptor sectors come from the
            // extents actually recorded through AddExtent instead of an estimate from the file
            // size.
            if (pParent == null)
            {
                return false;
            }
            nSectors++;	// File Entry
            int nFileCount = 0;
            uint nTotalFIDLength = 38;//親ディレクトリは常に入る
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                CBaseFile pFileOrDir = pParent.GetDirectoryOrFile(i);
                if (pFileOrDir.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE)
                {
                    uint secCount = 0;
                    nTotalFIDLength += GetFIDLength(pFileOrDir.FileName);
                    nSectors++;	// IND AED

                    // Assumes every file-type entry is a CAllocationFile; the 112 and 124
                    // thresholds match the estimating version.
                    if ((pFileOrDir as CAllocationFile).NumOfExtents > 112)
                    {
                        uint lRestCount = (uint)((pFileOrDir as CAllocationFile).NumOfExtents - 112);
                        secCount = lRestCount / 124;
                        if ((lRestCount % 124) > 0)
                        {
                            secCount += 1;
                        }
                    }
                    nSectors += secCount;	// EXT AED

                    nFileCount++;
                }
            }
            if (nFileCount != pParent.NumOfFiles)
            {
                return false;	// 不正な数値 !
            }
            nFileCount = 0;
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                CBaseFile pFileOrDir = pParent.GetDirectoryOrFile(i);
                if (pFileOrDir.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                {
                    nTotalFIDLength += GetFIDLength(pFileOrDir.FileName);
                    if (!CalcMetaDataSectorsAED(ref nSectors, (CAllocationDirectory)pFileOrDir))
                    {
                        return false;
                    }
                    nFileCount++;
                }
            }
            if (nFileCount != pParent.NumOfDirectories)
            {
                return false;	// 不正な数値 !
            }
            uint secCnt = nTotalFIDLength / (uint)LogicalBlockSizeType.Size2048;
            if ((nTotalFIDLength % (uint)LogicalBlockSizeType.Size2048) > 0)
            {
                secCnt += 1;
            }

            nSectors += secCnt;	// FID
            return true;
        }

		/// <summary>
		/// UIDマッピングデータのバイト数を計算
		/// </summary>
		/// <returns></returns>
		public uint GetUIDMappingDataBytes()
		{
			// Reserves 16 bytes per entry for every file and directory plus 3 more entries; 10
			// entries give 13 × 16 = 208 bytes.
			return (uint)(this.m_pLogicalRoot.NumOfAllFilesAndDirectories
				+ 3) * 16;
		}

		/// <summary>
		/// UIDマッピングデータのセクタ数を計算
		/// </summary>
		/// <returns></returns>
        public uint CalcUIDMappingDataSectors()
        {
            // LBA
			uint nBytes = this.GetUIDMappingDataBytes();
			//Adjust
			this.m_nUIDMappingDataFile = this.AdjustEccBlock(
						(nBytes + ((uint)LogicalBlockSizeType.Size2048 - 1))
							/ (uint)LogicalBlockSizeType.Size2048, false);
            
            // For example 208 bytes round up to 1 block, which AdjustEccBlock then turns into 32.
            return this.m_nUIDMappingDataFile;
        }

		/// <summary>
		/// メタデータファイルのセクタ数を計算
		/// </summary>
		/// <returns></returns>
        public uint CalcMetaDataFileSector()
        {
            // Cleared first, so a failed tree walk leaves the metadata size at 0 instead of a
            // stale value.
            m_nMetadataFile = 0;

            // 管理領域のセクタ数を計算
            uint nSectors = 0;
            // Counts all sectors depth-first from the root. The two-file root example gives 1
            // directory sector, 2 file sectors and 1 identifier block, so 4.
            if (!CalcMetaDataSectors(ref nSectors, m_pLogicalRoot))
            {
                return 0;
            }
            // In the example, 4 + 2 = 6 sectors, which AdjustEccBlock rounds up to 32.
            nSectors += 2;	// Space Bitmap Descriptor, File Set Descriptor
			// Adjust
            m_nMetadataFile = AdjustEccBlock(nSectors, false);

            return m_nMetadataFile;
        }

		/// <summary>
		/// メタデータファイルのセクタ数を計算(AED)
		/// </summary>
		/// <returns></returns>
        public uint CalcMetaDataFileSectorAED()
        {
            // Cleared for the same reason as in CalcMetaDataFileSector, but the counting is based
            // on recorded extents.
            m_nMetadataFile = 0;

            // 管理領域のセクタ数を計算
            uint nSectors = 0;
            if (!CalcMetaDataSectorsAED(ref nSectors, m_pLogicalRoot))
            {
                return 0;
            }
            nSectors += 2;	// Space Bitmap Descriptor, File Set Descriptor
            // Adjust
            m_nMetadataFile = AdjustEccBlock(nSectors, false);

            return m_nMetadataFile;
        }

		/// <summary>
		/// メタデータファイルとメタデータミラーファイルのセクタ数を計算
		/// </summary>
		/// <returns></returns>
        public uint CalcMetaDataSectors()
        {
            // The mirror is a copy of the metadata file and has the same size.
            m_nMetadataMirrorFile = CalcMetaDataFileSector();
            // Returns the primary size, which is equal to the mirror size; both are 0 if the tree
            // walk failed.
            return m_nMetadataFile;
        }

		/// <summary>
		/// メタデータファイルとメタデータミラーファイルのセクタ数を計算(AED)
		/// </summary>
		/// <returns></returns>
        public uint CalcMetaDataSectorsAED()
        {
            // Sets the mirror to the same rounded size as the metadata file; both are 0 if the
            // tree walk failed.
            m_nMetadataMirrorFile = CalcMetaDataFileSectorAED();
            return m_nMetadataFile;
        }

		/// <summary>
		/// 指定レイヤーのファイルセクタ数を計算
		/// </summary>
		/// <param name="byLayer"></param>
		/// <returns></returns>
        public uint CalcTotalFileSector(byte byLayer)
        {
            // Layer 0 means the layer-0 count, and any other value means layer 1. Rounding is done
            // in place and repeating it changes nothing; for example 1000 becomes 1024.
            if (byLayer == 0)
            { 
                m_nFiles_0 = AdjustEccBlock(m_nFiles_0, false);
                return m_nFiles_0;
            }
            m_nFiles_1 = AdjustEccBlock(m_nFiles_1, false);
            return m_nFiles_1;
        }

		/// <summary>
		/// 論理パスを取得
		/// </summary>
		/// <param name="pFile"></param>
		/// <returns></returns>
        public string GetLogicalFilePath(CAllocationFile pFile)
        {
            // Builds a path such as "\STREAM\A.m2ts" by prepending "\" and each parent name while
            // walking up toward the root.
            if (pFile == null)
            {
                return null;
            }
            CBaseFile pParent;
            string pPath;
            pPath = String.Copy(pFile.FileName);
            // The leaf name goes in first, and each ancestor is then inserted before it with its
            // own leading backslash.
            pPath = pPath.Insert(0, "\\");
            pParent = pFile.ParentDir;
			if (pParent != null)
            {
                do
                {
                    // The walk stops at ID 0 without adding a name, so the unnamed root never
                    // appears in the path.
                    if (pParent.FileId == 0)
                    {
                        break;// Root Directory OK
                    }
                    // A named ancestor is needed for every level below the root; a null name makes
                    // the whole path null.
                    if (pParent.FileName == null)
                    {
                        return null;	// Invalid File Name
                    }
                    pPath = pPath.Insert(0, pParent.FileName);
                    pPath = pPath.Insert(0, "\\");
                    // The parent reference has to be cast to read ParentDir, because it is reached
                    // through the CBaseFile type.
                    if (pParent.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
                    {
                        pParent = ((CAllocationDirectory)pParent).ParentDir;
                    }
                    else
                    {
                        pParent = ((CAllocationFile)pParent).ParentDir;
                    }
                }
                while (pParent != null);
            }
            return pPath;
        }

		/// <summary>
		/// ファイルをサーチ
		/// </summary>
		/// <param name="nFileId"></param>
		/// <param name="pParent"></param>
		/// <returns></returns>
        private CAllocationFile SearchFile(uint nFileId, CAllocationDirectory pParent)
        {
            CAllocationFile pItem = null;
            // Depth-first in child order: a matching file inside an earlier subdirectory is found
            // before a later sibling file with the same ID.
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                pItem = pParent.GetDirectoryOrFile(i) as CAllocationFile;
                if (pItem != null)
                {
                    // Only files are matched, so a directory that has the same ID is skipped and
                    // its contents are searched.
                    if (pItem.FileId == nFileId)
                    {
                        return pItem;
                    }
                }
                else
                {
					CAllocationDirectory childParent = 
						pParent.GetDirectoryOrFile(i) as CAllocationDirectory;
                    if (childParent != null)
                    {
						// Returns as soon as the subtree yields a match; otherwise the loop
						// continues with the next sibling.
						pItem = this.SearchFile(nFileId, childParent);
                        if (pItem != null)
                        {
                            return pItem;
                        }
                    }
                }
            }
            return null;// nFileId does not exist
        }

		/// <summary>
		/// ファイルをサーチ
		/// </summary>
		/// <param name="nFileId"></param>
		/// <returns></returns>
        public CAllocationFile SearchFile(uint nFileId)
        {
            return SearchFile(nFileId, m_pLogicalRoot);
        }
		
		/// <summary>
		/// 論理ファイルＩＤを取得
		/// </summary>
		/// <param name="IDs"></param>
		/// <param name="pParent"></param>
		/// <returns></returns>
        private int GetLogicalFileIDs(ArrayList IDs, CAllocationDirectory pParent)
        {
            CBaseFile pItem;
            // Appends the IDs of all files in depth-first order as decimal strings; directories
            // contribute only their contents.
            for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
            {
                pItem = pParent.GetDirectoryOrFile(i);
                if (pItem != null)
                {
                    if (pItem.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE)
                    {
                        IDs.Add(Convert.ToString(pItem.FileId));
                    }
                    else
                    {
                        GetLogicalFileIDs(IDs, (CAllocationDirectory)pItem);
                    }
                }
            }
            // The list is not cleared, so the count includes any entries the caller put in before
            // the call.
            return IDs.Count;
        }

		/// <summary>
		/// 論理ファイルＩＤを取得
		/// </summary>
		/// <param name="IDs"></param>
		/// <returns></returns>
        public int GetLogicalFileIDs(ArrayList IDs)
        {
            return GetLogicalFileIDs(IDs, m_pLogicalRoot);
        }

		/// <summary>
		/// ファイルの開始ＬＢＮ
		/// </summary>
		/// <returns></returns>
        public uint GetFileStartLBN()
        {
            // File data starts directly after the UID mapping data, which is placed after the
            // metadata file plus 32 blocks.
            return m_nMetadataFile + m_nUIDMappingDataFile + 32;
        }
        
		/// <summary>
		/// UIDマッピングデータの開始ＬＢＮ
		/// </summary>
		/// <returns></returns>
        public uint GetUIDMappingDataStartLBN()
        {
            // Only valid after CalcMetaDataSectors or CalcMetaDataFileSector has set
            // m_nMetadataFile.
            return m_nMetadataFile + 32;
        }
        
		/// <summary>
		/// ボリュームスペースのサイズ
		/// </summary>
		/// <returns></returns>
        public uint GetVolumeSpaceLength()
        {
            // Adds both fixed volume structure areas to the logical space. For a two-layer volume
            // with MirrorLayerNo 0 or 1, this equals GetLayerLength(0) + GetLayerLength(1).
            return GetLogicalVolumeSpaceLength()
                + m_nRserveVolumeStructure + m_nVolumeStructure;
        }

		/// <summary>
		/// 論理ボリュームスペースのサイズ
		/// </summary>
		/// <returns></returns>
        public uint GetLogicalVolumeSpaceLength()
        {
            // Adds 64 to the area sizes; for example metadata 32, mirror 32, UID mapping 32 and
            // layer-0 files 1024 give 1184.
            return m_nMetadataFile + (
                m_nFiles_1 + m_nMetadataMirrorFile
                + m_nFiles_0 + m_nUIDMappingDataFile) + 64;
        }

		/// <summary>
		/// レイヤーのレングス
		/// </summary>
		/// <param name="byLayer"></param>
		/// <returns></returns>
        public uint GetLayerLength(byte byLayer)
        {
            uint nLayerLength;
            // Layer 0 always holds the volume structure, the layer-0 files, the UID mapping data
            // and the metadata. With values 288, 1024, 32 and 32, the base is 1408.
            if (byLayer == 0)
            {
				// ボリュームストラクチャ＋ファイル＋ＵＩＤマッピングデータ＋メタデータ＋アンカー
                nLayerLength = m_nVolumeStructure + m_nFiles_0 + m_nUIDMappingDataFile 
					+ m_nMetadataFile + 32; // Anchor Volume Descriptor Pointers
                // A single-layer volume also takes the reserve structure and the mirror, so 1408 +
                // 288 + 32 + 32 = 1760, which equals GetVolumeSpaceLength for the same values with
                // no layer-1 files.
                if (this.m_byNumOfLayers == 1)
                {
                    nLayerLength = m_nRserveVolumeStructure + m_nMetadataMirrorFile 
						+ nLayerLength + 32;    // Anchor Volume Descriptor Pointers
                }
                else if (m_nMirrorLayerNo == 0)
                {
                    nLayerLength = m_nMetadataMirrorFile 
						+ nLayerLength + 32;    // Anchor Volume Descriptor Pointers
                }
            }
            else
            {   
                // Layer 1 always holds the layer-1 files and the reserve volume structure.
                nLayerLength = m_nFiles_1 + m_nRserveVolumeStructure;
                if (m_nMirrorLayerNo == 1)
                {	// ストラテジー方向
                    nLayerLength = m_nMetadataMirrorFile + nLayerLength + 32;
                }
            }
            return nLayerLength;
        }

		/// <summary>
		/// レイヤーのファーストＬＡＵアドレス
		/// </summary>
		/// <param name="byLayer"></param>
		/// <returns></returns>
        public uint GetLayerFAU(byte byLayer)
        {
            uint nFAU;
            if (byLayer == 0)
            {
                // The first address of layer 0 is the start of the data zone, which is 0x100000,
                // or 0x30000 for BD_RE_RECORDER_PC.
                nFAU = GetDataZoneSize();
            }
            else
            {
				if (this.m_driveType == MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
                {
                    // Layer 1 is addressed as the bitwise complement of layer 0's last address.
                    // Masked to 24 bits, a LAU(0) of 0x30FFF gives 0xFCF000.
                    nFAU = ~GetLayerLAU(0);
                }
				else
                {	// ピットの欠点を補う
                    // When LAU(0) is at most 0x1FFFFFE, this works out to 0x1FFFFFE − LAU(0); for
                    // example 0x100FFE gives 0x1EFF000.
                    nFAU = ~(GetLayerLAU(0) - (uint)0x1FFFFFF);
                }
            }
            if (this.m_driveType == MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
            {
                // The recorder type keeps only the low 24 bits of the address, for both layers.
                nFAU &= 0xFFFFFF;
            }
            return nFAU;
        }

		/// <summary>
		/// レイヤーのラストＬＡＵアドレス
		/// </summary>
		/// <param name="byLayer"></param>
		/// <returns></returns>
        public uint GetLayerLAU(byte byLayer)
        {
            uint nLAU;
            if (byLayer == 0)
            {
				if (this.m_driveType == MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
                {	//ＢＤ－ＲＥＣＯＲＤＥＲＰＣのみ１レイヤーに１セクタ多く交替先が必要
                    nLAU = GetDataZoneSize() + GetLayerLength(0) - 1;
                }
                else
                {
                    nLAU = GetDataZoneSize() + GetLayerLength(0) - 2;
                }
            }
            else
            {
                // Calls GetLayerFAU(1), which in turn calls GetLayerLAU(0), so there is no cycle.
                // Layer 1 ends its layer length minus one blocks after its first address.
                nLAU = GetLayerLength(1) + GetLayerFAU(1) - 1;
            }
            if (this.m_driveType == MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
            {
                // The result is masked again because the sum can carry past 24 bits even though
                // FAU(1) was already masked.
                nLAU &= 0xFFFFFF;
            }
            return nLAU;
        }

		/// <summary>
		/// データゾーンのサイズ
		/// </summary>
		/// <returns></returns>
        public uint GetDataZoneSize()
        {
            int dataZoneSize;
            // Every drive type except the recorder uses the larger data zone.
            if (this.m_driveType != MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
            {
                dataZoneSize = 0x100000;	//Format BD-ROM
            }
            else
            {
                dataZoneSize = 0x30000;		//ＢＤ－ＲＥＣＯＲＤＥＲＰＣ用は本当は0x30700 -> 交替マージン1536（0x600）セクタを含めてデータゾーンの最初から0x30000にする
            }
            return (uint)dataZoneSize;
        }

		/// <summary>
		/// エラー修正ブロックを調整
		/// </summary>
		/// <param name="nLBN"></param>
		/// <param name="driveTypeOn"></param>
		/// <returns></returns>
        public uint AdjustEccBlock(uint nLBN, bool driveTypeOn)
        {
            uint nLSN;
            // 16-block rounding happens only when driveTypeOn is true and the drive is the
            // recorder; every call in this class passes false.
            if (driveTypeOn)
            {
				if (this.m_driveType == MuxCommon.MuxDriveType.BD_RE_RECORDER_PC)
                {
                    nLSN = ((nLBN + 15) / 16) * 16;
                }
                else
				{
                    nLSN = ((nLBN + 31) / 32) * 32;
                }
            }
            else
            {
                // Rounds up to the next multiple of 32: 0 stays 0, 6 becomes 32 and 33 becomes 64.
                nLSN = ((nLBN + 31) / 32) * 32;
            }

            return nLSN;
        }

		/// <summary>
		/// LBNをLSNに変換
		/// </summary>
		/// <param name="nLBN"></param>
		/// <returns></returns>
        public uint ConvertLBNToLSN(uint nLBN)
        {
            // Adds 288, which equals the 0x120 fixed volume structure size.
            return nLBN + 288;
        }

		/// <summary>
		/// ファイル識別子記述子のレングスを取得
		/// </summary>
		/// <param name="pName"></param>
		/// <returns></returns>
        public uint GetFIDLength(string pName)
        {
            // Adds 38 to the identifier length and rounds up to a multiple of 4. "A.TXT" gives 5 +
            // 1 + 38 = 44, and an empty name gives 40.
            return ((GetLengthofFileIdentifier(pName) + 38 + 3 ) / 4) * 4;
        }

		/// <summary>
		/// ＣＰＳファイル情報を設定
		/// </summary>
		/// <param name="fileID"></param>
		/// <param name="cpsUnitNo"></param>
		/// <param name="skbNo"></param>
		/// <param name="segNo"></param>
		/// <param name="valNo"></param>
		/// <param name="isPlain"></param>
		/// <returns></returns>
		public CAllocationFile SetCPSFileInfo(uint fileID, ushort cpsUnitNo, 
			byte skbNo, byte segNo, byte valNo, 
			bool isPlain)
		{
			// Returns null and changes nothing if the ID is not a file anywhere in the tree.
			CAllocationFile pFile = this.SearchFile(fileID);
			if(pFile ==null)
			{
				return null;
			}
			pFile.CpsUnitNo = cpsUnitNo;
			pFile.CpsSkbNo = skbNo;
			pFile.CpsSegNo = segNo;
			pFile.CpsValNo = valNo;
			pFile.IsPlain = isPlain;
			return pFile;
		}


		/// <summary>
		///	ファイルＩＤの最大値を取得 
		/// </summary>
		/// <param name="parent">親ファイル</param>
		/// <returns></returns>
		public uint GetMaxFileID(
			CAllocationDirectory parent)
		{
			uint ret = 0;

			// A null argument starts the search at the root, and the root's own ID is never
			// compared.
			if(parent == null)
			{
				parent = this.m_pLogicalRoot;
			}
			CBaseFile item;
			for (int i = 0; i < parent.NumOfFilesAndDirectories; i++)
			{
				item = parent.GetDirectoryOrFile(i);
				// Both files and directories count toward the maximum; an empty tree gives 0.
				if (ret < item.FileId)
				{
					ret = item.FileId;
				}
				if (item.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
				{
					// Subdirectories are searched recursively, so IDs at any depth are included.
					uint childMax = this.GetMaxFileID((CAllocationDirectory)item);
					if(ret < childMax)
					{
						ret = childMax;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// ファイルＩＤを取得 
		/// （ＡＡＣＳフォルダのみ）
		/// </summary>
		/// <param name="parent">親ファイル</param>
		/// <param name="bBack">バックアップ</param>
		/// <returns></returns>
		public uint GetAACSFolderID(
			CAllocationDirectory parent,
			bool bBack)
		{
			uint result = 0;

			if(parent == null)
			{
				//念のため
				parent = this.m_pLogicalRoot;
			}
			CBaseFile item;
			for (int i = 0; i < parent.NumOfFilesAndDirectories; i++)
			{
				item = parent.GetDirectoryOrFile(i);
				// Only directories are checked; files at any level are skipped.
				if (item.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
				{
					CAllocationDirectory dir = item as CAllocationDirectory;
					// The first directory in depth-first order that is an AACS directory and whose
					// backup flag equals bBack is the result.
					if(dir.IsAACSDirectory && dir.IsBackUpDirectory == bBack)
					{
							result = dir.FileId;
							break;
					}
					// The result is overwritten by each subtree search, so a subtree that returns
					// 0 lets the loop go on; a match whose ID is 0 cannot be told apart from not
					// found.
					if((result = this.GetAACSFolderID(dir,bBack)) != 0)
					{
						break;
					}
				}
			}
			return result ;
		}
        public uint AdjustHashBlock(uint nLBN)
        {
            // Rounds up to a multiple of 96; for example 100 becomes 192, and 96 stays 96.
            return ((nLBN + 95) / 96) * 96;
        }
		/// <summary>
		/// ディレクトリを探す
		/// </summary>
		/// <param name="nDirId">ディレクトリＩＤ</param>
		/// <param name="pParent">親ディレクトリの検索</param>
		/// <returns>検索した</returns>
		private CAllocationDirectory SearchDirectory(uint nDirId, CAllocationDirectory pParent)
		{
			CAllocationDirectory pItem = null;

			// Depth-first over child directories only; the directory passed in is never matched
			// against the ID itself.
			for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++)
			{
				pItem = pParent.GetDirectoryOrFile(i) as CAllocationDirectory;
				if (pItem != null)
				{
					if (pItem.FileId == nDirId)
					{
						return pItem;
					}
                    // The search goes down only into directories that report at least one
                    // subdirectory.
                    if (pItem.NumOfDirectories != 0)
                    {
                        pItem = SearchDirectory(nDirId, pItem);
                        if (pItem != null)
                        {
                            return pItem;
                        }
                    }
				}
			}
			return null;
		}
		/// <summary>
		/// ディレクトリ検索
		/// </summary>
		/// <param name="nDirId">ディレクトリＩＤ</param>
		/// <returns></returns>
		private CAllocationDirectory SearchDirectory(uint nDirId)
		{
			//検索先が0のときはルート
			if(nDirId == 0)
			{
				// ID 0 always means the root, even if a child directory also has ID 0.
				return this.m_pLogicalRoot;
			}
			return SearchDirectory(nDirId, m_pLogicalRoot);
		}

		/// <summary>
		/// ファイル識別子のレングスを取得
		/// </summary>
		/// <param name="pFileIdentifier"></param>
		/// <returns></returns>
        private uint GetLengthofFileIdentifier(String pFileIdentifier)
        {
            uint nLengthofFileIdentifier;

            // Counts UTF-16 code units; a null name throws NullReferenceException here.
            nLengthofFileIdentifier = (uint)pFileIdentifier.Length;

            if (nLengthofFileIdentifier == 0)
            {
                return 0;
            }

            // Adds one to any non-empty name, so "A.TXT" counts as 6.
            nLengthofFileIdentifier += 1;

			// The result is capped at 255, so a name of 300 characters counts as 255.
			if (nLengthofFileIdentifier > 255)
			{
				nLengthofFileIdentifier = 255;
			}
            return nLengthofFileIdentifier;
        }
    }
}
