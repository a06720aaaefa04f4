namespace FileAllocator
{
  using MuxCommon;
  using System;
  using System.Runtime.InteropServices;

  public partial class CAllocator : CMuxBase
  {
    [return: MarshalAs(UnmanagedType.U1)]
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
        this.m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_UDF_XML_CREATE_FAIL, (object) this, ex.Message);
        this.SetErrorInfo(MuxCommon.MuxStatusCode.STS_FAIL_CREATE_FILE, this.m_pError.GetErrorList(), -1f, pUdfXml);
        return false;
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool AllocateNormal(CPhysicalAllocationInfo pGroup, ref uint nLBN, ref byte byLayer)
    {
      // The layer break and a given mirror position are placed by the two-layer part, which is
      // not written yet.
      if (this.m_pLayerBreak != null || this.m_bMirrorSpec)
        return this.ReportNotImplemented("CAllocator", "AllocateNormal");
      for (int index = 0; index < pGroup.NumOfFiles; ++index)
      {
        CAllocationFile file = pGroup.GetFile(index);
        // Stream files start on an ECC block boundary; other files follow on directly.
        if (file.IsStreamFile)
          nLBN = this.m_pVolume.AdjustEccBlock(nLBN, true);
        // The extent limits are those the metadata size was counted with (CVolumeManager).
        uint nMaxLen = string.Compare(file.FileExt, ".m2ts") != 0 ? 1073739776U : 1073676288U;
        long leftLength = file.FileSize;
        while (leftLength > 0L)
        {
          uint length = leftLength > (long) nMaxLen ? nMaxLen : (uint) leftLength;
          // A partial last sector takes a whole one: 5000 bytes use 3 sectors.
          uint sectors = (length + 2047U) >> 11;
          if (!file.AddExtent(byLayer, nLBN, length, sectors))
            return false;
          nLBN += sectors;
          leftLength -= (long) length;
        }
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool CheckBsSize()
    {
      // No size rule of its own is known for browsable slide show groups; their files are
      // limited by the layer size, checked next.
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool CheckSeamlessCond()
    {
      // Nothing to check without seamless connections.
      if (this.m_pScUnit == null || this.m_pScUnit.GetPrevIDCount() == 0)
        return true;
      return this.ReportNotImplemented("CAllocator", "CheckSeamlessCond");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool AACSKeyFileLayerCheck()
    {
      // Without valid CP information there are no AACS key files to check.
      if (!this.m_cpInfo.IsValid)
        return true;
      return this.ReportNotImplemented("CAllocator", "AACSKeyFileLayerCheck");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool UpdateContentCertFile()
    {
      // Without valid CP information there is no content certificate to update.
      if (!this.m_cpInfo.IsValid)
        return true;
      return this.ReportNotImplemented("CAllocator", "UpdateContentCertFile");
    }
  }
}
