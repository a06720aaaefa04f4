/*
 * Builds the rows of a content hash table from the allocator's physical file list and derives
 * per-layer header counts from them. CreateInfo and WriteFile run the same four steps in a fixed
 * order: read the layer-break LBN, build one CContentHashItem per stream file (two for a
 * layer-break file split by PTS), sort the items and assign running start hash-unit numbers, then
 * total the hash units and clip files per layer. WriteFile then writes layer 0 and its backup, and
 * writes layer 1 only when a layer-break file ID is set. Hash-unit counts come from integer
 * division of byte counts by 196608, so partial units are dropped.
 */
namespace FileAllocator
{
    using MuxCommon;
    using System;
    using System.Collections;    // ArrayList
    using System.IO;

    /// <summary>
    /// One table row: a stream file's hash-unit count within one layer. HUOffset is set only on the
    /// layer-1 row of a layer-break file split by PTS, where it equals the layer-0 row's HUCount.
    /// </summary>
    public class CContentHashItem
    {
        private uint m_clipNo;
        private uint m_startHUNo;
        private uint m_HUOffset;
        private uint m_HUCount;
        private uint m_fileID;
        private byte m_layerNo;

        public CContentHashItem()
        {
            m_clipNo = 0;
            m_startHUNo = 0;
            m_HUOffset = 0;
            m_HUCount = 0;
            m_fileID = 0;
            m_layerNo = 0;
        }
        public uint ClipNo
        {
            get { return m_clipNo; }
            set { m_clipNo = value; }
        }
        public uint StartHUNo
        {
            get { return m_startHUNo; }
            set { m_startHUNo = value; }
        }
        public uint HUOffset
        {
            get { return m_HUOffset; }
            set { m_HUOffset = value; }
        }
        public uint HUCount
        {
            get { return m_HUCount; }
            set { m_HUCount = value; }
        }
        public uint FileID
        {
            get { return m_fileID; }
            set { m_fileID = value; }
        }
        public byte LayerNo
        {
            get { return m_layerNo; }
            set { m_layerNo = value; }
        }
    }

    public partial class CContentHashTable : MuxNotice
    {
        private CAllocator m_allocator;
        private CAllocationDirectory m_root;
        private ArrayList m_items;                              // array list of CContentHashItem
        private CErrorDetail m_pError;
        private string m_folder;
        /// <summary>
        /// File ID of the layer-break file; 0 is treated by WriteFile as "no layer 1", so layer 1
        /// is neither written nor backed up.
        /// </summary>
        private uint m_layerBreakFileID;                       // file id
        private bool m_layerBreakIsPTS;
        private uint m_layerBreakLBN;
        private uint m_TotalNumOfHU;
        private uint m_NumOfHU_0;
        private uint m_NumOfHU_1;
        private UInt16 m_NumOfClipFiles_0;
        private UInt16 m_NumOfClipFiles_1;
        private uint m_CHTOffset_0;
        private uint m_CHTOffset_1;
        /// <summary>
        /// These IDs and their _back counterparts choose which files ResetFileSize refreshes for
        /// layers 0 and 1.
        /// </summary>
        private uint m_FileID_0;
        private uint m_FileID_1;
        private uint m_FileID_0_back;
        private uint m_FileID_1_back;

