namespace FileAllocator
{
  using MuxCommon;
  using System;
  using System.Collections;

  public partial class CAllocator : CMuxBase
  {
    public bool CreateUdfXml(string pUdfXml, string pImage, string pMdcImage, string pImage0, string pMdcImage0, string pImage1, string pMdcImage1)
    {
      // udf.xml: the output image names, the volume length in sectors, the layer-break LBN when
      // there are two layers, and every file with its source path and extents.
      try
      {
        udf_image pUdf = new udf_image();
        pUdf.output.AddoutputRow(pImage, pMdcImage, pImage0, pMdcImage0, pImage1, pMdcImage1);
        pUdf.volume.AddvolumeRow(this.m_pVolume.GetVolumeSpaceLength());
        if (this.m_pLayerBreak != null)
          pUdf.layer_break_point.Addlayer_break_pointRow(this.m_pLayerBreak.LayerBreakPoint);
        if (this.m_bCommonDateValid)
          pUdf.Common_data.AddCommon_dataRow(this.m_dCommonDate);
        this.WritePhysicalStructToUdfXml(pUdf, pUdf.physical_dir_struct.Addphysical_dir_structRow(), this.m_pVolume.GetLogicalRootDirectory());
        this.WriteUIDMappingDataToUdfXml(pUdf);
        pUdf.WriteXml(pUdfXml);
      }
      catch (Exception ex)
      {
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_UDF_XML_CREATE_FAIL, this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_CREATE_FILE, this.m_pError.GetErrorList(), -1f, pUdfXml);
        return false;
      }
      return true;
    }

    private bool AllocateNormal(CPhysicalAllocationInfo pGroup, ref uint nLBN, ref byte byLayer)
    {
      for (int index = 0; index < pGroup.NumOfFiles; ++index)
      {
        CAllocationFile file = pGroup.GetFile(index);
        // A break before this file moves on to layer 1 (and places a mirror not given elsewhere).
        this.CalcLayerBreakLBN(file.FileId, ref nLBN, ref byLayer);
        // A given mirror goes before its file, as in the other group kinds.
        if (this.m_bMirrorSpec && 0U == this.m_nMirrorLBN && file.FileId == this.m_nMirrorBeforeID)
        {
          nLBN = this.m_pVolume.AdjustEccBlock(nLBN, false);
          this.m_nMirrorLBN = nLBN;
          this.m_nMirrorLayerNo = byLayer;
          nLBN += 32U + this.m_pVolume.MetadataMirrorFile;
        }
        // Stream files start on an ECC block boundary; other files follow on directly.
        if (file.IsStreamFile)
          nLBN = this.m_pVolume.AdjustEccBlock(nLBN, true);
        // A PTS break splits this clip over both layers; what follows it is on layer 1.
        if (this.m_pLayerBreak != null && this.m_pLayerBreak.LayerOver && this.m_pLayerBreak.LayerBreak_FileId == file.FileId)
        {
          this.m_pLayerBreak.SetStartLBN(nLBN);
          if (!this.m_pLayerBreak.DoPtsBreak())
            return false;
          nLBN = this.m_pLayerBreak.GetLastLBN();
          byLayer = 1;
          this.m_bLayerBreakDone = true;
          // Without a given position the mirror takes the room left just before the break point.
          if (!this.m_bMirrorSpec)
          {
            this.m_nMirrorLBN = this.m_pLayerBreak.LayerBreakPoint - 32U - this.m_pVolume.MetadataMirrorFile;
            this.m_nMirrorLayerNo = 0;
          }
          continue;
        }
        // The extent limits are those the metadata size was counted with (CVolumeManager).
        uint nMaxLen = string.Compare(file.FileExt, ".m2ts") != 0 ? 1073739776U : 1073676288U;
        long leftLength = file.FileSize;
        while (leftLength > 0L)
        {
          uint length = leftLength > nMaxLen ? nMaxLen : (uint) leftLength;
          // A partial last sector takes a whole one: 5000 bytes use 3 sectors.
          uint sectors = (length + 2047U) >> 11;
          if (!file.AddExtent(byLayer, nLBN, length, sectors))
            return false;
          nLBN += sectors;
          leftLength -= length;
        }
      }
      return true;
    }

    private bool CheckBsSize()
    {
      // No size rule of its own is known for browsable slide show groups; their files are
      // limited by the layer size, checked next.
      return true;
    }

