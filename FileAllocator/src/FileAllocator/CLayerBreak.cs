/*
 * Places a layer break inside a clip file at a requested presentation time and splits the file's
 * extents there. DoPtsBreak drives the flow. It reads the CPI file list for the STC id, maps the
 * PTS to a source packet number through the CPI records, and snaps that packet to a 96-block
 * boundary. It then checks the packet against an optional tolerance window. CreateExtent adds
 * layer-0 and layer-1 extents to the CAllocationFile from the running LBN cursor, and CheckMinSize
 * verifies that the layer-0 part is large enough for the jump. SetError, SetVolumeManager and
 * SetStartLBN should be called first, because DoPtsBreak uses those fields.
 */
using System;
using System.Collections;
using MuxCommon;

namespace FileAllocator {
    public class CLayerBreak : CMuxBase {
        /// <summary>
        /// Becomes true in the constructor only when both the STC id and the PTS are non-zero; it
        /// is never changed internally after that.
        /// </summary>
        private bool m_bLayerOver;

        /// <summary>
        /// LBN where layer-1 data resumes after the gap, set by CreateExtent once layer 0 is laid
        /// out.
        /// </summary>
        private uint	m_nLayerBreakPoint;
        private uint	m_nLayerBreak_FileId;
        private uint	m_nLayerBreak_StcId;
        private uint	m_nLayerBreak_Pts;
        private CAllocationFile	m_pFile;
        private CVolumeManager	m_pVolume;
        /// <summary>
        /// Tolerance window width in PTS units; zero disables the window check in DoPtsBreak,
        /// otherwise half of it is allowed on each side of the requested PTS.
        /// </summary>
        private uint	m_nRange;
        /// <summary>
        /// Running LBN cursor that advances with every extent added; GetLastLBN returns it after
        /// DoPtsBreak, so callers can continue allocating from there.
        /// </summary>
        private uint	m_nLBN;
        /// <summary>
        /// Number of blocks skipped between the end of layer 0 and m_nLayerBreakPoint; used for the
        /// jump-distance limit and the minimum-size calculation.
        /// </summary>
        private uint	m_nWidth;
        /// <summary>
        /// Byte length of the layer-0 segment, compared against the computed minimum in
        /// CheckMinSize.
        /// </summary>
        private long	m_nLastExtSize;
        private bool	m_bMirrorSpec;
        private ArrayList	m_pCpiList;
        private MuxDriveType m_driveType;
        private CErrorDetail	m_pError;

        public CLayerBreak(CAllocationFile pFile, uint nLayerBreak_FileId, uint nLayerBreak_StcId, uint nLayerBreak_Pts, ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD) {
            m_nLayerBreakPoint = 0;
            m_bLayerOver = false;
            m_pVolume = null;
            m_nRange = 0;
            m_nLBN = 0;
            m_nWidth = 0;
            m_nLastExtSize = 0;
            m_pCpiList = null;
            m_pError = null;

            if (nLayerBreak_StcId != 0 && nLayerBreak_Pts != 0)
                m_bLayerOver = true;

            m_pFile = pFile;
            m_nLayerBreak_FileId = nLayerBreak_FileId;
            m_nLayerBreak_StcId = nLayerBreak_StcId;
            m_nLayerBreak_Pts = nLayerBreak_Pts;
            m_bMirrorSpec = false;
            m_driveType = MuxDriveType.UNKNOWN;
        }

        public uint LayerBreakPoint {
            get { return m_nLayerBreakPoint; }
            set { m_nLayerBreakPoint = value; }
        }
        public bool LayerOver {
            get { return m_bLayerOver; }
            set { m_bLayerOver = value; }
        }
        public uint LayerBreak_FileId {
            get { return m_nLayerBreak_FileId; }
            set { m_nLayerBreak_FileId = value; }
        }
        public uint LayerBreak_StcId {
            get { return m_nLayerBreak_StcId; }
            set { m_nLayerBreak_StcId = value; }
        }
        public uint LayerBreak_Pts {
            get { return m_nLayerBreak_Pts; }
            set { m_nLayerBreak_Pts = value; }
        }
        public bool MirrorSpec {
            get { return m_bMirrorSpec; }
            set { m_bMirrorSpec = value; }
        }