        public CContentHashTable()
        {
            m_allocator = null;
            m_root = null;
            m_pError = null;
            m_folder = null;
            m_layerBreakFileID = 0;
            m_layerBreakIsPTS = false;
            m_layerBreakLBN = 0;
            m_TotalNumOfHU = 0;
            m_NumOfHU_0 = 0;
            m_NumOfHU_1 = 0;
            m_NumOfClipFiles_0 = 0;
            m_NumOfClipFiles_1 = 0;
            m_CHTOffset_0 = 0;
            m_CHTOffset_1 = 0;
            m_FileID_0 = 0;
            m_FileID_1 = 0;
            m_FileID_0_back = 0;
            m_FileID_1_back = 0;
            m_items = new ArrayList();
        }
        public void SetRootFolder(CAllocationDirectory root)
        {
            m_root = root;
        }
        public void SetError(CErrorDetail pError)
        {
            m_pError = pError;
        }
        public void SetAllocator(CAllocator pa)
        {
            m_allocator = pa;
        }
        public void SetFolder(string path)
        {
            m_folder = path;
        }
        public string GetFolder()
        {
            return m_folder;
        }
        public void SetLayerBreakFile(uint fileID, bool isPTS)
        {
            m_layerBreakFileID = fileID;
            m_layerBreakIsPTS = isPTS;
        }
        /// <summary>
        /// Fills the file at path with size zero bytes, writing in chunks of at most 1024. For
        /// example, size 2500 writes 1024, 1024, then 452 bytes; size 0 leaves an empty file.
        /// </summary>
        private bool CreateEmptyFile(string path, uint size)
        {
            uint cnt;
            uint numOfBuffer;
            byte[] zero;
            BinaryWriter bw;
            FileStream fs = null;
            try
            {
                FileAttributes fa = (FileAttributes)0;
                bool ex = File.Exists(path);
                if (ex)
                {
                    fa = File.GetAttributes(path);
                    // Deleting first lets FileMode.Create succeed even when the old file carries
                    // attributes such as read-only (cleared so that it can be deleted); those
                    // attributes are put back afterwards.
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                fs = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                bw = new BinaryWriter(fs);
                //
                // initialize buffer
                //
                zero = new byte[1024];
                zero.Initialize();

                //
                // calc number of buffer
                //
                if (size > 1024)
                {
                    // For sizes up to 1024, the chunk equals the whole size, so the loop runs
                    // once.
                    numOfBuffer = 1024;
                }
                else
                {
                    numOfBuffer = size;
                }
                //
                // allocation
                //
                cnt = size;
                while (cnt > 0)
                {
                    if (cnt < numOfBuffer)
                    {
                        // Shrinks the last chunk to the remainder so that exactly size bytes are
                        // written.
                        numOfBuffer = cnt;
                    }
                    bw.Write(zero, 0, (Int32)numOfBuffer);
                    cnt = cnt - numOfBuffer;
                }
                bw.Close();
                fs.Close();
                if (ex)
                {
                    // Puts back the attributes read before the delete, including read-only, only
                    // after the writer has been closed.
                    File.SetAttributes(path, fa);
                }
            }
            catch (Exception se)
            {
                // the handle is released even when the buffered bytes cannot be written
                if (fs != null)
                {
                    try { fs.Close(); } catch (IOException) { }
                }
                // The error is recorded and handed to ThrowMuxErr; the false return applies only
                // if that call returns normally.
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, se.Message);
                ThrowMuxErr(MuxStatusCode.RC_ERROR_IO, se.Message, -1.0f, path);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Computes header and item data without writing files. The order matters: CreateItems
        /// needs the LBN from GetLayerBreakLBN to split a file, and CreateHeaderInfo totals the
        /// start-numbered items.
        /// </summary>
        public void CreateInfo()
        {
            GetLayerBreakLBN();
            CreateItems();
            SetStartHUNo();
            CreateHeaderInfo();
        }
        /// <summary>
        /// Rebuilds all table data, then writes layer 0 and copies it to backup, stopping with
        /// false at the first failing step.
        /// </summary>
        public bool WriteFile()
        {
            GetLayerBreakLBN();
            CreateItems();
            SetStartHUNo();
            CreateHeaderInfo();
            if (WriteFile(0) == false)
            {
                return false;
            }
            if (CopyToBackup(0) == false)
            {
                return false;
            }
            if (m_layerBreakFileID > 0)
            {
                if (WriteFile(1) == false)
                {
                    return false;
                }
                if (CopyToBackup(1) == false)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Size of the per-clip part that comes before the hash values: 12 bytes per clip file
        /// counted in the layer. For example, 3 layer-0 clip files give 36.
        /// </summary>
        public uint GetHashValueOffset(byte layer)
        {
            int val;
            if (layer == 0)
            {
                val = (m_NumOfClipFiles_0 * 12);
            }
            else
            {
                val = (m_NumOfClipFiles_1 * 12);
            }
            return (uint)val;
        }
        public uint TotalNumOfHU
        {
            get { return m_TotalNumOfHU; }
        }
        public uint NumOfHU_0
        {
            get { return m_NumOfHU_0; }
        }
        public uint NumOfHU_1
        {
            get { return m_NumOfHU_1; }
        }
        public UInt16 NumOfClipFiles_0
        {
            get { return m_NumOfClipFiles_0; }
        }
        public UInt16 NumOfClipFiles_1
        {
            get { return m_NumOfClipFiles_1; }
        }
        public uint CHTOffset_0
        {
            get { return m_CHTOffset_0; }
        }
        public uint CHTOffset_1
        {
            get { return m_CHTOffset_1; }
        }
        public uint FileID_0
        {
            get { return m_FileID_0; }
            set { m_FileID_0 = value; }
        }
        public uint FileID_1
        {
            get { return m_FileID_1; }
            set { m_FileID_1 = value; }
        }
        public uint FileID_0_back
        {
            get { return m_FileID_0_back; }
            set { m_FileID_0_back = value; }
        }
        public uint FileID_1_back
        {
            get { return m_FileID_1_back; }
            set { m_FileID_1_back = value; }
        }
        public uint LayerBreakLBN
        {
            get { return m_layerBreakLBN; }
        }
        /// <summary>
        /// Table size for a layer: 8 bytes per hash unit plus 12 per clip. Layer 0 counts files
        /// before the layer-break file; the break file itself adds its whole hash-unit count and
        /// one clip only when the break is PTS. Layer 1 counts the break file and every file after
        /// it. For example, 10 hash units in 2 clips give 80 + 24 = 104.
        /// </summary>
        private uint CalcFileSize(byte layer)
        {
            uint cnt;
            uint sumHUs = 0;
            ArrayList fileList;
            CAllocationFile cf;
            int i;
            uint addr;
            bool isSet = false;
            cnt = 0;
            fileList = m_allocator.GetPhysicalFileList();
            if (layer == 0)
            {
                for (i = 0; i < fileList.Count; i++)
                {
                    cf = fileList[i] as CAllocationFile;
                    // When no file has this ID (for example, the ID is 0), the loop runs through
                    // every file without breaking.
                    if (m_layerBreakFileID == cf.FileId)
                    {
                        if (m_layerBreakIsPTS == true)
                        {
                            sumHUs += GetClipHUNum(cf);
                            cnt += 1;
                        }
                        break;
                    }
                    sumHUs += GetClipHUNum(cf);
                    cnt += GetClipNum(cf);
                }
            }
            else
            {
                for (i = 0; i < fileList.Count; i++)
                {
                    cf = fileList[i] as CAllocationFile;
                    if (m_layerBreakFileID == cf.FileId)
                    {
                        isSet = true;
                    }
                    else
                    {
                        if (isSet == false)
                        {
                            continue;
                        }
                    }
                    sumHUs += GetClipHUNum(cf);
                    cnt += GetClipNum(cf);
                }
            }
            addr = (sumHUs * 8) + (cnt * 12);
            return addr;
        }
        private uint GetClipHUNum(CBaseFile pFile)
        {
            int num = 0;
            if (IsCPFile(pFile) == true)
            {
                // Whole hash units only; for example, a 500000-byte file gives 500000 / 196608 =
                // 2.
                num = (int)(pFile.FileSize / 196608);
            }
            return (uint)num;
        }
        private uint GetClipNum(CBaseFile pFile)
        {
            int num = 0;
            if (IsCPFile(pFile) == true)
            {
                num = 1;
            }
            return (uint)num;
        }
        /// <summary>
        /// Resets the LBN to 0 when the allocator has no layer break, so a stale value from an
        /// earlier run is not reused.
        /// </summary>
        private void GetLayerBreakLBN()
        {
            m_layerBreakLBN = 0;
            CLayerBreak lb = m_allocator.LayerBreak;
            if (lb != null)
            {
                m_layerBreakLBN = lb.LayerBreakPoint;
            }
        }
        /// <summary>
        /// Walks the physical files in list order, with the layer starting at 0. A non-stream file
        /// matching the break ID moves every later file to layer 1. A stream break file gets a
        /// layer-0 row first when m_layerBreakIsPTS is set, and its main row always goes to layer
        /// 1. The list is cleared first, so repeated runs do not duplicate rows.
        /// </summary>
        private int CreateItems()
        {
            CAllocationFile cf;
            int i;
            byte layer = 0;
            CContentHashItem prevItem = null;
            CContentHashItem item;
            ArrayList fileList;
            layer = 0;                                  // [1]layer-0
            fileList = m_allocator.GetPhysicalFileList();
            m_items.Clear();
            for (i = 0; i < fileList.Count; i++)
            {
                cf = fileList[i] as CAllocationFile;
                if (!IsCPFile(cf) && m_layerBreakFileID == cf.FileId)
                {
                    layer = 1;
                }
                //
                // 1 line per 1 MultiplexStream
                //
                if (IsCPFile(cf))
                {
                    if (m_layerBreakFileID == cf.FileId)
                    {
                        if (m_layerBreakIsPTS)
                        {
                            // This layer-0 row must be added before the layer-1 row is created,
                            // because CreateItem looks it up with FindLayerBreakItem to set
                            // HUOffset.
                            CContentHashItem tmp = CreateItem(cf, prevItem, layer);
                            m_items.Add(tmp);
                            prevItem = tmp;
                        }
                        layer = 1;
                    }
                    item = CreateItem(cf, prevItem, layer);
                    m_items.Add(item);
                    prevItem = item;
                }
            }
            return m_items.Count;
        }
        private void SetStartHUNo()
        {
            int i;
            CContentHashItem tmp;
            uint startHUNo = 0;
            // Hash-unit numbering follows the order set by CContentHashTableCompare, not the
            // file-list order. For example, sorted HUCounts 3, 5 and 2 get start numbers 0, 3 and
            // 8.
            SortItemByLayerAndClipNo();
            for (i = 0; i < m_items.Count; i++)
            {
                tmp = m_items[i] as CContentHashItem;
                tmp.StartHUNo = startHUNo;
                startHUNo += tmp.HUCount;
            }
        }
        private CContentHashItem CreateItem(CAllocationFile pFile, CContentHashItem prev, byte layer)
        {
            CContentHashItem item = new CContentHashItem();
            CContentHashItem itemlb;
            item.ClipNo = CCPInfo.ClipName2No(pFile.FileName);
            item.FileID = pFile.FileId;
            item.LayerNo = layer;
            item.HUCount = GetHushNumber(pFile);
            // Only a PTS-split break file gets a count for one layer's part of its extents; every
            // other stream file gets its whole-file count.
            if (m_layerBreakFileID == pFile.FileId && m_layerBreakIsPTS)
            {
                item.HUCount = GetLayerBreakHUNum(pFile, layer);
                if (layer == 1)
                {
                    itemlb = FindLayerBreakItem(pFile.FileId, 0);
                    if (itemlb != null)
                    {
                        // A layer-1 row starts after the hash units already counted in layer 0, so
                        // its HUOffset equals that layer-0 row's HUCount.
                        item.HUOffset = itemlb.HUCount;
                    }
                }
            }
            return item;
        }
        private uint GetHushNumber(CAllocationFile target)
        {
            if (IsCPFile(target) == false)
            {
                return 0;
            }
            return (uint)(target.FileSize / 196608);
        }
        private CContentHashItem FindLayerBreakItem(uint nFileID, byte layer)
        {
            CContentHashItem item;
            for (int i = 0; i < m_items.Count; i++)
            {
                item = m_items[i] as CContentHashItem;
                if (item.FileID == nFileID && item.LayerNo == layer)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Rows with zero hash units add nothing to the unit totals and are not counted as clip
        /// files, but they stay in m_items.
        /// </summary>
        private void CreateHeaderInfo()
        {
            CContentHashItem item;
            m_NumOfHU_1 = 0;
            m_NumOfHU_0 = 0;
            //
            // create
            //
            m_NumOfClipFiles_1 = 0;
            m_NumOfClipFiles_0 = 0;
            for (int i = 0; i < m_items.Count; i++)
            {
                item = m_items[i] as CContentHashItem;
                if (item.LayerNo == 0)
                {
                    m_NumOfHU_0 += item.HUCount;
                    if (item.HUCount > 0)
                    {
                        m_NumOfClipFiles_0 += 1;
                    }
                }
                else
                {
                    m_NumOfHU_1 += item.HUCount;
                    if (item.HUCount > 0)
                    {
                        m_NumOfClipFiles_1 += 1;
                    }
                }
            }
            m_TotalNumOfHU = m_NumOfHU_1 + m_NumOfHU_0;
        }
        /// <summary>
        /// Layer 0 sums extent lengths up to, but not including, the first extent whose LBN is at
        /// or past the break LBN. Layer 1 sums from that extent to the end, including later extents
        /// with lower LBNs. For example, with extents (LBN 100, 393216 bytes) and (LBN 500, 196608
        /// bytes) and a break at 400, layer 0 gets 2 and layer 1 gets 1.
        /// </summary>
        private uint GetLayerBreakHUNum(CAllocationFile pFile, byte layer)
        {
            long FileSize = 0;
            int Index;
            int MaxIndex = pFile.NumOfExtents;
            CExtent e;
            bool isSet;
            if (layer == 0)
            {
                for (Index = 0; Index < MaxIndex; ++Index)
                {
                    e = pFile.GetExtent(Index);
                    if (e.LBN >= m_layerBreakLBN)
                    {
                        break;
                    }
                    FileSize += e.ExtentLength;
                }
            }
            else
            {
                isSet = false;
                for (Index = 0; Index < MaxIndex; ++Index)
                {
                    e = pFile.GetExtent(Index);
                    if (e.LBN >= m_layerBreakLBN)
                    {
                        isSet = true;
                    }
                    else
                    {
                        if (isSet == false)
                        {
                            continue;
                        }
                    }
                    FileSize += e.ExtentLength;
                }
            }
            // The sum is divided once, so remainders from separate extents add up before
            // truncation.
            return (uint)(FileSize / 196608);
        }
        /// <summary>
        /// Only stream files (not directories) carry hash units.
        /// </summary>
        private bool IsCPFile(CBaseFile pFile)
        {
            if (pFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
            {
                return false;
            }
            // The cast expects every non-directory file to be a CAllocationFile.
            if ((pFile as CAllocationFile).IsStreamFile)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Brings FileSize in line with the file's length on disk, for the files whose IDs match
        /// that layer's main or back ID; any other layer value processes every file. A changed size
        /// replaces all extents with a single extent at the old first extent's layer and LBN.
        /// </summary>
        private void ResetFileSize(byte layer)
        {
            CAllocationFile cf;
            int i;
            CExtent e;
            uint numOfSectors;
            ArrayList fileList;
            fileList = m_allocator.GetPhysicalFileList();
            for (i = 0; i < fileList.Count; i++)
            {
                cf = fileList[i] as CAllocationFile;
                if (layer == 0)
                {
                    if (m_FileID_0 != cf.FileId && m_FileID_0_back != cf.FileId)
                    {
                        continue;
                    }
                }
                else if (layer == 1)
                {
                    if (m_FileID_1 != cf.FileId && m_FileID_1_back != cf.FileId)
                    {
                        continue;
                    }
                }
                FileInfo fi = new FileInfo(cf.FilePath);
                if (cf.FileSize != fi.Length)
                {
                    cf.FileSize = fi.Length;
                    e = cf.GetExtent(0);
                    // With no first extent, only FileSize is updated; a new size of 0 removes the
                    // extents and adds none.
                    if (e != null)
                    {
                        cf.RemoveAllExtent();
                        if (cf.FileSize > 0)
                        {
                            numOfSectors = (uint)(cf.FileSize / 2048);
                            if (cf.FileSize % 2048 != 0)
                            {
                                // Rounds up to whole sectors; for example, 5000 bytes give 2 + 1 =
                                // 3 sectors of 2048.
                                numOfSectors += 1;
                            }
                            cf.AddExtent(e.Layer, e.LBN, (uint)(cf.FileSize), numOfSectors);
                        }
                    }
                }
            }
        }
        private void SortItemByLayerAndClipNo()
        {
            CContentHashTableCompare com = new CContentHashTableCompare();
            m_items.Sort(com);
        }
    }
}
