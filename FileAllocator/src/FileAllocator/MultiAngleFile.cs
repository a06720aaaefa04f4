/*
 * Places the extents of several angle files on consecutive logical blocks of one layer,
 * interleaving them. Files are added in order with AddFile, each given an empty extent list;
 * CalcExtent then runs extent rounds, giving every file its extent for a round before the next
 * round starts, and records each piece with AddExtent on the file. The next free block is carried
 * in m_nLBN, so a later call continues where the last one ended. SetError must come before
 * CalcExtent or GetLastError, since both use m_pError.
 */
using System;
using System.Collections;
using MuxCommon;

namespace FileAllocator
{
    /// <summary>
    /// Pairs an allocation file with its CMultiAngleExtent list, which CalcExtent reads in order.
    /// </summary>
    public class CMultiAngleFileInfo
    {
        #region コンストラクタ
        public CMultiAngleFileInfo(CAllocationFile pFile)
        {
            m_pFile = pFile;
            m_pExtentList = new ArrayList();
        }
        #endregion

        #region 変数
        public CAllocationFile m_pFile;
        public ArrayList m_pExtentList;
        #endregion
    }

    public class CMultiAngleExtent
    {
        #region 変数
        /// <summary>
        /// m_nSize counts 192-byte packets; CalcExtent converts it to bytes.
        /// </summary>
        public UInt32 m_nStart;
        public UInt32 m_nSize;
        #endregion
    }


    public partial class CMultiAngleManager : CMuxBase
    {
        #region コンストラクタ
        /// <summary>
        /// m_nLBN is the first block to allocate and m_nLayer the layer recorded with each extent.
        /// </summary>
        public CMultiAngleManager(UInt32 nLBN, Byte nLayer, ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            m_pAlloc = null;
            m_pError = null;
            m_nLBN = nLBN;
            m_nLayer = nLayer;
            m_pFileList = new ArrayList();
        }
        #endregion

        #region 公開メソッド
        public void SetError(CErrorDetail pError)
        {
            m_pError = pError;
        }

        public String GetLastError()
        {
            return m_pError.GetLastErrorDescription();
        }

        public void SetAllocator(CAllocator pAlloc)
        {
            m_pAlloc = pAlloc;
        }

        public void AddFile(CAllocationFile pFile)
        {
            CMultiAngleFileInfo pInfo = new CMultiAngleFileInfo(pFile);
            m_pFileList.Add(pInfo);
        }
        
        /// <summary>
        /// Only an index at or past the count returns null.
        /// </summary>
        public CMultiAngleFileInfo GetFile(int nIdx)
        {
            if (m_pFileList.Count <= nIdx)
            {
                return null;
            }
            return (CMultiAngleFileInfo)m_pFileList[nIdx];
        }

        public CMultiAngleExtent GetExtent(int nFile, int nIdx)
        {
            CMultiAngleFileInfo pFile = GetFile(nFile);
            if (pFile == null)
            {
                return null;
            }
            if (nIdx >= pFile.m_pExtentList.Count)
            {
                return null;
            }
            return (CMultiAngleExtent)pFile.m_pExtentList[nIdx];
        }

        public int GetFileCount()
        {
            return m_pFileList.Count;
        }

