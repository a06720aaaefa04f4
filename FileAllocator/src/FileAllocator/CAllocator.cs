/*
 * Builds a disc layout: it collects a logical directory tree and ordered physical allocation
 * groups, assigns each file extents on one or two layers, and then writes side files that describe
 * the result. Callers first fill the shared CVolumeManager through AddLogicalDirectory,
 * AddLogicalFile and SetVolumeInfo, then SetLayerBreak and AddPhysicalFileGroup, which only
 * accepts file IDs that are already in the tree. Allocate then sizes the metadata and runs
 * AllocateAD, which passes a running LBN and layer number by ref from one group allocator to the
 * next; if any file ends up with too many extents, it clears everything and runs a second pass.
 * Layer-break and mirror positions are kept in fields, and the Create* writers later read layer
 * lengths, first-address values and extents back from the volume manager. Every error path writes
 * into the CErrorDetail given to SetError, so SetError must be called before any method that can
 * fail.
 */
namespace FileAllocator
{
  using MuxCommon;
  using System;
  using System.Collections;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;

  public partial class CAllocator : CMuxBase
  {
    /// <summary>
    /// Set to true by CalcLayerBreakLBN when allocation reaches the layer-break file. AllocateAD
    /// fails if a layer break is configured and this is still false. It can also be set through the
    /// public LayerBreakDone property.
    /// </summary>
    private bool m_bLayerBreakDone;
    /// <summary>
    /// Cleared together with the layer-break flag and the mirror LBN before the AED reallocation
    /// pass.
    /// </summary>
    private bool m_bBackUpFileAdjustDone;
    /// <summary>
    /// Holds the logical tree, layer lengths, first-address values and the LBN/ECC helpers. It is
    /// created in the constructor and handed to the layer break, multi-story and file writers, so
    /// they all see the same allocation.
    /// </summary>
    private CVolumeManager m_pVolume;
    private CLayerBreak m_pLayerBreak;
    /// <summary>
    /// CPhysicalAllocationInfo groups kept in the order they were added. AllocateAD places groups
    /// in this order, and GetPhysicalFileList flattens them in the same order, which IsLayerOver
    /// depends on.
    /// </summary>
    private ArrayList m_pPhysicalGroup;
    private CErrorDetail m_pError;
    private CSeamlessConUnit m_pScUnit;
    /// <summary>
    /// A value of zero means no layer size limit. GetSpecMaxLayerSize turns a nonzero value into a
    /// sector count.
    /// </summary>
    private uint m_nMaxLayerEcc;
    /// <summary>
    /// When true, the metadata mirror is placed before the file with m_nMirrorBeforeID. When false,
    /// the mirror is placed at the layer break, ahead of layer 1.
    /// </summary>
    private bool m_bMirrorSpec;
    private uint m_nMirrorBeforeID;
    private byte m_nMirrorLayerNo;
    /// <summary>
    /// Zero means the mirror has not been placed yet. The mirror checks in AllocateMultiAngle and
    /// AllocateMultiStory test for zero, so the mirror is reserved at most once per pass.
    /// </summary>
    private uint m_nMirrorLBN;
    private DateTime m_dCommonDate;
    /// <summary>
    /// Becomes true whenever CommonDate is assigned, so a default DateTime is never treated as a
    /// real date.
    /// </summary>
    private bool m_bCommonDateValid;
    private MuxDriveType m_driveType;
    private CAllocateThread m_pAllocThread;
    private ErrorDelegate m_pED;
    private WarningDelegate m_pWD;
    private CCPInfo m_cpInfo;
    /// <summary>
    /// A value of 1 selects the CP table file and the per-layer UCD files. A value of 2 selects the
    /// BDCMF, FAI and single UCD files. For any other value, those writers return true without
    /// writing anything.
    /// </summary>
    private ushort m_cmfType;
    private CContentHashTable m_contentHashTable;

    /// <summary>
    /// Starts with one empty volume manager, no groups, no layer break, drive type
    /// MuxDriveType.SonyBD and CMF type 1. The error detail starts as null and must be supplied
    /// through SetError before any method that records errors.
    /// </summary>
    public CAllocator(ErrorDelegate pED, WarningDelegate pWD)
      : base(pED, pWD)
    {
      this.m_pLayerBreak = null;
      this.m_pScUnit = null;
      this.m_nMirrorBeforeID = 0U;
      this.m_nMirrorLBN = 0U;
      this.m_driveType = MuxDriveType.SonyBD;
      this.m_pAllocThread = null;
      this.m_cpInfo = null;
      this.m_contentHashTable = null;
      this.m_bBackUpFileAdjustDone = false;
      this.m_bLayerBreakDone = false;
      this.m_pError = null;
      this.m_pVolume = new CVolumeManager();
      this.m_pPhysicalGroup = new ArrayList();
      this.m_nMaxLayerEcc = 0U;
      this.m_bMirrorSpec = false;
      this.m_nMirrorLayerNo = 0;
      this.m_bCommonDateValid = false;
      this.m_pED = pED;
      this.m_pWD = pWD;
      this.m_cmfType = 1;
    }

    /// <summary>
    /// Forwards the same error object to the volume manager so both report into one list. A layer
    /// break copies m_pError when it is created, so this call has to come before SetLayerBreak.
    /// </summary>
    public void SetError(CErrorDetail pError)
    {
      this.m_pError = pError;
      if (this.m_pVolume == null)
        return;
      this.m_pVolume.SetError(pError);
    }

    public void SetAlocateThread(CAllocateThread pAllocThread)
    {
      this.m_pAllocThread = pAllocThread;
    }

    /// <summary>
    /// Runs the whole allocation in order and stops at the first failing step. An empty group list
    /// returns false without recording an error. A metadata sector count of zero counts as a
    /// failure.
    /// </summary>
    public bool Allocate()
    {
      if (this.m_pPhysicalGroup.Count == 0)
        return false;
      if (0U == this.m_pVolume.CalcMetaDataSectors())
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_METADATA_LENGTH_CALCULATION_FAIL, this);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (!this.AllocateAD())
        return false;
      // Must run after AllocateAD, because IsRequiredAED counts the extents that pass produced.
      // AllocateAED then redoes the layout with a larger metadata size.
      if (this.IsRequiredAED() && !this.AllocateAED())
        return false;
      if (!this.AACSKeyFileLayerCheck())
        return false;
      if (!this.WriteContentHashTable())
        return false;
      if (!this.UpdateContentCertFile())
        return false;
      // The address check runs last so that it inspects the final extents, after any AED
      // reallocation.
      return this.AddressCheck();
    }

    public CAllocationDirectory AddLogicalDirectory(uint nParentDirId, uint nDirId, string pFilename)
    {
      return this.m_pVolume.AddDirectory(nParentDirId, nDirId, pFilename);
    }

    /// <summary>
    /// Files must be added here before AddPhysicalFileGroup or SetLayerBreak refers to their IDs,
    /// because both look the IDs up in the volume manager.
    /// </summary>
    public CAllocationFile AddLogicalFile(uint nDirId, uint nFileId, string pFilename, string pFilePath, string pImfFolder)
    {
      return this.m_pVolume.AddFile(nDirId, nFileId, pFilename, pFilePath, pImfFolder);
    }