        public void SetVolumeManager(CVolumeManager pVol) {
            m_pVolume = pVol;
        }
        public void SetRange(uint nRange) {
            m_nRange = nRange;
        }
        public void SetDriveType(MuxDriveType type) {
            m_driveType = type;
        }
        public void SetStartLBN(uint nLBN) {
            m_nLBN = nLBN;
        }
        public uint GetLastLBN() {
            return m_nLBN;
        }
        public void SetError(CErrorDetail pError) {
            m_pError = pError;
        }
        public string GetLastError() {
            return m_pError.GetLastErrorDescription();
        }
        /// <summary>
        /// Returns true only when every stage succeeds. Each failure records a message and status
        /// and stops, and extents already added by CreateExtent are left in place.
        /// </summary>
        public bool DoPtsBreak() {
            uint nSPN;

            // 196608 is the same lower bound that CreateExtent later applies to the layer-0
            // segment.
            if (m_pFile.FileSize < 196608L) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "Size of the Clip file is smaller than the Hash size.");
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }
            if (GetCpiList() <= 0) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: Cannot get CPI list.");
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }
            // Zero doubles as "not found", so a match at packet 0 is treated as a failure;
            // PtsToSpn has already recorded the error.
            if ((nSPN = PtsToSpn(m_nLayerBreak_Pts)) == 0) {
                return false;
            }
            if (m_nRange > 0) {
                uint nCheckPts;
                nCheckPts = SpnToPts(nSPN);
                // Maps the packet back to a PTS and requires it to be within ±range/2 of the
                // request. The lower bound is skipped when the request is below range/2, which
                // keeps the unsigned subtraction from wrapping. For example, with range 90000 and
                // request 100000, the mapped PTS must fall in 55000..145000.
                if ((m_nLayerBreak_Pts > m_nRange >> 1 && nCheckPts < (m_nLayerBreak_Pts - (m_nRange >> 1)))
                   || (nCheckPts > (m_nRange >> 1) + m_nLayerBreak_Pts)) {
                    m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: Effective range over.");
                    SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                    return false;
                }
            }

            long nCurPos;
            // Each source packet is 192 bytes, so this is the byte offset of the break.
            nCurPos = nSPN * 192L;
            if (nCurPos > m_pFile.FileSize) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: PTS position exceeded it to the length of the file. ");
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }

            uint nBreakLBN;
            // Rounds the byte offset up to whole 2048-byte blocks; that block count becomes the
            // layer-0 length.
            nBreakLBN = (uint)(nCurPos / 2048L);
            if ((nCurPos % 2048) != 0)
                ++nBreakLBN;
            if (CreateExtent(nBreakLBN) == false)
                return false;

            // Extents are already committed by this point, so a minimum-size failure is reported
            // after allocation.
            return CheckMinSize();
        }

        /// <summary>
        /// Picks the packet whose CPI entry PTS is closest to nPTS across all CPI files, then moves
        /// it to the nearer 96-block aligned packet.
        /// </summary>
        private uint PtsToSpn(uint nPTS) {
            uint nDiff = 0, nSPN = 0;
            uint nResult = 0;
            uint nMin = uint.MaxValue;

            // Only positive packet numbers compete; ties keep the earlier file because the
            // comparison is strict.
            for (int i = 0; i < m_pCpiList.Count; ++i) {
                string pCpiFileName = m_pCpiList[i] as string;
                if ((nSPN = GetSpn(pCpiFileName, nPTS, ref nDiff)) > 0) {
                    if (nMin > nDiff) {
                        nResult = nSPN;
                        nMin = nDiff;
                    }
                }
            }
            if (nResult == 0) {
                string strErrMsg;
                strErrMsg = "PTS LayerBreak: Specified PTS is not in the range of Clip.";
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, strErrMsg);
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return 0;
            }
            uint nLow;
            nLow = AdjustPacket(nResult);
            uint nLowPrev;
            nLowPrev = AdjustPacketPrev(nResult);

            // Example: packet 1500 is at byte 288000, which rounds up to block 141. The next
            // boundary is packet 2048 and the previous is packet 1024. Since 476 < 548, 1024 is
            // chosen. An already aligned packet gets a previous value of 0, so nLow is kept.
            if (nResult - nLowPrev < nLow - nResult && nLowPrev > 0)
                nResult = nLowPrev;
            else
                nResult = nLow;               
            // A boundary at or past the end of the file falls back to the lower boundary, when
            // there is one.
            if (nResult * 192L >= m_pFile.FileSize && nLowPrev > 0)
                nResult = nLowPrev;
            return nResult;
        }

        /// <summary>
        /// Returns the largest PTS any CPI file reports for the packet, falling back to the clip's
        /// end time (same halving and 31-bit mask) when none is positive.
        /// </summary>
        private uint SpnToPts(uint nSPN) {
            uint nMax = 0;
            uint nPTS;
            for (int i = 0; i < m_pCpiList.Count; ++i) {
                string pCpiFileName = m_pCpiList[i] as string;
                if ((nPTS = GetPts(pCpiFileName, nSPN)) > nMax) {
                    nMax = nPTS;
                }
            }
            if (nMax == 0) {
                nMax = (uint)(((long)m_pFile.PresentationEndTime >> 1) & Int32.MaxValue);
            }
            return nMax;
        }

        /// <summary>
        /// Rebuilds the list on each call and returns its count; it returns 0 when there is no IMF
        /// folder or no lines are read.
        /// </summary>
        private int GetCpiList() {
            CIMF_cpilist objCpiList;
            IMFData_CPIList data = null;

            // Created before the folder check, so the loops in PtsToSpn and SpnToPts see an empty
            // list rather than null.
            m_pCpiList = new ArrayList();
            if (m_pFile.ImfFolder == null) {
                return 0;
            }

            // The STC id is narrowed to a byte here and in the CPI readers.
            objCpiList = new CIMF_cpilist(m_pFile.ImfFolder, (byte)m_nLayerBreak_StcId);
            data = null;
            if (objCpiList.ReadLine(ref data)) {
                do {
                    m_pCpiList.Add(data.pCPIFileName);
                } while (objCpiList.ReadLine(ref data));
            }
            return m_pCpiList.Count;
        }

        /// <summary>
        /// Returns the packet where the first CPI record at or after nPTS begins, and sets nDiff to
        /// the PTS distance. It returns 0 when no record qualifies or when the first record
        /// matches.
        /// </summary>
        private uint GetSpn(string pCpiName, uint nPTS, ref uint nDiff) {
            CIMF_cpi cpi;
            uint nCurPTS;
            uint nCurSPN;
            uint nResult;
            IMFData_CPI record = new IMFData_CPI();
            uint nLastPAU;

            // Computed before the folder check and used as the PTS limit for records of type 0xFF,
            // which carry no usable PTS of their own.
            nLastPAU = (uint)(((long)m_pFile.PresentationEndTime >> 1) & Int32.MaxValue);
            if (m_pFile.ImfFolder == null) {
                return 0;
            }
            cpi = new CIMF_cpi(m_pFile.ImfFolder, (byte)m_nLayerBreak_StcId);
            if (cpi.Open((byte)m_nLayerBreak_StcId, pCpiName) == false) {
                return 0;
            }

            nResult = 0;
            nCurSPN = 0;
            if (cpi.ReadRecord(ref record)) {
                do {
                    // Record PTS values are halved and masked to 31 bits, so comparisons use the
                    // same units as nPTS and the clip end time.
                    nCurPTS = (uint)((record.uiPTS >> 1) & Int32.MaxValue);
                    if ((record.byType != 0xFF && nPTS <= nCurPTS) || (record.byType == 0xFF && nPTS <= nLastPAU)) {
                        // nCurSPN holds the end packet of the previous record, which is 0 for the
                        // first record.
                        nResult = nCurSPN;
                        nDiff = (uint)Math.Abs((Int64)nCurPTS - (Int64)nPTS);
                        break;
                    }
                    nCurSPN = record.uiEndSPN;
                } while (cpi.ReadRecord(ref record));
            }
            cpi.Close();
            return nResult;
        }
        /// <summary>
        /// Returns the PTS of the last record whose start packet is below nSPN. The result is 0 if
        /// nSPN is at or before the first record's start, or if no record starts at or after nSPN.
        /// </summary>
        private uint GetPts(string pCpiName, uint nSPN) {
            CIMF_cpi cpi;
            uint nPrevPTS;
            IMFData_CPI record = new IMFData_CPI();

            if (m_pFile.ImfFolder == null) {
                return 0;
            }
            cpi = new CIMF_cpi(m_pFile.ImfFolder, (byte)m_nLayerBreak_StcId);
            if (cpi.Open((byte)m_nLayerBreak_StcId, pCpiName) == false) {
                return 0;
            }
            uint nResult;
            nResult = 0;
            nPrevPTS = 0;
            if (cpi.ReadRecord(ref record)) {
                do {
                    // A record starting at or after nSPN ends the search, so the previous record's
                    // PTS is the one covering the packet.
                    if (nSPN <= record.uiStartSPN) {
                        nResult = nPrevPTS;
                        break;
                    }
                    nPrevPTS = (uint)((record.uiPTS >> 1) & Int32.MaxValue);
                } while (cpi.ReadRecord(ref record));
            }
            cpi.Close();
            return nResult;
        }
        /// <summary>
        /// Splits the file into a layer-0 segment of nBreakLBN blocks and a layer-1 remainder. Each
        /// is added as extents from m_nLBN, with the layer-break gap inserted between them.
        /// </summary>
        private bool CreateExtent(uint nBreakLBN) {
            long[] aryFileSeg = new long[2];
            aryFileSeg.Initialize();
            aryFileSeg[0] = nBreakLBN * 2048L;
            aryFileSeg[1] = m_pFile.FileSize - aryFileSeg[0];

            // The segment lengths are validated here, before any extent is added.
            if (aryFileSeg[0] < 196608L) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: Clip size allocated in Layer0 is smaller than the HASH size.");
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }
            long nHashRegionUnit = 6144L;
            // Rounding the break up to a block boundary can make the remainder negative, which
            // also fails here.
            if (aryFileSeg[1] < nHashRegionUnit) {
                string strError;
                strError = string.Format("PTS LayerBreak: Clip size allocated in Layer1 is smaller than {0} bytes.",
                            nHashRegionUnit.ToString());
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, strError);
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }

            for (int i = 0; i < aryFileSeg.Length; ++i) {
                long nRemain;
                nRemain = aryFileSeg[i];
                if (nRemain > 0) {
                    int nLayer;
                    nLayer = (byte)i;
                    do {
                        int nLen;
                        uint nBlockNum;
                        // The chunk cap 1073676288 is a whole number of 2048-byte blocks, so every
                        // chunk except the last starts on a block boundary.
                        if (nRemain > 1073676288L) {
                            nLen = 1073676288;
                        } else {
                            nLen = (int)nRemain;
                        }
                        // Divides by 2048 and rounds a partial final block up to a full block.
                        nBlockNum = (uint)nLen >> 11;
                        if ((nLen & 2047) != 0)
                            ++nBlockNum;
                        if (m_pFile.AddExtent((byte)nLayer, m_nLBN, (uint)nLen,
                            nBlockNum) == false) {
                            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: Extent calculation error.");
                            SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                            return false;
                        }
                        nRemain -= nLen;
                        m_nLBN += nBlockNum;
                    } while (nRemain > 0);
                }
                // Runs after layer 0 is placed and before layer 1, so the gap sits between the two
                // segments.
                if (i == 0) {
                    uint nTop;
                    nTop = m_nLBN;
                    // Skips 2 blocks and aligns to the ECC block boundary before the break point.
                    m_nLBN += 2;
                    m_nLBN = m_pVolume.AdjustEccBlock(m_nLBN, false);
                    // Add MetaData Non-Mirror area
                    if (m_bMirrorSpec == false) {
                        m_nLBN += 32;
                        m_nLBN = m_pVolume.MetadataMirrorFile + m_nLBN;
                    }

                    // Layer 1 starts here, because the next loop pass continues from m_nLBN.
                    m_nLayerBreakPoint = m_nLBN;
                    uint nEnd;
                    nEnd = m_nLBN;
                    m_nLastExtSize = aryFileSeg[0];
                    // The width includes the 2-block skip, the alignment and any metadata area.
                    // The limit is 8000 blocks for BD_RE and 40000 for every other drive type.
                    m_nWidth = nEnd - nTop;
                    if ((m_driveType == MuxDriveType.BD_RE && m_nWidth >= 8000) ||
                        (m_driveType != MuxDriveType.BD_RE && m_nWidth >= 40000)) {
                        m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, "PTS LayerBreak: Jump distance is too large.");
                        SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gathers the leading layer-0 extents and stops at the first extent on another layer. It
        /// then asks CSeamlessExtentSize for the minimum size that span needs for a jump of
        /// m_nWidth, and compares that minimum with the layer-0 byte length.
        /// </summary>
        private bool CheckMinSize() {

            CSeamlessExtentSize calc;
            CExtentInfo info = new CExtentInfo();
            string strError;
            uint nSizeBlock, nMinBlock;
            long nMin;
            for (int i = 0; i < m_pFile.NumOfExtents; ++i) {
                CExtent ext = m_pFile.GetExtent(i);
                if (ext.Layer != 0)
                    break;
                info.Add(ext);
            }
            long nFirstAU;
            long nLastAU;
            nFirstAU = info.GetFirstAUNo();
            nLastAU = info.GetLastAUNo();

            calc = new CSeamlessExtentSize(m_pFile, m_nWidth, true, m_driveType);
            calc.SetTargetAU(nFirstAU, nLastAU);

            nMin = calc.CalcMinSize();
            if (nMin <= 0) {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, calc.m_errorStr);
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }
            // Sizes are reported in whole blocks by discarding the bytes past the last full block.
            if (m_nLastExtSize < nMin) {
                nSizeBlock = (uint)(m_nLastExtSize >> 11);
                nMinBlock = (uint)(nMin >> 11);
                strError = string.Format("PTS LayerBreak: Previous extent size is too small. size={0} blocks, Minimum size={1} blocks.", nSizeBlock, nMinBlock);
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, strError);
                SetErrorInfo(MuxStatusCode.FILEALLOCATOR_EINVAL_RANGE, m_pError.GetErrorList());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rounds the packet's block position up to the next multiple of 96 blocks and converts it
        /// back to a packet number; 96 blocks equal 1024 packets.
        /// </summary>
        private uint AdjustPacket(uint nSPN) {
            uint nLBN;
            uint nLBNAu;
            ulong nCurPos = (ulong)nSPN * 192;
            nLBN = (uint)(nCurPos >> 11);     //LBN
            if ((nCurPos % 2048) != 0)
                ++nLBN;

            // Integer ceiling division by 96.
            nLBNAu = (nLBN + (96 - 1)) / 96;
            nLBNAu = nLBNAu * 96;

            return (uint)((ulong)nLBNAu * 2048 / 192);
        }

        /// <summary>
        /// Returns the packet at the 96-block boundary strictly below the packet's rounded-up
        /// block, so an aligned input yields the boundary before it.
        /// </summary>
        private uint AdjustPacketPrev(uint nSPN) {
            uint nLBN;
            uint nLBNAu;
            long nCurPos = (long)nSPN * 192;
            nLBN = (uint)(nCurPos / 2048);     //LBN
            if ((nCurPos % 2048) != 0)
                ++nLBN;

            nLBNAu = (nLBN - 1) / 96;

            return (uint)((ulong)nLBNAu * 96 * 2048 / 192);
        }
    }
}
