using System.Runtime.InteropServices;

namespace FileAllocator
{
	public partial class CBDCMFFAIFile : MuxCommon.CMuxBase
	{
		public CBDCMFFAIFile(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
			: base(pED, pWD)
		{
			m_pED = pED;
			m_pWD = pWD;
			m_xml = new CXmlBase(pED, pWD);
		}

		public string CMFVersion
		{
			get { return m_cmfVersion; }
			set { m_cmfVersion = value; }
		}

		// 集約情報ファイルを作成する(作成、保存、検証、ハッシュ書込み)
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Create(string path)
		{
			m_path = path;
			return this.ReportNotImplemented("CBDCMFFAIFile", "Create");
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool CreateFileAddressInfoElement()
		{
			return this.ReportNotImplemented("CBDCMFFAIFile", "CreateFileAddressInfoElement");
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool CreateFileAddressElement(CAllocationFile file)
		{
			return this.ReportNotImplemented("CBDCMFFAIFile", "CreateFileAddressElement");
		}
	}
}
