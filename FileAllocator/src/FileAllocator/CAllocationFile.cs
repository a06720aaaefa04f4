/*
 * A file in the allocation tree that carries its list of disc extents, layer and interleave flags,
 * and optional clip information. When no clip info object is present, the clip-related properties
 * return fixed defaults and their setters do nothing. When clip info is present, Init checks that
 * the IMF folder exists and then loads the recording rate through ReadRecordingRate. Extents are
 * appended in order, and the LBN and size helpers read them from either end of that list.
 */
using System;
using System.Collections;
using System.IO;
using MuxCommon;

namespace FileAllocator
{
	public partial class CAllocationFile : CBaseFile {

		private CErrorDetail m_pError;
		private int m_nNumOfExtents;
		private byte m_byLayer;
		bool m_bInterleaved;
		bool m_bLayerBreak;


		bool m_bBackUpFile;
		bool m_bAACSFile;
		bool m_bStreamFile;

		private ArrayList m_pExtents;
		private CBaseFile m_pParentDir;

		private CClipFileInfo m_clipInfo;

		byte m_groupType;

		public int NumOfExtents
		{
			get { return m_nNumOfExtents; }
			set { m_nNumOfExtents = value; }
		}

		public byte Layer
		{
			get { return m_byLayer; }
			set { m_byLayer = value; }
		}

		public bool Interleaved {
			get { return m_bInterleaved; }
			set { m_bInterleaved = value; }
		}

		public bool LayerBreak {
			get { return m_bLayerBreak; }
			set { m_bLayerBreak = value; }
		}

		public bool IsBackUpFile {
			get { return m_bBackUpFile; }
			set { m_bBackUpFile = value; }
		}

		public bool IsAACSFile {
			get { return m_bAACSFile; }
			set { m_bAACSFile = value; }
		}

		public bool IsStreamFile {
			get { return m_bStreamFile; }
			set { m_bStreamFile = value; }
		}

		public CBaseFile ParentDir {
			get { return m_pParentDir; }
		}


		/// <summary>
		/// The clip properties below all proxy m_clipInfo. Without it, getters give null, 0 or true
		/// (IsPlain), and setters are ignored.
		/// </summary>
		public string ImfFolder {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_pImfFolder;
				else return null;
			}
		}

