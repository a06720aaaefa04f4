using MuxCommon;

namespace FileAllocator
{
#region HXC_FILE

public enum FileType {
    FileType_m2tsifo,
    FileType_seqifo,
    FileType_cpilist,
    FileType_cpi,
    FileType_alignment
}

// logical block size of the volume in bytes
public enum LogicalBlockSizeType {
    Size2048 = 2048
}

/// <summary>
/// Stash clip-specific info in file cache sturcture.
/// </summary>
public class CClipFileInfo {
    /// <summary>
    /// Filled per clip and held alongside the cached file entry, so later steps can read clip data
    /// without looking it up again.
    /// </summary>
    public string m_pImfFolder;
    public uint m_nRecRate;
    public CLPI m_clpi;
    public ushort m_cpsUnitNo;
    public byte m_cpsSkbNo;
    public byte m_cpsSegNo;
    public byte m_cpsValNo;
    public bool m_isPlain;
    public byte m_cpi;
}
#endregion
}