    /// <summary>
    /// Reads the first nCount entries of nFileId, so the array must hold at least that many. If an
    /// ID is unknown, the group is thrown away, but files before it have already had GroupType set.
    /// For example, IDs {5, 9} with 9 undefined leave file 5 retagged and add no group.
    /// </summary>
    public bool AddPhysicalFileGroup(byte byAllocationType, int nCount, uint[] nFileId)
    {
      if (nCount <= 0)
        return false;
      CPhysicalAllocationInfo pGroup = new CPhysicalAllocationInfo(byAllocationType);
      if (pGroup == null)
        return false;
      for (int index = 0; index < nCount; ++index)
      {
        CAllocationFile allocationFile = this.m_pVolume.SearchFile(nFileId[index]);
        if (allocationFile == null)
        {
          string pMsg = string.Format("Undefined FileID({0}) in <Logical_dir_struct>.", nFileId[index]);
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMsg);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
          return false;
        }
        allocationFile.GroupType = byAllocationType;
        pGroup.AddFile(allocationFile);
      }
      this.m_pPhysicalGroup.Add(pGroup);
      return true;
    }

    /// <summary>
    /// Passing false for bLayerBreak gives a single-layer volume. Otherwise the break file must
    /// exist and, in layer-over mode, must be a stream file. The new CLayerBreak copies the current
    /// error object, drive type and mirror flag, so set those first; later changes to them do not
    /// reach it.
    /// </summary>
    public bool SetLayerBreak(bool bLayerBreak, bool bLayerOver, uint nLayerBreak_FileId, uint nLayerBreak_StcId, uint nLayerBreak_Pts, uint nRange)
    {
      if (!bLayerBreak)
      {
        this.m_pVolume.NumOfLayers = 1;
        return true;
      }
      CAllocationFile file = this.m_pVolume.SearchFile(nLayerBreak_FileId);
      if (file == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "break_before_File_ID is not found.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (bLayerOver && !file.IsStreamFile)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Layer break file is not .m2ts");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      this.m_pLayerBreak = new CLayerBreak(file, nLayerBreak_FileId, nLayerBreak_StcId, nLayerBreak_Pts, this.m_pED, this.m_pWD);
      this.m_pLayerBreak.SetVolumeManager(this.m_pVolume);
      this.m_pLayerBreak.SetError(this.m_pError);
      this.m_pLayerBreak.SetRange(nRange);
      this.m_pLayerBreak.SetDriveType(this.m_driveType);
      this.m_pLayerBreak.MirrorSpec = this.m_bMirrorSpec;
      this.m_pLayerBreak.LayerOver = bLayerOver;
      this.m_pVolume.NumOfLayers = 2;
      return true;
    }

    /// <summary>
    /// Each string must be non-null and non-empty, checked in the order of the parameters, and only
    /// the first failure is reported. The application and implementation IDs must also start with
    /// '*'. Nothing is stored on the volume manager unless every check passes.
    /// </summary>
    public bool SetVolumeInfo(string pVolumeId, string pVolumeSetId, string AppId, string ImpId, string ImpUse, string pLogicalId, string pFileSetId)
    {
      if (pVolumeId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Volume_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pVolumeId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Volume_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pVolumeSetId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Volume_Set_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pVolumeSetId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Volume_Set_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (AppId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Application_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (AppId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Application_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if ((int) AppId[0] != 42)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "The first character of <Application_ID> is not '*'.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (ImpId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Implementation_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (ImpId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Implementation_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if ((int) ImpId[0] != 42)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "The first character of <Implementation_ID> is not '*'.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (ImpUse == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Implementation_Use> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (ImpUse.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Implementation_Use> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pLogicalId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Logical_Volume_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pLogicalId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <Logical_Volume_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pFileSetId == null)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <File_Set_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      if (pFileSetId.Length == 0)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Length of <File_Set_ID> is invalid.");
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      // A volume set ID shorter than 16 characters only raises a warning. For example, a
      // 10-character ID continues if the warning handler returns 0 and aborts with
      // STS_ALLOCATE_ABORTED otherwise.
      if (pVolumeSetId.Length < 16)
      {
        string pMsg = "The length of <Volume_Set_ID> is necessary for 16 or more.";
        if (this.DoWarning(MuxCommon.MuxStatusCode.STS_WAR_ALLOCATE_CLIPINFO_SIZE, pMsg) != 0)
        {
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_ABORTED, this, pMsg);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
          return false;
        }
      }
      this.m_pVolume.VolumeID = pVolumeId;
      this.m_pVolume.VolumeSetID = pVolumeSetId;
      this.m_pVolume.ApplicationID = AppId;
      this.m_pVolume.ImplementationID = ImpId;
      this.m_pVolume.ImplementationUse = ImpUse;
      this.m_pVolume.LogicalVolumeID = pLogicalId;
      this.m_pVolume.FileSetID = pFileSetId;
      return true;
    }

    /// <summary>
    /// The file size is 14 units per layer plus 1, so two layers give 29. The layer count is
    /// written first, then the FAU and LAU of each layer. Each step runs only if the one before it
    /// succeeded, and any failure is reported together with the output path.
    /// </summary>
    public bool CreatePicFile(string pOutputFile)
    {
      CPicFile cpicFile = new CPicFile();
      cpicFile.SetFileSize(this.m_pVolume.NumOfLayers * 14U + 1U);
      cpicFile.SetError(this.m_pError);
      cpicFile.SetDriveType(this.m_driveType);
      bool flag = cpicFile.Open(pOutputFile);
      if (flag)
        flag = cpicFile.WriteNumOfLayer(this.m_pVolume.NumOfLayers);
      if (flag)
        flag = cpicFile.WritePicInfo(0, 0, this.m_pVolume.GetLayerFAU(0), this.m_pVolume.GetLayerLAU(0));
      if (flag && 2U == this.m_pVolume.NumOfLayers)
        flag = cpicFile.WritePicInfo(1, 0, this.m_pVolume.GetLayerFAU(1), this.m_pVolume.GetLayerLAU(1));
      if (flag)
        flag = cpicFile.Close();
      if (!flag)
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_CREATE_FILE, this.m_pError.GetErrorList(), -1f, pOutputFile);
      return flag;
    }

    /// <summary>
    /// The size is computed up front by CalcFileAddrMapFileSize from the same root directory that
    /// WriteFileAddrress walks afterwards. This keeps the declared size in step with what is
    /// actually written.
    /// </summary>
    public bool CreateFileAddrMapFile(string pOutputFile)
    {
      CFileAddrMap cfileAddrMap = new CFileAddrMap();
      cfileAddrMap.SetError(this.m_pError);
      cfileAddrMap.SetFileSize(this.CalcFileAddrMapFileSize());
      bool flag = cfileAddrMap.Open(pOutputFile);
      if (flag)
        flag = cfileAddrMap.WriteNumOfFile((int) this.m_pVolume.GetNumOfAllFiles());
      if (flag)
        flag = this.WriteFileAddrress(cfileAddrMap, this.m_pVolume.GetLogicalRootDirectory());
      if (flag)
        flag = cfileAddrMap.Close();
      if (!flag)
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_CREATE_FILE, this.m_pError.GetErrorList(), -1f, pOutputFile);
      return flag;
    }

    public uint CalcFileAddrMapFileSize()
    {
      // Starts at 2 for the header that holds the file count. AddMapSize then adds the size of
      // each entry found in the logical tree.
      uint nSize = 2U;
      FileAllocatorUtility.AddMapSize(ref nSize, this.m_pVolume, this.m_pVolume.GetLogicalRootDirectory());
      return nSize;
    }

    /// <summary>
    /// Writes only when the CP info is valid and CMFType is 1; in every other case it returns true.
    /// With a layer break, one table object writes layer 0 to CpTblPath0 and is then reused for
    /// layer 1. Otherwise a single table goes to CpTblPath.
    /// </summary>
    public bool CreateCPTableFile()
    {
      if (this.m_cpInfo.IsValid && this.CMFType == 1)
      {
        CCPInfoSonyCMF cpInfo = this.m_cpInfo as CCPInfoSonyCMF;
        CCPTableFile cpTableFile = new CCPTableFile(this.m_pED, this.m_pWD);
        cpTableFile.SetError(this.m_pError);
        cpTableFile.DriveType = this.m_driveType;
        cpTableFile.AllocateThread = this.m_pAllocThread;
        if (this.m_pLayerBreak != null)
        {
          cpTableFile.SetPath(cpInfo.CpTblPath0);
          cpTableFile.LayerBreakFileID = this.m_pLayerBreak.LayerBreak_FileId;
          cpTableFile.LayerBreakIsPTS = this.m_pLayerBreak.LayerOver;
          cpTableFile.LayerBreakLBN = this.m_pLayerBreak.LayerBreakPoint;
        }
        else
        {
          cpTableFile.SetPath(cpInfo.CpTblPath);
          cpTableFile.LayerBreakFileID = 0U;
          cpTableFile.LayerBreakIsPTS = false;
          cpTableFile.LayerBreakLBN = 0U;
        }
        cpTableFile.CHT = this.ContentHashTable;
        cpTableFile.Files = this.GetPhysicalFileList();
        cpTableFile.Version = cpInfo.Version;
        cpTableFile.BCAFlag = cpInfo.BCAFlag;
        cpTableFile.CpMode = cpInfo.CpMode;
        cpTableFile.UniqueID = cpInfo.UniqueID;
        cpTableFile.RegionCode = cpInfo.RegionCode;
        cpTableFile.SectorCount = this.m_pVolume.GetLayerLength(0);
        cpTableFile.OffsetLSN = 0U;
        cpTableFile.LayerFAU = this.m_pVolume.GetLayerFAU(0);
        cpTableFile.LayerNo = 0;
        cpTableFile.LayerCount = this.m_pLayerBreak == null ? (byte) 1 : (byte) 2;
        cpTableFile.LayerSize = cpInfo.LayerSize;
        if (!cpTableFile.CreateFile())
          return false;
        if (this.m_pLayerBreak != null)
        {
          cpTableFile.SetPath(cpInfo.CpTblPath1);
          cpTableFile.LayerNo = 1;
          cpTableFile.SectorCount = this.m_pVolume.GetLayerLength(1);
          // Layer 1 addressing continues after layer 0. For example, a layer 0 length of 1000
          // sectors gives layer 1 an OffsetLSN of 1000.
          cpTableFile.OffsetLSN = this.m_pVolume.GetLayerLength(0);
          cpTableFile.LayerFAU = this.m_pVolume.GetLayerFAU(1);
          if (!cpTableFile.CreateFile())
            return false;
        }
        // The object stored here is the last one configured, which holds the layer 1 settings when
        // there are two layers.
        cpInfo.CPTableFile = cpTableFile;
        return true;
      }
      return true;
    }

    /// <summary>
    /// Only runs when CMFType is 2. With a layer break it uses layer 0's length as the offset and
    /// layer 1's FAU; without one, offset 0 and layer 0's FAU. The sector count is always layer 0's
    /// length. Any exception is recorded as STS_EXCEPTION and the method returns false.
    /// </summary>
    public bool CreateBDCMFFile(string path)
    {
      if (this.CMFType != 2)
        return true;
      CBDCMFFile cbdcmfFile = new CBDCMFFile(this.m_pED, this.m_pWD);
      cbdcmfFile.SetAllocator(this);
      cbdcmfFile.SetError(this.m_pError);
      cbdcmfFile.SetDriveType(this.m_driveType);
      if (this.m_pLayerBreak != null)
      {
        cbdcmfFile.SetOffsetLSN(this.m_pVolume.GetLayerLength(0));
        cbdcmfFile.SetLayerFAU(this.m_pVolume.GetLayerFAU(1));
      }
      else
      {
        cbdcmfFile.SetOffsetLSN(0U);
        cbdcmfFile.SetLayerFAU(this.m_pVolume.GetLayerFAU(0));
      }
      cbdcmfFile.SetSectorCount(this.m_pVolume.GetLayerLength(0));
      cbdcmfFile.SetFileList(this.GetPhysicalFileList());
      try
      {
        bool bRet = cbdcmfFile.Open(path, true);
        if (bRet)
          bRet = cbdcmfFile.Update();
        cbdcmfFile.Close();
        return bRet;
      }
      catch (Exception ex)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
      }
      finally
      {
        cbdcmfFile.Close();
      }
      return false;
    }

    /// <summary>
    /// Only runs when CMFType is 2. The CMF version comes from m_cpInfo viewed as CCPInfoBDCMF.
    /// </summary>
    public bool CreateFAIFile(string path)
    {
      if (this.CMFType != 2)
        return true;
      CBDCMFFAIFile cbdcmffaiFile = new CBDCMFFAIFile(this.m_pED, this.m_pWD);
      cbdcmffaiFile.SetVolumeManager(this.m_pVolume);
      cbdcmffaiFile.SetError(this.m_pError);
      cbdcmffaiFile.CMFVersion = (this.m_cpInfo as CCPInfoBDCMF).CMFVersion;
      return cbdcmffaiFile.Create(path);
    }

    /// <summary>
    /// Dispatches on CMFType. For any type other than 1 or 2 it writes nothing and reports success.
    /// </summary>
    public bool CreateUCDFile(string ucdPath, string ucdPath_0, string ucdPath_1, string bdcmf_ucdPath)
    {
      bool flag = true;
      if (this.CMFType == 1)
        flag = this.CreateUCDFileSonyCMF(ucdPath, ucdPath_0, ucdPath_1);
      else if (this.CMFType == 2)
        flag = this.CreateUCDFileBDCMF(bdcmf_ucdPath);
      return flag;
    }

    /// <summary>
    /// If the CP info is invalid and a needed path is empty, the method skips writing and returns
    /// true; with a layer break, either path being empty is enough. With valid CP info the file is
    /// always written. The bus encryption flag is copied only from valid CP info.
    /// </summary>
    public bool CreateUCDFileSonyCMF(string ucdPath, string ucdPath_0, string ucdPath_1)
    {
      if (!this.m_cpInfo.IsValid)
      {
        if (this.m_pLayerBreak != null)
        {
          if (ucdPath_0.Length == 0 || ucdPath_1.Length == 0)
            return true;
        }
        else if (ucdPath.Length == 0)
          return true;
      }
      CUCDFile cucdFile = new CUCDFile(this.m_pED, this.m_pWD);
      cucdFile.SetError(this.m_pError);
      cucdFile.AllocateThread = this.m_pAllocThread;
      cucdFile.DriveType = this.m_driveType;
      cucdFile.CMFType = 1;
      if (this.m_cpInfo.IsValid)
        cucdFile.BusEncryptionEnabled = this.m_cpInfo.BusEncryptionEnabled;
      if (this.m_pLayerBreak != null)
      {
        cucdFile.SetPath(ucdPath_0);
        cucdFile.LayerBreakFileID = this.m_pLayerBreak.LayerBreak_FileId;
        cucdFile.LayerBreakIsPTS = this.m_pLayerBreak.LayerOver;
        cucdFile.LayerBreakLBN = this.m_pLayerBreak.LayerBreakPoint;
      }
      else
      {
        cucdFile.SetPath(ucdPath);
        cucdFile.LayerBreakFileID = 0U;
        cucdFile.LayerBreakIsPTS = false;
        cucdFile.LayerBreakLBN = 0U;
      }
      cucdFile.SectorCount = this.m_pVolume.GetLayerLength(0);
      cucdFile.Files = this.GetPhysicalFileList();
      cucdFile.LayerNo = 0;
      cucdFile.OffsetLSN = 0U;
      if (!cucdFile.CreateFile())
        return false;
      // The same UCD object is reused for layer 1 with its own path, layer number and length. Its
      // offset is layer 0's length, just as in the CP table.
      if (this.m_pLayerBreak != null)
      {
        cucdFile.SetPath(ucdPath_1);
        cucdFile.LayerNo = 1;
        cucdFile.SectorCount = this.m_pVolume.GetLayerLength(1);
        cucdFile.OffsetLSN = this.m_pVolume.GetLayerLength(0);
        if (!cucdFile.CreateFile())
          return false;
      }
      return true;
    }

    /// <summary>
    /// Writes one UCD file for the whole disc with no layer-break fields. With two layers its
    /// sector count is the sum, for example 1000 plus 800 gives 1800.
    /// </summary>
    public bool CreateUCDFileBDCMF(string bdcmf_ucdPath)
    {
      CUCDFile cucdFile = new CUCDFile(this.m_pED, this.m_pWD);
      cucdFile.SetError(this.m_pError);
      cucdFile.AllocateThread = this.m_pAllocThread;
      cucdFile.DriveType = this.m_driveType;
      cucdFile.CMFType = 2;
      if (this.m_cpInfo.IsValid)
        cucdFile.BusEncryptionEnabled = this.m_cpInfo.BusEncryptionEnabled;
      cucdFile.SetPath(bdcmf_ucdPath);
      cucdFile.LayerBreakFileID = 0U;
      cucdFile.LayerBreakIsPTS = false;
      cucdFile.LayerBreakLBN = 0U;
      cucdFile.SectorCount = this.m_pVolume.GetLayerLength(0);
      if (this.m_pLayerBreak != null)
        cucdFile.SectorCount = this.m_pVolume.GetLayerLength(1) + cucdFile.SectorCount;
      cucdFile.Files = this.GetPhysicalFileList();
      cucdFile.LayerNo = 0;
      cucdFile.OffsetLSN = 0U;
      return cucdFile.CreateFile();
    }

    public void SetRecordingDate(DateTime dt)
    {
      this.m_pVolume.RecordingDate = dt;
    }

    public void SetSeamlessConUnit(CSeamlessConUnit pScUnit)
    {
      this.m_pScUnit = pScUnit;
    }

    /// <summary>
    /// Runs after AllocateAD has placed every group. Only type 4 groups are interleaved, and the
    /// loop stops at the first failure. An empty group list returns true.
    /// </summary>
    public bool Interleave()
    {
      bool flag = true;
      for (int index = 0; index < this.m_pPhysicalGroup.Count; ++index)
      {
        CPhysicalAllocationInfo pGrp = this.m_pPhysicalGroup[index] as CPhysicalAllocationInfo;
        if (pGrp.AllocationType == 4)
        {
          flag = this.InterleaveGroup(pGrp);
          if (!flag)
            break;
        }
      }
      return flag;
    }

    /// <summary>
    /// Takes the start LBN and layer from the first extent of the group's first file. That file
    /// must therefore already hold an extent, as left by AllocateMultiStory. CalcExtent then
    /// recomputes the interleaved extents from that point.
    /// </summary>
    public bool InterleaveGroup(CPhysicalAllocationInfo pGrp)
    {
      CMultiStoryManager cmultiStoryManager = new CMultiStoryManager(this.m_pED, this.m_pWD);
      cmultiStoryManager.SetError(this.m_pError);
      cmultiStoryManager.SetSeamlessConUnit(this.m_pScUnit);
      cmultiStoryManager.SetAllocator(this);
      cmultiStoryManager.SetVolumeManager(this.m_pVolume);
      cmultiStoryManager.SetDriveType(this.m_driveType);
      for (int index = 0; index < pGrp.NumOfFiles; ++index)
      {
        CAllocationFile file = pGrp.GetFile(index);
        if (index == 0)
        {
          CExtent extent = file.GetExtent(0);
          cmultiStoryManager.m_nLBN = extent.LBN;
          cmultiStoryManager.m_nLayer = extent.Layer;
        }
        cmultiStoryManager.AddFile(file);
      }
      return cmultiStoryManager.CalcExtent();
    }

    /// <summary>
    /// A maximum of zero disables the check. Only layer 0 is compared against the maximum; layer
    /// 1's length is passed to the error only for the message.
    /// </summary>
    public bool CheckLayerSize()
    {
      uint maxLayerSize = this.GetSpecMaxLayerSize();
      if (maxLayerSize == 0U)
        return true;
      uint layer0Length = this.m_pVolume.GetLayerLength(0);
      if (layer0Length > maxLayerSize)
      {
        uint layer1Length = 0;
        if (this.m_pLayerBreak != null)
          layer1Length = this.m_pVolume.GetLayerLength(1);
        this.ThrowMuxErr(MuxCommon.MuxStatusCode.STS_ERR_LAYERSIZE, layer0Length.ToString(), layer1Length.ToString(), maxLayerSize.ToString());
        return false;
      }
      return true;
    }

    /// <summary>
    /// Converts the ECC-based limit to a sector count. For example, 1000 gives 16000 on
    /// MuxDriveType.FS and 32000 on any other drive type. Zero means no limit.
    /// </summary>
    public uint GetSpecMaxLayerSize()
    {
      if (this.m_nMaxLayerEcc <= 0U)
        return 0;
      return (uint) (this.m_driveType != MuxDriveType.FS ? 32 : 16) * this.m_nMaxLayerEcc;
    }

    /// <summary>
    /// Writes only when the CP info is valid. CpInfo must be assigned before Allocate, and so must
    /// ContentHashTable when the info is valid.
    /// </summary>
    public bool WriteContentHashTable()
    {
      if (this.CpInfo.IsValid)
        return this.ContentHashTable.WriteFile();
      return true;
    }

    /// <summary>
    /// Checks the flattened physical file list. The checker's message is recorded as
    /// STS_ALLOCATE_FAIL under STS_FAIL_ADDRESS_CHECK.
    /// </summary>
    public bool AddressCheck()
    {
      CAddressChecker pChecker = new CAddressChecker();
      pChecker.Files = this.GetPhysicalFileList();
      if (!pChecker.DoCheck())
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, pChecker.m_errMsg);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ADDRESS_CHECK, this.m_pError.GetErrorList());
        return false;
      }
      return true;
    }

    /// <summary>
    /// Searches the physical groups only and returns the first file with a matching ID. A file that
    /// is in the logical tree but in no group returns null.
    /// </summary>
    public CAllocationFile FindFile(uint nID)
    {
      for (int i = 0; i < this.m_pPhysicalGroup.Count; ++i)
      {
        CPhysicalAllocationInfo pGroup = this.m_pPhysicalGroup[i] as CPhysicalAllocationInfo;
        for (int j = 0; j < pGroup.NumOfFiles; ++j)
        {
          CAllocationFile file = pGroup.GetFile(j);
          if (file.FileId == nID)
            return file;
        }
      }
      return null;
    }

    /// <summary>
    /// Builds a new list on each call, in group order and then in file order within each group. A
    /// file added to two groups appears twice.
    /// </summary>
    public ArrayList GetPhysicalFileList()
    {
      if (this.m_pPhysicalGroup == null)
        return null;
      ArrayList pList = new ArrayList();
      for (int i = 0; i < this.m_pPhysicalGroup.Count; ++i)
      {
        CPhysicalAllocationInfo pGroup = this.m_pPhysicalGroup[i] as CPhysicalAllocationInfo;
        for (int j = 0; j < pGroup.NumOfFiles; ++j)
          pList.Add(pGroup.GetFile(j));
      }
      return pList;
    }

    /// <summary>
    /// Counts stream files in the physical list. Returns 0 when there is no group list.
    /// </summary>
    public int GetClipFileCount()
    {
      int nCount = 0;
      ArrayList physicalFileList = this.GetPhysicalFileList();
      if (physicalFileList == null)
        return 0;
      for (int index = 0; index < physicalFileList.Count; ++index)
      {
        if ((physicalFileList[index] as CAllocationFile).IsStreamFile)
          ++nCount;
      }
      return nCount;
    }

    /// <summary>
    /// Walks the physical order from nFromID until nToID and asks whether the break file lies in
    /// between. For example, with order A, B, C, from A to C and a non-layer-over break on B, the
    /// answer is true. A layer-over break on C itself gives false. If nToID appears before nFromID,
    /// the walk stops early and returns false.
    /// </summary>
    public bool IsLayerOver(uint nFromID, uint nToID)
    {
      if (this.m_pLayerBreak == null)
        return false;
      bool fromFound = false;
      bool result = false;
      ArrayList physicalFileList = this.GetPhysicalFileList();
      int count = physicalFileList.Count;
      for (int index = 0; index < count; ++index)
      {
        CAllocationFile allocationFile = physicalFileList[index] as CAllocationFile;
        // Once a file matches nFromID, that same file is not also checked as the break file, so a
        // break on the starting file itself is not counted.
        if (allocationFile.FileId == nFromID)
          fromFound = true;
        else if (fromFound && this.m_pLayerBreak.LayerBreak_FileId == allocationFile.FileId)
        {
          if (!this.m_pLayerBreak.LayerOver)
            return true;
          if (this.m_pLayerBreak.LayerBreak_FileId != nToID)
            result = true;
        }
        if (allocationFile.FileId == nToID)
          break;
      }
      return result;
    }

    /// <summary>
    /// Every file in the group must be a stream file. The break file is rejected anywhere in
    /// layer-over mode, and in normal mode everywhere except index 0. So a plain break is allowed
    /// only before the group's first file.
    /// </summary>
    public bool IsInterleavedOK(CPhysicalAllocationInfo pGrp)
    {
      for (int index = 0; index < pGrp.NumOfFiles; ++index)
      {
        CAllocationFile file = pGrp.GetFile(index);
        if (!file.IsStreamFile)
        {
          string pMsg = string.Format("Things except m2ts were specified for the interleave group. {0}", file.FilePath);
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMsg);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
          return false;
        }
        if (this.m_pLayerBreak != null && this.m_pLayerBreak.LayerBreak_FileId == file.FileId && (this.m_pLayerBreak.LayerOver || !this.m_pLayerBreak.LayerOver && index > 0))
        {
          string pMsg = string.Format("The file in Interleaved Group cannot specify LayerBreak. {0}", file.FilePath);
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMsg);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Applies the same layer-break rule as IsInterleavedOK to type 5 groups. A normal break is
    /// allowed only on the first file. No stream-type check is made here.
    /// </summary>
    public bool IsBsOK(CPhysicalAllocationInfo pGrp)
    {
      if (this.m_pLayerBreak != null)
      {
        for (int index = 0; index < pGrp.NumOfFiles; ++index)
        {
          CAllocationFile file = pGrp.GetFile(index);
          if (file.FileId == this.m_pLayerBreak.LayerBreak_FileId && (this.m_pLayerBreak.LayerOver || !this.m_pLayerBreak.LayerOver && index > 0))
          {
            string pMsg = string.Format("The file in Browsable Slide Show group cannot specify LayerBreak. {0}", file.FilePath);
            this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMsg);
            this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// In a type 1 group the mirror may come before any file. In any other group it may only come
    /// before the first file, and the message names the type 5 group or otherwise the interleave
    /// group. An ID that is in no group is reported as invalid.
    /// </summary>
    public bool IsMirrorBeforeOK(uint nFileID)
    {
      for (int i = 0; i < this.m_pPhysicalGroup.Count; ++i)
      {
        CPhysicalAllocationInfo pGroup = this.m_pPhysicalGroup[i] as CPhysicalAllocationInfo;
        for (int j = 0; j < pGroup.NumOfFiles; ++j)
        {
          if (pGroup.GetFile(j).FileId == nFileID)
          {
            if (pGroup.AllocationType == 1)
              return true;
            if (j == 0)
              return true;
            string pMsg = pGroup.AllocationType != 5 ? "Metadata Mirror cannot be allocated in the Interleave group." : "Metadata Mirror cannot be allocated in the Browsable Slide Show group.";
            this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMsg);
            this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
            return false;
          }
        }
      }
      this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "mirror_before_File_ID is invalid.");
      this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
      return false;
    }

    public CAllocationFile SetCPSFileInfo(uint fileID, ushort cpsUnitNo, byte skbNo, byte segNo, byte valNo, bool isPlain)
    {
      return this.m_pVolume.SetCPSFileInfo(fileID, cpsUnitNo, skbNo, segNo, valNo, isPlain);
    }

    /// <summary>
    /// Returns the first group that contains the file, or null if no group does.
    /// </summary>
    public CPhysicalAllocationInfo GetPhysicalGroup(uint nFileID)
    {
      CPhysicalAllocationInfo pFound = null;
      for (int i = 0; i < this.m_pPhysicalGroup.Count; ++i)
      {
        CPhysicalAllocationInfo pGroup = this.m_pPhysicalGroup[i] as CPhysicalAllocationInfo;
        int j;
        for (j = 0; j < pGroup.NumOfFiles && pGroup.GetFile(j).FileId != nFileID; ++j)
          ;
        if (j < pGroup.NumOfFiles)
        {
          pFound = pGroup;
          break;
        }
      }
      return pFound;
    }

    /// <summary>
    /// Also updates the volume manager. An existing CLayerBreak keeps the drive type it was given
    /// when SetLayerBreak created it.
    /// </summary>
    public void SetDriveType(MuxDriveType type)
    {
      this.m_driveType = type;
      this.m_pVolume.SetDriveType(type);
    }

    public CVolumeManager VolumeManager
    {
      get
      {
        return this.m_pVolume;
      }
    }

    public CLayerBreak LayerBreak
    {
      get
      {
        return this.m_pLayerBreak;
      }
      set
      {
        this.m_pLayerBreak = value;
      }
    }

    public bool LayerBreakDone
    {
      get
      {
        return this.m_bLayerBreakDone;
      }
      set
      {
        this.m_bLayerBreakDone = value;
      }
    }

    public uint MaxLayerEcc
    {
      get
      {
        return this.m_nMaxLayerEcc;
      }
      set
      {
        this.m_nMaxLayerEcc = value;
      }
    }

    public uint MirrorBeforeID
    {
      get
      {
        return this.m_nMirrorBeforeID;
      }
      set
      {
        this.m_nMirrorBeforeID = value;
      }
    }

    public byte MirrorLayerNo
    {
      get
      {
        return this.m_nMirrorLayerNo;
      }
      set
      {
        this.m_nMirrorLayerNo = value;
      }
    }

    public bool IsMirrorSpec
    {
      get
      {
        return this.m_bMirrorSpec;
      }
      set
      {
        this.m_bMirrorSpec = value;
      }
    }

    /// <summary>
    /// Assigning a date also marks it valid. IsCommonDateValid can clear the flag again without
    /// clearing the date.
    /// </summary>
    public DateTime CommonDate
    {
      get
      {
        return this.m_dCommonDate;
      }
      set
      {
        this.m_dCommonDate = value;
        this.m_bCommonDateValid = true;
      }
    }

    public bool IsCommonDateValid
    {
      get
      {
        return this.m_bCommonDateValid;
      }
      set
      {
        this.m_bCommonDateValid = value;
      }
    }

    /// <summary>
    /// Replacing the list bypasses the checks in AddPhysicalFileGroup. Its entries are still cast
    /// to CPhysicalAllocationInfo wherever they are used.
    /// </summary>
    public ArrayList PhysicalGroupList
    {
      get
      {
        return this.m_pPhysicalGroup;
      }
      set
      {
        this.m_pPhysicalGroup = value;
      }
    }

    public CCPInfo CpInfo
    {
      get
      {
        return this.m_cpInfo;
      }
      set
      {
        this.m_cpInfo = value;
      }
    }

    public ushort CMFType
    {
      get
      {
        return this.m_cmfType;
      }
      set
      {
        this.m_cmfType = value;
      }
    }

    public CContentHashTable ContentHashTable
    {
      get
      {
        return this.m_contentHashTable;
      }
      set
      {
        this.m_contentHashTable = value;
      }
    }

    /// <summary>
    /// Sizes the UID mapping data, then starts at the volume's first file LBN on layer 0. The
    /// running LBN and layer go by ref through each group allocator in list order. Type 1 and 5
    /// groups use normal allocation, after the IsBsOK check for type 5. Type 3 groups use
    /// multi-angle and type 4 groups use multi-story allocation. Any other type is skipped without
    /// moving the LBN.
    /// </summary>
    private bool AllocateAD()
    {
      this.m_pVolume.CalcUIDMappingDataSectors();
      uint nLBN = this.m_pVolume.GetFileStartLBN();
      bool flag = true;
      byte byLayer = 0;
      for (int index = 0; index < this.m_pPhysicalGroup.Count; ++index)
      {
        CPhysicalAllocationInfo pGrp = this.m_pPhysicalGroup[index] as CPhysicalAllocationInfo;
        if (pGrp.AllocationType == 1 || pGrp.AllocationType == 5)
        {
          if (pGrp.AllocationType == 5 && !this.IsBsOK(pGrp))
            return false;
          flag = this.AllocateNormal(pGrp, ref nLBN, ref byLayer);
        }
        else if (pGrp.AllocationType == 3)
          flag = this.AllocateMultiAngle(pGrp, ref nLBN, ref byLayer);
        else if (pGrp.AllocationType == 4)
          flag = this.AllocateMultiStory(pGrp, ref nLBN, ref byLayer);
        if (!flag)
          break;
      }
      if (!flag)
      {
        // A generic allocation error is added only if the failing step did not already record a
        // more specific one.
        if (0 == this.m_pError.GetLastError())
        {
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        }
        return false;
      }
      if (this.m_pLayerBreak != null)
      {
        // A configured break that allocation never reached, for example because its file is in no
        // group, fails here.
        if (!this.m_bLayerBreakDone)
        {
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_LAYER_BREAK_FAIL, this);
          this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
          return false;
        }
        // A mirror layer of 0 means the mirror was reserved on layer 0 just before the break,
        // either by the non-mirror-spec path of CalcLayerBreakLBN or by an explicit mirror-before
        // position on layer 0.
        if (this.MirrorLayerNo == 0)
        {
          uint fileStartLbn = this.m_pVolume.GetFileStartLBN();
          // Files0 is the fixed constant minus the file start LBN and the mirror size, plus the
          // break point. The sum is done in long and then truncated to uint, and the result is
          // aligned by AdjustEccBlock.
          this.m_pVolume.Files0 = (uint) (4294967264L - (long) fileStartLbn - (long) this.m_pVolume.MetadataMirrorFile + (long) this.m_pLayerBreak.LayerBreakPoint);
          this.m_pVolume.Files0 = this.m_pVolume.AdjustEccBlock(this.m_pVolume.Files0, false);
          this.m_pVolume.Files1 = nLBN - this.m_pLayerBreak.LayerBreakPoint;
          this.m_pVolume.Files1 = this.m_pVolume.AdjustEccBlock(this.m_pVolume.Files1, false);
        }
        else
        {
          uint fileStartLbn = this.m_pVolume.GetFileStartLBN();
          this.m_pVolume.Files0 = this.m_pLayerBreak.LayerBreakPoint - fileStartLbn;
          this.m_pVolume.Files0 = this.m_pVolume.AdjustEccBlock(this.m_pVolume.Files0, false);
          // The layer 1 span leaves out the mirror and its 32-sector lead. For example, break
          // 5000, final LBN 9000 and mirror 64 give 9000 - 5000 - 64 - 32 = 3904 before ECC
          // alignment.
          this.m_pVolume.Files1 = nLBN - this.m_pLayerBreak.LayerBreakPoint - this.m_pVolume.MetadataMirrorFile - 32U;
          this.m_pVolume.Files1 = this.m_pVolume.AdjustEccBlock(this.m_pVolume.Files1, false);
        }
        uint layer0Length = this.m_pVolume.GetLayerLength(0);
        uint layer1Length = this.m_pVolume.GetLayerLength(1);
        // Layer 0 must be at least as long as layer 1. If no spec limit is set, layer 0's own
        // length is reported as the maximum in the error.
        if (layer0Length < layer1Length)
        {
          uint maxLayerSize = this.GetSpecMaxLayerSize();
          if (0U == maxLayerSize)
            maxLayerSize = layer0Length;
          this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_LAYER_SIZE_ERR, this);
          this.ThrowMuxErr(MuxCommon.MuxStatusCode.STS_ERR_LAYERSIZE_BALANCE, layer0Length.ToString(), layer1Length.ToString(), maxLayerSize.ToString());
          return false;
        }
      }
      else
        this.m_pVolume.Files0 = this.m_pVolume.AdjustEccBlock(nLBN - this.m_pVolume.GetFileStartLBN(), false);
      this.m_pVolume.MirrorLayerNo = this.m_nMirrorLayerNo;
      // The checks short-circuit in this order: BS size, layer size, interleaving, then seamless
      // conditions. Interleave therefore runs only on a layout whose sizes have already passed.
      return this.CheckBsSize() && this.CheckLayerSize() && (this.Interleave() && this.CheckSeamlessCond());
    }

    private bool AllocateAED()
    {
      // The metadata size is recalculated for AED before the layout is rebuilt, so AllocateAD
      // starts its files after the larger metadata area.
      if (0U == this.m_pVolume.CalcMetaDataSectorsAED())
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_METADATA_LENGTH_CALCULATION_FAIL, this);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      ArrayList physicalFileList = this.GetPhysicalFileList();
      // Every extent is dropped and the layer-break and backup-adjust flags and the mirror
      // position are cleared, so AllocateAD starts again from scratch with the new metadata size.
      for (int index = 0; index < physicalFileList.Count; ++index)
        (physicalFileList[index] as CAllocationFile).RemoveAllExtent();
      this.m_bLayerBreakDone = false;
      this.m_bBackUpFileAdjustDone = false;
      this.m_nMirrorLBN = 0U;
      return this.AllocateAD();
    }

    /// <summary>
    /// True as soon as any file holds more than 112 extents. The count comes from the layout that
    /// AllocateAD produced.
    /// </summary>
    private bool IsRequiredAED()
    {
      ArrayList physicalFileList = this.GetPhysicalFileList();
      int count = physicalFileList.Count;
      for (int index = 0; index < count; ++index)
      {
        if ((physicalFileList[index] as CAllocationFile).NumOfExtents > 112)
          return true;
      }
      return false;
    }

    /// <summary>
    /// The layer break is applied first, which may switch to layer 1 and place the mirror. The
    /// mirror-before check that follows then sees a nonzero m_nMirrorLBN and does not reserve it a
    /// second time. The group's files are validated only after the start LBN has been settled.
    /// </summary>
    private bool AllocateMultiAngle(CPhysicalAllocationInfo pGrp, ref uint nLBN, ref byte byLayer)
    {
      CAllocationFile file = pGrp.GetFile(0);
      this.CalcLayerBreakLBN(file.FileId, ref nLBN, ref byLayer);
      if (this.m_bMirrorSpec && 0U == this.m_nMirrorLBN && file.FileId == this.m_nMirrorBeforeID)
      {
        nLBN = this.m_pVolume.AdjustEccBlock(nLBN, false);
        this.m_nMirrorLBN = nLBN;
        this.m_nMirrorLayerNo = byLayer;
        // Reserves 32 sectors plus the mirror file at the aligned position. Every later extent
        // starts after that space.
        nLBN += 32U;
        nLBN += this.m_pVolume.MetadataMirrorFile;
      }
      nLBN = this.m_pVolume.AdjustEccBlock(nLBN, true);
      CMultiAngleManager cmultiAngleManager = new CMultiAngleManager(nLBN, byLayer, this.m_pED, this.m_pWD);
      cmultiAngleManager.SetError(this.m_pError);
      cmultiAngleManager.SetAllocator(this);
      if (!this.IsInterleavedOK(pGrp))
        return false;
      for (int index = 0; index < pGrp.NumOfFiles; ++index)
        cmultiAngleManager.AddFile(pGrp.GetFile(index));
      if (!cmultiAngleManager.CalcExtent())
        return false;
      // The next group continues from where the angle manager stopped, possibly on a new layer.
      nLBN = cmultiAngleManager.GetLastLBN();
      byLayer = cmultiAngleManager.GetLayerNo();
      return true;
    }

    /// <summary>
    /// Prepares the start point like AllocateMultiAngle, then lets the story manager lay out the
    /// files one after another. Interleave later starts again from the first extent set here and
    /// computes the interleaved extents.
    /// </summary>
    private bool AllocateMultiStory(CPhysicalAllocationInfo pGrp, ref uint nLBN, ref byte byLayer)
    {
      CAllocationFile file = pGrp.GetFile(0);
      this.CalcLayerBreakLBN(file.FileId, ref nLBN, ref byLayer);
      if (this.m_bMirrorSpec && 0U == this.m_nMirrorLBN && file.FileId == this.m_nMirrorBeforeID)
      {
        nLBN = this.m_pVolume.AdjustEccBlock(nLBN, false);
        this.m_nMirrorLBN = nLBN;
        this.m_nMirrorLayerNo = byLayer;
        nLBN += 32U;
        nLBN += this.m_pVolume.MetadataMirrorFile;
      }
      nLBN = this.m_pVolume.AdjustEccBlock(nLBN, true);
      CMultiStoryManager cmultiStoryManager = new CMultiStoryManager(nLBN, byLayer, this.m_pED, this.m_pWD);
      cmultiStoryManager.SetError(this.m_pError);
      cmultiStoryManager.SetSeamlessConUnit(this.m_pScUnit);
      cmultiStoryManager.SetAllocator(this);
      cmultiStoryManager.SetVolumeManager(this.m_pVolume);
      cmultiStoryManager.SetDriveType(this.m_driveType);
      if (!this.IsInterleavedOK(pGrp))
        return false;
      for (int index = 0; index < pGrp.NumOfFiles; ++index)
        cmultiStoryManager.AddFile(pGrp.GetFile(index));
      if (!cmultiStoryManager.AllocateNormal())
        return false;
      nLBN = cmultiStoryManager.GetLastLBN();
      byLayer = cmultiStoryManager.GetLayerNo();
      return true;
    }

    /// <summary>
    /// Walks the tree depth-first in child order. For each file it writes a header with path
    /// length, path and extent count, then one range per extent. Entries that are neither a file
    /// nor a directory are skipped. The first write failure stops the walk.
    /// </summary>
    private bool WriteFileAddrress(CFileAddrMap pFileAddr, CAllocationDirectory pParent)
    {
      for (int i = 0; i < pParent.NumOfFilesAndDirectories; ++i)
      {
        CAllocationFile pFile = pParent.GetDirectoryOrFile(i) as CAllocationFile;
        if (pFile != null)
        {
          string pFilePath = this.m_pVolume.GetLogicalFilePath(pFile);
          if (!pFileAddr.WriteFileHeader(pFilePath.Length, pFilePath, pFile.NumOfExtents))
            return false;
          for (int j = 0; j < pFile.NumOfExtents; ++j)
          {
            CExtent extent = pFile.GetExtent(j);
            uint nLSN = this.m_pVolume.ConvertLBNToLSN(extent.LBN);
            // Ranges are inclusive. For example, an extent at LSN 2000 with 16 sectors is written
            // as 2000 to 2015.
            if (!pFileAddr.WriteUnit(nLSN, nLSN + extent.ExtentSector - 1U))
              return false;
          }
        }
        else
        {
          CAllocationDirectory pDir = pParent.GetDirectoryOrFile(i) as CAllocationDirectory;
          if (pDir != null && !this.WriteFileAddrress(pFileAddr, pDir))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Adds one row per file under the given physical structure row, recursing into subdirectories.
    /// </summary>
    private void WritePhysicalStructToUdfXml(udf_image pUdf, udf_image.physical_dir_structRow pExtentStruct, CAllocationDirectory pParent)
    {
      for (int i = 0; i < pParent.NumOfFilesAndDirectories; ++i)
      {
        CAllocationFile pFile = pParent.GetDirectoryOrFile(i) as CAllocationFile;
        if (pFile != null)
        {
          udf_image.fileRow fileRow = pUdf.file.AddfileRow(pFile.FileId, pFile.FilePath, pExtentStruct);
          // A file with no extents still gets one (0, 0) extent row, so every file row has at
          // least one extent.
          if (pFile.NumOfExtents == 0)
          {
            pUdf.file_extent.Addfile_extentRow(0U, 0U, fileRow);
          }
          else
          {
            for (int j = 0; j < pFile.NumOfExtents; ++j)
            {
              CExtent extent = pFile.GetExtent(j);
              pUdf.file_extent.Addfile_extentRow(extent.LBN, extent.ExtentLength, fileRow);
            }
          }
        }
        else
        {
          CAllocationDirectory pDir = pParent.GetDirectoryOrFile(i) as CAllocationDirectory;
          if (pDir != null)
            this.WritePhysicalStructToUdfXml(pUdf, pExtentStruct, pDir);
        }
      }
    }

    /// <summary>
    /// Records the UID mapping data as a single extent, from its start LBN and its length in bytes.
    /// </summary>
    private void WriteUIDMappingDataToUdfXml(udf_image pUdf)
    {
      uint mappingDataStartLbn = this.m_pVolume.GetUIDMappingDataStartLBN();
      uint mappingDataBytes = this.m_pVolume.GetUIDMappingDataBytes();
      udf_image.UID_mapping_dataRow UIDMappingDataRow = pUdf.UID_mapping_data.AddUID_mapping_dataRow();
      pUdf.UID_mapping_data_extent.AddUID_mapping_data_extentRow(mappingDataStartLbn, mappingDataBytes, UIDMappingDataRow);
    }

    /// <summary>
    /// Acts only on the break file when the break is not in layer-over mode; otherwise it changes
    /// nothing and returns false. The LBN is aligned first. In mirror-spec mode the break comes at
    /// that LBN, and the mirror is reserved there only if this file is also the mirror-before file.
    /// </summary>
    private bool CalcLayerBreakLBN(uint nFileID, ref uint nLBN, ref byte byLayer)
    {
      if (this.m_pLayerBreak == null || this.m_pLayerBreak.LayerBreak_FileId != nFileID || this.m_pLayerBreak.LayerOver)
        return false;
      nLBN = this.m_pVolume.AdjustEccBlock(nLBN, false);
      this.m_bLayerBreakDone = true;
      if (this.m_bMirrorSpec)
      {
        byLayer = 1;
        this.m_pLayerBreak.LayerBreakPoint = nLBN;
        if (this.m_nMirrorBeforeID == nFileID)
        {
          this.m_nMirrorLBN = nLBN;
          this.m_nMirrorLayerNo = byLayer;
          nLBN += 32U;
          nLBN += this.m_pVolume.MetadataMirrorFile;
        }
      }
      else
      {
        // Without mirror spec, the mirror goes on the current layer before switching, and the
        // break point comes after it. For example, aligned LBN 5000 and mirror 64 put the mirror
        // at 5000 and the break at 5096.
        this.m_nMirrorLBN = nLBN;
        this.m_nMirrorLayerNo = byLayer;
        nLBN += 32U;
        nLBN += this.m_pVolume.MetadataMirrorFile;
        byLayer = 1;
        this.m_pLayerBreak.LayerBreakPoint = nLBN;
      }
      return true;
    }

    /// <summary>
    /// Fills six slots with empty strings. Slot 2 gets the calling method's name, taken from stack
    /// frame 1 when there is one. The handler's return value is passed back, and SetVolumeInfo
    /// treats any nonzero value as an abort.
    /// </summary>
    private int DoWarning(MuxCommon.MuxStatusCode code, string pMsg)
    {
      string[] pInfo = new string[6];
      for (int i = 0; i < pInfo.Length; ++i)
        pInfo[i] = "";
      string pMethod = "";
      StackTrace stackTrace = new StackTrace();
      if (stackTrace.FrameCount >= 2)
        pMethod = stackTrace.GetFrame(1).GetMethod().Name;
      pInfo[0] = "FS Component";
      pInfo[1] = "CAllocator";
      pInfo[2] = pMethod;
      pInfo[5] = pMsg;
      return this.InternalWarning(code, pInfo);
    }

    /// <summary>
    /// Creates the destination folder if it is missing and overwrites any existing target file.
    /// Exceptions from the copy are recorded as STS_EXCEPTION, and the method returns false.
    /// </summary>
    private bool CopyFile(string src, string dst)
    {
      string directoryName = Path.GetDirectoryName(dst);
      if (!Directory.Exists(directoryName) && !this.CreateFolder(directoryName))
        return false;
      try
      {
        File.Copy(src, dst, true);
      }
      catch (Exception ex)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      return true;
    }

    /// <summary>
    /// An existing folder counts as success without calling CreateDirectory.
    /// </summary>
    private bool CreateFolder(string folder)
    {
      if (Directory.Exists(folder))
        return true;
      try
      {
        Directory.CreateDirectory(folder);
      }
      catch (Exception ex)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      return true;
    }

    /// <summary>
    /// Deletes the folder and everything under it. A missing folder counts as success.
    /// </summary>
    private bool DeleteFolder(string folder)
    {
      if (!Directory.Exists(folder))
        return true;
      try
      {
        Directory.Delete(folder, true);
      }
      catch (Exception ex)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
        return false;
      }
      return true;
    }
  }
}