		public uint RecRate {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_nRecRate;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_nRecRate = value;
			}
		}

		public CLPI CLPI {
			set {
				if(m_clipInfo != null) m_clipInfo.m_clpi= value;
			}
		}

		/// <summary>
		/// These two properties read the first sequence entry of the assigned CLPI, so clip info
		/// needs a CLPI with at least one entry.
		/// </summary>
		public ulong PresentationStartTime {
			get {
				if (m_clipInfo != null)
					return m_clipInfo.m_clpi.stcSequenceInfo[0].PresentationStartTime;
				return 0;
			}
		}

		public ulong PresentationEndTime {
			get {
				if (m_clipInfo != null)
					return m_clipInfo.m_clpi.stcSequenceInfo[0].PresentationEndTime;
				return 0;
			}
		}

		public byte GroupType {
			get { return m_groupType; }
			set { m_groupType = value; }
		}

		public ushort CpsUnitNo {
			get { 
				if(m_clipInfo != null) return m_clipInfo.m_cpsUnitNo;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_cpsUnitNo = value;
			}
		}

		public byte CpsSkbNo {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_cpsSkbNo;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_cpsSkbNo = value;
			}
		}

		public byte CpsSegNo {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_cpsSegNo;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_cpsSegNo = value;
			}
		}

		public byte CpsValNo {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_cpsValNo;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_cpsValNo = value;
			}
		}

		public bool IsPlain {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_isPlain;
				else return true;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_isPlain = value;
			}
		}

		public byte Cpi {
			get {
				if(m_clipInfo != null) return m_clipInfo.m_cpi;
				else return 0;
			}
			set {
				if(m_clipInfo != null) m_clipInfo.m_cpi = value;
			}
		}

		public CClipFileInfo ClipFileInfo
		{
			get { return m_clipInfo; }
		}

		public void SetError(CErrorDetail pError) {
			m_pError = pError;
		}


		/// <summary>
		/// Files without clip info always pass. If the IMF folder is missing, the folder is cleared
		/// and false is returned. Otherwise the recording rate is cached in RecRate.
		/// </summary>
		public bool Init() {
			if(m_clipInfo != null) {
				if(!SearchImfFolder()) {
					m_clipInfo.m_pImfFolder = null;
					return false;
				}
				this.ReadRecordingRate();
			}
			return true;
		}

		public bool AddExtent(byte byLayer, uint nLBN, uint nExtentLength, uint nExtentSector) {

			CExtent pExtent = new CExtent(byLayer, nLBN, nExtentLength, nExtentSector);
			if(pExtent == null) return false;

			// The list and m_nNumOfExtents grow together, so GetExtent can bound-check against the
			// counter.
			m_pExtents.Add(pExtent);
			m_nNumOfExtents++;

			return true;
		}

		public CExtent GetExtent(int nIdx) {

			if(nIdx < 0)
				return null;

			if(nIdx < m_nNumOfExtents)
				return m_pExtents[nIdx] as CExtent;

			return null;
		}

		public void RemoveAllExtent() {

			m_pExtents.Clear();
			m_nNumOfExtents = 0;
		}

		public bool SearchImfFolder() {

			if(m_clipInfo != null) {
				if(m_clipInfo.m_pImfFolder == null || !Directory.Exists(m_clipInfo.m_pImfFolder)) return false;
			}
            return true;
		}

		/// <summary>
		/// A nonzero RecRate acts as a cache. If reading fails, 0 is returned and RecRate stays
		/// unset, so the next call reads again.
		/// </summary>
		public uint ReadRecordingRate() {
			if (m_clipInfo == null) {
				return 0;
			}

			if (this.RecRate > 0) {
				return this.RecRate;
			}

			CIMF_m2ts pImf = new CIMF_m2ts(this.ImfFolder);
			IMFData_MSTSInfo mstsInfo = new IMFData_MSTSInfo();
			if (!pImf.ReadData(ref mstsInfo))
				return 0;

			this.RecRate = mstsInfo.uiTSRecRate;
			return this.RecRate;
		}

		/// <summary>
		/// If not continuous, this returns the last extent's length. If continuous, it walks
		/// backwards, summing lengths while each earlier extent ends (LBN + ExtentSector) exactly
		/// where the next one starts. Example: (LBN 100, 10 sectors, 20480) then (LBN 110, 5
		/// sectors, 10240) gives 30720. If the first were at LBN 90, the result is 10240. Layers
		/// are not compared, and no extents gives 0.
		/// </summary>
		public Int64 GetLastExtentSize(bool continuous) {

			Int64 nSize = 0;

			if(!continuous) {
				if(m_nNumOfExtents > 0) {
					CExtent pExtent = this.GetExtent(m_nNumOfExtents - 1);
					if(pExtent != null)
						nSize = pExtent.ExtentLength;
				}
				return nSize;
			}

			CExtent pBaseExtent = null;
			CExtent pCurExtent;

			for(int i = m_nNumOfExtents - 1; i >= 0; i--) {
				pCurExtent = this.GetExtent(i);
				if(pBaseExtent != null) {
					if(pCurExtent.ExtentSector + pCurExtent.LBN != pBaseExtent.LBN) {
						break;
					}
				}
				pBaseExtent = pCurExtent;
				nSize += pCurExtent.ExtentLength;
			}

			return nSize;
		}

		public uint GetTopLBN() {
			CExtent pExtent = this.GetExtent(0);
			if(pExtent != null) {
				return pExtent.LBN;
			}
			return 0;
		}

		/// <summary>
		/// This is the last block the final extent covers. Example: LBN 110 with 5 sectors gives
		/// 114. With no extents, GetExtent(-1) returns null, so the result is 0.
		/// </summary>
		public uint GetLastLBN() {
			CExtent pExtent = this.GetExtent(m_nNumOfExtents - 1);
			if(pExtent != null) {
				return pExtent.ExtentSector + pExtent.LBN - 1;
			}
			return 0;
		}


	}

}
