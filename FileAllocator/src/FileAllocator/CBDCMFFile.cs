/*
 * Holds shared state for handling a BD CMF XML file: the XML object, the allocated file list, the
 * layer-break position, the drive type and the sector offsets. The setters SetFileList,
 * SetAllocator, SetOffsetLSN, SetLayerFAU and SetDriveType fill the fields that the lookups and
 * sector conversions read, so they must run first. Files are found by name in m_files, and their
 * first extent LBN is turned into an LSN (LBN plus 288) or into a PSN that depends on the layer
 * break. Failures of Open, Save and Close go through SetErrorMsg, which needs m_pError from
 * SetError.
 */
#region Using引用

using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using MuxCommon;
using FileAllocator;

#endregion

namespace FileAllocator
{
    public partial class CBDCMFFile : CMuxBase
    {
        #region member

        // エラー通知の代理人
        protected CErrorDetail		m_pError;
        protected ErrorDelegate		m_pED;
        protected WarningDelegate   m_pWD;

        // XMLファイルパス
        protected string            m_path;

        // XMLファクトリ
        protected CXmlBase		    m_xml;

        // Layer Break情報
        protected uint              m_layerBreakFileID;
        protected bool              m_layerBreakIsPTS;
        /// <summary>
        /// Stays 0 unless SetAllocator finds a layer break, and LBN2PSN treats 0 as a single-layer
        /// disc.
        /// </summary>
        protected uint              m_layerBreakLBN;
        protected uint              m_sectorCount;

        // 配置ファイルリスト
        protected ArrayList         m_files = null;

        // クリップファイル数
        protected int               m_clipCount;

        // General 
        protected XmlNode           m_generalNode; 
        protected string            m_cmfVersion;
        protected string            m_cmfType;
        protected string            m_contentCategory;
        
        // Application 
        protected bool              m_isUseAACS = false;	
        protected bool              m_isUseBDP = false;	

        // AACS情報
        protected XmlNode           m_aacsNode;

        // PSN変換用に追加
        protected uint              m_offsetLSN;
        /// <summary>
        /// Added to the LSN of sectors at or past the layer break in LBN2PSN, after m_offsetLSN is
        /// subtracted.
        /// </summary>
        protected uint              m_layerFAU;

        /// <summary>
        /// Chooses the data zone size returned by GetDataZoneSize.
        /// </summary>
        protected MuxDriveType      m_driveType;

        protected CAllocator	    m_allocator;
        protected CContentHashTable m_cht;
        protected CUKInfFile        m_ukInfFile;
        protected CSegmentKeyFile   m_skFile;

        #endregion

        #region public method