    private bool CheckSeamlessCond()
    {
      // Nothing to check without seamless connections.
      if (this.m_pScUnit == null || this.m_pScUnit.GetPrevIDCount() == 0)
        return true;
      for (int i = 0; i < this.m_pScUnit.GetPrevIDCount(); ++i)
      {
        CAllocationFile prevFile = this.FindFile(this.m_pScUnit.GetPrevID(i));
        for (int j = 0; j < this.m_pScUnit.GetCurIDCount(i); ++j)
        {
          CAllocationFile curFile = this.FindFile(this.m_pScUnit.GetCurID(i, j));
          // A jump into an interleaved group was checked when the group was interleaved; a file
          // that follows on directly is played without a jump.
          uint topLbn = curFile.GetTopLBN();
          uint lastLbn = prevFile.GetLastLBN();
          if (this.GetPhysicalGroup(curFile.FileId).AllocationType == 4 || topLbn == lastLbn + 1U)
            continue;
          bool bLayer = this.m_pScUnit.IsLayerOver(prevFile.FileId, curFile.FileId);
          uint nWidth = (uint) Math.Abs((long) topLbn - (long) lastLbn);
          string pMsg = string.Format("{0} to {1}", prevFile.FileName, curFile.FileName);
          // The same jump limits as inside an interleaved group (CMultiStoryManager).
          uint nJump = this.m_driveType != MuxDriveType.MUX_DRIVE_BD9 ? (bLayer ? 40000U : 640000U) : (bLayer ? 8000U : 128000U);
          if (nWidth >= nJump)
          {
            this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_SEAMLESS_JUMP_DISTANCE, this, pMsg);
            this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
            return false;
          }
          CSeamlessExtentSize extentSize = new CSeamlessExtentSize(prevFile, nWidth, bLayer, this.m_driveType);
          CExtentInfo info = new CExtentInfo();
          info.Copy(prevFile);
          if (extentSize.CheckSize(info, prevFile.GetLastExtentSize(true)) != 0)
          {
            this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, pMsg + ": " + extentSize.m_errorStr);
            this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
            return false;
          }
        }
      }
      return true;
    }

    private bool AACSKeyFileLayerCheck()
    {
      // Without valid CP information or a second layer there are no AACS key files to check.
      if (!this.m_cpInfo.IsValid || this.m_pLayerBreak == null)
        return true;
      // On two layers the CP table of each layer points at the content hash table and the
      // content certificate of that layer (and their backups), so each must lie wholly on the
      // layer its name gives.
      ArrayList files = this.GetPhysicalFileList();
      for (int layer = 0; layer < 2; ++layer)
      {
        string[] names = { CCPInfo.CHTFileName(layer), CCPInfo.ContentCertFileName(layer) };
        for (int i = 0; i < 4; ++i)
        {
          CAllocationFile file = FileAllocatorUtility.FindAACSFile(files, names[i / 2], i % 2 == 1);
          if (file == null)
            continue;
          for (int j = 0; j < file.NumOfExtents; ++j)
          {
            if (file.GetExtent(j).Layer != layer)
            {
              string pMsg = string.Format("The AACS file is not on layer {0}. {1}", layer, file.PathInImage);
              this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, pMsg);
              this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_ALLOCATE_XML, this.m_pError.GetErrorList());
              return false;
            }
          }
        }
      }
      return true;
    }

    private bool UpdateContentCertFile()
    {
      // Without valid CP information there is no content certificate to update.
      if (!this.m_cpInfo.IsValid)
        return true;
      // Every content certificate of the AACS directories, the originals and their backups, gets
      // the hash table's counts and the hashes of the CCI files.
      ArrayList files = this.GetPhysicalFileList();
      for (int index = 0; index < files.Count; ++index)
      {
        CAllocationFile file = files[index] as CAllocationFile;
        if (!file.IsAACSFile || string.Compare(file.FileExt, ".cer") != 0)
          continue;
        CContentCertFile certFile = new CContentCertFile(this.m_pED, this.m_pWD);
        certFile.SetError(this.m_pError);
        certFile.SetPath(file.FilePath);
        certFile.ContentHashTable = this.m_contentHashTable;
        certFile.Files = files;
        certFile.AllocFile = file;
        certFile.BusEncryptionEnabled = this.m_cpInfo.BusEncryptionEnabled;
        if (!certFile.Update())
          return false;
      }
      return true;
    }

    // BD+ 用に、各クリップのIMFフォルダの中身を <pFolder>\<クリップ名（拡張子なし）> へコピーする（前回のフォルダは消す）
    public bool CopyBdpImf(string pFolder)
    {
      if (!this.DeleteFolder(pFolder))
        return false;
      foreach (CAllocationFile file in this.GetPhysicalFileList())
      {
        if (!file.IsStreamFile || file.ImfFolder == null)
          continue;
        string pDst = System.IO.Path.Combine(pFolder, System.IO.Path.GetFileNameWithoutExtension(file.FileName));
        foreach (string pSrc in System.IO.Directory.GetFiles(file.ImfFolder, "*", System.IO.SearchOption.AllDirectories))
        {
          if (!this.CopyFile(pSrc, System.IO.Path.Combine(pDst, pSrc.Substring(file.ImfFolder.Length).TrimStart('/', '\\'))))
            return false;
        }
      }
      return true;
    }
  }
}
