/*
 * Splits one angle's clip into interleave extents, counted in source packets. ReadExtentInfo first
 * checks the clip's IFO data against the file size. For each STC sequence it then takes the first
 * video CPI listed and collects that CPI's angle change points as extent starts. Every failure
 * becomes an exception inside one try block, so a single handler records the error and returns 0.
 * On success, each pair of consecutive starts becomes one start/size extent in m_pExtentList.
 */
using System;
using System.Collections;
using System.IO;
using MuxCommon;

namespace FileAllocator
{
    public partial class CMultiAngleManager : CMuxBase
    {
        #region 非公開メソッド
        /// <summary>
        /// Fills the extent list of the angle from the IMF data; returns the extent count, 0 on
        /// error. An interleave unit starts at SPN 0 and at every angle change point of the video
        /// CPI of each STC sequence; the last one runs to the end of the clip.
        /// </summary>
        private int ReadExtentInfo(CMultiAngleFileInfo pFile)
        {
            IMFData_MSTSInfo info = new IMFData_MSTSInfo();
            IMFData_CPIList list = new IMFData_CPIList();
            IMFData_CPI rec = new IMFData_CPI();
            ArrayList pStarts = new ArrayList();
            String pImf = pFile.m_pFile.ImfFolder;

            // The list is emptied first, so a 0 return always leaves it empty; extents are added
            // only after every read has succeeded.
            pFile.m_pExtentList.Clear();
            try
            {
                if (pImf == null || !new CIMF_m2ts(pImf).ReadData(ref info))
                {
                    throw new IOException("m2ts.ifo cannot be read.");
                }
                // Each source packet is taken as 192 bytes. The Int64 cast keeps the product from
                // overflowing 32 bits: for example, 30,000,000 packets give 5,760,000,000 bytes.
                if ((Int64)info.uiNumSourcePackets * 192 != pFile.m_pFile.FileSize)
                {
                    throw new IOException("The number of source packets in m2ts.ifo does not match the file size.");
                }

                // SPN 0 always begins the first extent, whether or not a CPI record marks it.
                pStarts.Add((UInt32)0);
                for (Byte bySTC = 0; bySTC < info.byNumSSQ; ++bySTC)
                {
                    // MPEG-2, AVC and VC-1 video
                    String pName = null;
                    CIMF_cpilist pList = new CIMF_cpilist(pImf, bySTC);
                    while (pList.ReadLine(ref list))
                    {
                        // Only the first matching stream's CPI file name is kept; later matches in
                        // the same list are skipped.
                        if (pName == null && (list.byStream_coding_type == 0x02 || list.byStream_coding_type == 0x1B || list.byStream_coding_type == 0xEA))
                        {
                            pName = list.pCPIFileName;
                        }
                    }
                    CIMF_cpi pCpi = new CIMF_cpi(pImf, bySTC);
                    if (pName == null || !pCpi.Open(bySTC, pName))
                    {
                        throw new IOException(String.Format("No video CPI can be read in SSQ{0}.", bySTC));
                    }
                    while (pCpi.ReadRecord(ref rec))
                    {
                        // A point is kept only if it lies past the last start kept and before the
                        // clip end. So the starts stay strictly ascending across STC sequences,
                        // duplicates are dropped, and no extent gets size 0.
                        if (rec.bIsAngleChangePoint && rec.uiStartSPN > (UInt32)pStarts[pStarts.Count - 1] && rec.uiStartSPN < info.uiNumSourcePackets)
                        {
                            pStarts.Add(rec.uiStartSPN);
                        }
                    }
                    pCpi.Close();
                }
            }
            catch (Exception e)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, String.Format("{0} ({1})", e.Message, pImf));
                SetErrorInfo(MuxStatusCode.STS_E_ALC_FILE_INTERLEAVE_FAIL, m_pError.GetErrorList());
                return 0;
            }

            // The packet count closes the list, so the last extent runs to the end of the clip.
            pStarts.Add(info.uiNumSourcePackets);
            for (int i = 0; i + 1 < pStarts.Count; ++i)
            {
                CMultiAngleExtent pExt = new CMultiAngleExtent();
                pExt.m_nStart = (UInt32)pStarts[i];
                // Worked case: starts 0, 1000 and 2500 with 4000 packets give extents (0, 1000),
                // (1000, 1500) and (2500, 1500).
                pExt.m_nSize = (UInt32)pStarts[i + 1] - pExt.m_nStart;
                pFile.m_pExtentList.Add(pExt);
            }
            // A clip of 0 packets gives starts 0 and 0, hence one extent of size 0 and a return of
            // 1.
            return pFile.m_pExtentList.Count;
        }
        #endregion
    }
}
