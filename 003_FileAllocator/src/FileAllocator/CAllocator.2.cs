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
      return this.ReportNotImplemented("CAllocator", "CreateUdfXml");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool AllocateNormal(CPhysicalAllocationInfo pGroup, ref uint nLBN, ref byte byLayer)
    {
      return this.ReportNotImplemented("CAllocator", "AllocateNormal");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool CheckBsSize()
    {
      return this.ReportNotImplemented("CAllocator", "CheckBsSize");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool CheckSeamlessCond()
    {
      return this.ReportNotImplemented("CAllocator", "CheckSeamlessCond");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool AACSKeyFileLayerCheck()
    {
      return this.ReportNotImplemented("CAllocator", "AACSKeyFileLayerCheck");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool UpdateContentCertFile()
    {
      return this.ReportNotImplemented("CAllocator", "UpdateContentCertFile");
    }
  }
}
