using System;

namespace FileAllocator
{
	#region CIMFBase
	public abstract partial class CIMFBase
	{
		/// <summary>
		/// Opens the file for reading; false when it cannot be opened.
		/// </summary>
		protected Boolean openDB(String pFileName)
		{
			throw FileAllocatorUtility.NotImplemented("CIMFBase", "openDB");
		}
	}
	#endregion

	#region CIMF_m2ts
	public partial class CIMF_m2ts : CIMFBase
	{
		public CIMF_m2ts(String pPath)
			:base(FileType.FileType_m2tsifo, pPath, 0, 0)
		{
			m_bIsRead = false;
		}

		/// <summary>
		/// Reads m2ts.ifo into pData; false when it cannot be read.
		/// </summary>
		public Boolean ReadData(ref IMFData_MSTSInfo pData)
		{
			throw FileAllocatorUtility.NotImplemented("CIMF_m2ts", "ReadData");
		}
	}
	#endregion

	#region CIMF_alignment
	public partial class CIMF_alignment : CIMFBase
	{
		/// <summary>
		/// The record count is read on the first GetRecordCount call.
		/// </summary>
		public CIMF_alignment(String pPath, Byte bySTC_id)
			:base(FileType.FileType_alignment, pPath, bySTC_id, 16)
		{
			m_recCount = -1;
		}
	}
	#endregion
}