        /// <summary>
        /// Fails before placing anything if reading extent info returns 0 for any file. Rounds are
        /// round-robin: two files with extents A0, A1 and B0 get blocks in the order A0, B0, A1.
        /// With several angles an oversized extent reports an error and returns false, while pieces
        /// added before it stay added.
        /// </summary>
        public Boolean CalcExtent()
        {
            int nIdx;
            int nAngleCount;
            Int64 nSize;
            UInt32 nLBN;
            UInt32 nCurSize;
            UInt32 nCurLen;
            int nExtentIdx;
            
            // 事前チェック(ファイルがなかったらエラー)
            nAngleCount = GetFileCount();
            for (nIdx = 0 ; nIdx < nAngleCount ; ++nIdx)
            {
                if (ReadExtentInfo(GetFile(nIdx)) == 0)
                {
                    return false;
                }
            }

            // エクステント配置を更新する
            nLBN = this.m_nLBN;
            CMultiAngleFileInfo pFile;
            CMultiAngleExtent pExt;
            int nExtentMax = GetMaxExtentCount();
            for (nExtentIdx = 0 ; nExtentIdx < nExtentMax ; ++nExtentIdx)
            {
                for (int nFileIdx = 0 ; nFileIdx < nAngleCount ; ++nFileIdx)
                {
                    pExt = GetExtent(nFileIdx, nExtentIdx);
                    pFile = GetFile(nFileIdx);
                    // A file with fewer extents than the longest one has nothing in the later
                    // rounds; the other files still get theirs.
                    if (pExt == null || pFile == null)
                    {
                        continue;
                    }

                    // The packet count is widened before the multiplication, so a large packet
                    // count cannot overflow. For example, 1000 packets × 192 = 192000 bytes.
                    nSize = (Int64)pExt.m_nSize * 192;
                    
                    // ファイルサイズ判別
                    // マルチアングル時は、524,256ブロックを超えるエクステントが存在するとインターリーブできない
                    // アングルが1つの場合は、524,256ブロックを超えるエクステントを
                    // 524,256ブロック以下に分割する
                    if (nAngleCount > 1 && nSize > 0x3FFF0000)
                    {
                        String strWork = String.Format("Because Extent exceeds {0} blocks, Interleave cannot be done. {1}", 524256, pFile.m_pFile.FileName);
                        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, strWork);
                        SetErrorInfo(MuxCommon.MuxStatusCode.MX_STS_ERR, m_pError.GetErrorList());
                        return false;
                    }

                    // Splits into pieces of at most 0x3FFF0000 bytes, that is 524256 blocks of
                    // 2048 bytes. For example, 0x3FFF0000 + 3000 bytes gives one piece of 524256
                    // blocks and one 3000-byte piece of 2 blocks, since 3000 >> 11 is 1 with 952
                    // bytes left over. A zero size adds nothing.
                    if (nSize > 0)
                    {
                        do
                        {
                            if (nSize > 0x3FFF0000)
                            {
                                nCurSize = 0x3FFF0000;
                            }
                            else
                            {
                                nCurSize = (UInt32)nSize;
                            }
                            // Rounds up to whole 2048-byte blocks, so each piece starts on a block
                            // boundary.
                            nCurLen = (nCurSize >> 11);
                            if ((nCurSize & 0x7FF) != 0)
                            {
                                ++nCurLen;
                            }

                            pFile.m_pFile.AddExtent(m_nLayer, nLBN, nCurSize, nCurLen);
                            
                            nLBN		+= nCurLen;
                            nSize		-= nCurSize;
                        }
                        while (nSize > 0);
                    }
                }
            }
            
            // Saved so GetLastLBN and a later CalcExtent start after the last block used.
            m_nLBN = nLBN;
            return true;
        }
        
        public UInt32 GetLastLBN()
        {
            return m_nLBN;
        }

        public Byte GetLayerNo()
        {
            return m_nLayer;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// The largest extent count across files sets the number of rounds CalcExtent runs; it is 0
        /// when no file was added.
        /// </summary>
        private int GetMaxExtentCount()
        {
            int nIdx;
            int nMax = 0;
            int nCount = m_pFileList.Count;
            CMultiAngleFileInfo pFile;
            for (nIdx = 0 ; nIdx < nCount ; ++nIdx)
            {
                pFile = (CMultiAngleFileInfo)m_pFileList[nIdx];
                if (nMax < pFile.m_pExtentList.Count)
                {
                    nMax = pFile.m_pExtentList.Count;
                }
            }
            return nMax;
        }
        #endregion

        #region 変数
        public UInt32 m_nLBN;
        public Byte m_nLayer;
        public ArrayList m_pFileList;
        public CAllocator m_pAlloc;
        private CErrorDetail m_pError;
        #endregion
    }
}