        // CMF(AACS部)のバージョン取得
        public decimal CMFBinaryVersion
        {
            // Takes the second space-separated word of CMFVersion as a decimal, so a value whose
            // second word is 1.5 gives 1.5. A single word, a parse failure or any exception,
            // including a null CMFVersion, gives 0.
            get 
            {
                try
                {
                    char[] separator = new char[] { ' ' };
                    string[] vers = this.CMFVersion.Split(separator);
                    if (vers.Length <= 1) { return 0; }
                    return Decimal.Parse(vers[1]);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Must be called before any failure path runs, since SetErrorMsg writes into m_pError.
        /// </summary>
        public void SetError(CErrorDetail pError){ m_pError = pError; }

        public void SetSectorCount(UInt32 count){ m_sectorCount = count; }

        /// <summary>
        /// Also recounts stream files, so m_clipCount always follows the list last passed here.
        /// </summary>
        public void SetFileList(ArrayList list)
        { 
            m_files     = list;
            m_clipCount = GetClipFileCount();
        }

        public void SetOffsetLSN(UInt32 nLSN){ m_offsetLSN = nLSN; }

        public void SetLayerFAU(UInt32 nFAU){ m_layerFAU = nFAU; }

        public void SetDriveType(MuxCommon.MuxDriveType type){ m_driveType = type; }

        /// <summary>
        /// Copies the layer-break file ID, the LayerOver flag and the break LBN from the allocator.
        /// A null allocator or layer break leaves the earlier values, which are 0 and false by
        /// default.
        /// </summary>
        public void SetAllocator(CAllocator aloc)
        { 
            m_allocator = aloc;

            if (aloc != null) 
            {
                CLayerBreak lb = aloc.LayerBreak;
                if (lb != null) {
                    m_layerBreakFileID = lb.LayerBreak_FileId;
                    m_layerBreakIsPTS  = lb.LayerOver;
                    m_layerBreakLBN    = lb.LayerBreakPoint;
                }
            }
        }

        /// <summary>
        /// Returns false and records the XML object's error text when closing fails.
        /// </summary>
        public bool Close()
        {
            if (m_xml.Close() == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_xml.GetErrorStr());
                return false;
            }
            return true;
        }

        public bool Save()
        {
            if (m_xml.Save() == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_xml.GetErrorStr());
                return false;
            }
            // BOMを除去する
            CBDCMFBomRemover brm = new CBDCMFBomRemover(m_path, m_xml.GetEncoding());
            if (brm.Remove() == false) {
                // SetErrorMsg prefers the XML object's error text, so the remover's string is used
                // only when that text is empty.
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, brm.GetErrorStr());
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Checks only that the file at m_path opens; it is closed again at once, and the close
        /// result is ignored.
        /// </summary>
        public bool Validation()
        {
            if (m_xml.Open(m_path) == false)
            { 
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_xml.GetErrorStr());
                return false; 
            }
            m_xml.Close(); 
            return true;
        }

        public bool IsUseAACS(){ return m_isUseAACS; }

        #endregion

        #region protected method

        /// <summary>
        /// Searches linearly for the first plain file with this exact, case-sensitive name whose
        /// parent is an AACS directory with a backup flag equal to back, and returns null when none
        /// matches. Each FILE_CHAR_FILE entry is assumed to be a CAllocationFile with a
        /// CAllocationDirectory parent.
        /// </summary>
        protected CAllocationFile FindAACSFile(string name, bool back)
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

        protected long GetFileSize(CAllocationFile pFile)
        {
            // A null file gives size 0.
            long l = 0;
            if (pFile != null) { l = pFile.FileSize; }
            return l;
        }

        // PSN取得(Extents0のLBNから計算)
        protected UInt32 GetFilePSN(CAllocationFile pFile)
        {
            // Stays 0 for a null file, a file with no first extent, or an LBN of 0.
            UInt32 psn = 0;
            if (pFile != null) {
                CExtent pExtent = pFile.GetExtent(0);
                if (pExtent != null) {
                    psn = LBN2PSN(pExtent.LBN);
                }
            }
            return psn;
        }

        protected UInt32 GetFileLSN(CAllocationFile pFile)
        {
            // Works like GetFilePSN but through LBN2LSN, giving 0 for a null file, a missing
            // extent or LBN 0.
            UInt32 nLSN = 0;
            if (pFile != null) {
                CExtent pExtent = pFile.GetExtent(0);
                if (pExtent != null) {
                    nLSN = LBN2LSN(pExtent.LBN);
                }
            }
            return nLSN;
        }

        /// <summary>
        /// Below the layer break, or when there is no break, the PSN is the LBN plus the data zone
        /// size plus 288, e.g. LBN 100 on an EFM drive gives 100 + 196608 + 288 = 196996. At or
        /// past the break it is the LSN minus m_offsetLSN plus m_layerFAU. LBN 0 maps to 0.
        /// </summary>
        protected UInt32 LBN2PSN(UInt32 nLBN)
        {
	        if(nLBN == 0) {
		        return 0;
	        }

	        UInt32 nPSN;

	        if(m_layerBreakLBN > 0)
	        {
		        if (nLBN  < m_layerBreakLBN)
		        {
			        nPSN = nLBN + this.GetDataZoneSize() + 288;
		        }
		        else
		        {
			        nPSN = LBN2LSN(nLBN) - m_offsetLSN + m_layerFAU;
		        }
	        }
	        else
	        {
		        nPSN = nLBN + this.GetDataZoneSize() + 288 ;
	        }
	        return nPSN;
        }

        /// <summary>
        /// Offsets by 288 sectors, so LBN 1000 gives 1288, while LBN 0 returns 0 rather than 288.
        /// </summary>
        protected UInt32 LBN2LSN(UInt32 nLBN)
        {
	        if(nLBN == 0){
		        return 0 ;
	        }
	        return nLBN + 288 ;
        }

        /// <summary>
        /// Returns 196608 for an EFM drive type and 1048576 for every other type.
        /// </summary>
        protected UInt32 GetDataZoneSize()
        {
            int size;
            if (m_driveType == MuxCommon.MuxDriveType.EFM) {
                size = 196608;
            } else {
                size = 1048576;
            }
            return (UInt32)size;
        }

        /// <summary>
        /// Counts entries whose IsStreamFile is set. Each element is cast to CAllocationFile with
        /// no null check, and m_files must already be set.
        /// </summary>
        protected int GetClipFileCount()
        {
            int ret = 0;
            int count = m_files.Count;
            for (int i = 0; i < count; i++) {
                if ((m_files[i] as CAllocationFile).IsStreamFile) { ret++; }
            }
            return ret;
        }

        /// <summary>
        /// Text pending in the XML object takes precedence, and msg is used only when that text is
        /// empty. The detail is added to m_pError, and the whole error list is passed to
        /// SetErrorInfo with the common status code.
        /// </summary>
        protected void SetErrorMsg(CErrorDetail.FileAllocatorErrorCode fsErrCode, MuxCommon.MuxStatusCode cmnErrCode, string msg)
        {
            string errStr = m_xml.GetErrorStr();
            if (errStr.Length <= 0) { errStr = msg; }

            m_pError.SetErrorList(fsErrCode, this, errStr);
            SetErrorInfo(cmnErrCode, m_pError.GetErrorList());
        }

        #endregion
    }
}
