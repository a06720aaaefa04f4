/*
 * Holds the last error of the allocator: a code, a detail text, a path, and the class and method
 * that reported it. The constructor loads a code-to-message table from the resources. SetError
 * looks the code up in that table, so only codes present in the table change the stored state.
 * GetErrorList formats the stored state as six strings for display.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Reflection;

namespace FileAllocator
{
	public class CErrorDetail {
		public struct ErrorDescription
		{
		    public FileAllocatorErrorCode code;
		    public string Message;
		}

		/// <summary>
		/// Values count down from STS_NUM, so STS_UNKNOWN is 18 and STS_NONE is 0. GetLastError
		/// returns these as ints.
		/// </summary>
		public enum FileAllocatorErrorCode : int
		{
		    STS_NUM = 19,
		    STS_UNKNOWN = (STS_NUM-1),
		    STS_EXCEPTION = (STS_NUM-2),
		    STS_SEAMLESS_JUMP_DISTANCE = (STS_NUM-3),
		    STS_MEMORY_ALLOC_FAIL = (STS_NUM-4),
		    STS_INVALID_FS_DESCRIPTOR_XML = (STS_NUM-5),
		    STS_MAP_FILE_CREATE_FAIL = (STS_NUM-6),
		    STS_PIC_FILE_CREATE_FAIL = (STS_NUM-7),
		    STS_UDF_XML_CREATE_FAIL = (STS_NUM-8),
		    STS_FS_XML_ANALYZE_FAIL = (STS_NUM-9),
		    STS_ALLOCATE_FAIL = (STS_NUM-10),
		    STS_ALLOCATE_ABORTED = (STS_NUM-11),
		    STS_LAYER_SIZE_ERR = (STS_NUM-12),
		    STS_LAYER_BREAK_FAIL = (STS_NUM-13),
		    STS_METADATA_LENGTH_CALCULATION_FAIL = (STS_NUM-14),
		    STS_NOT_ALLOCATE_START = (STS_NUM-15),
		    STS_INVALID_POINTER = (STS_NUM-16),
		    STS_UN_INIT = (STS_NUM-17),
		    STS_INIT_DONE = (STS_NUM-18),
		    STS_NONE = (STS_NUM-19)
		}



		private FileAllocatorErrorCode m_eErrorCode;
		private string m_pDetail;

		private ErrorDescription[] m_DescTable;
		private int m_DescTableCnt;
		private string m_pClassName;
		private string m_pMethodName;
		private string m_path;

		public CErrorDetail()
		{
		    m_DescTable = null;
		    m_DescTableCnt = 0;
		    m_pClassName = null;
		    m_pMethodName = null;
		    m_path = null;

		    m_pDetail = null;
		    m_eErrorCode = FileAllocatorErrorCode.STS_NONE;

		    InitDescTable();
		}

		/// <summary>
		/// The keys use the uppercase hex index. For example, entry 10 reads "ResultA" and
		/// "ResDetailA". Int32.Parse throws if the count or a code resource is missing or not an
		/// integer.
		/// </summary>
		private void InitDescTable()
		{
			m_DescTableCnt = Int32.Parse(FileAllocator.Res.ResourceManager.GetString("DescTableCnt"));
		    m_DescTable = new ErrorDescription[m_DescTableCnt];

			for (int i = 0; i < m_DescTableCnt; i++) {
			    m_DescTable[i].code = (FileAllocatorErrorCode)Int32.Parse(FileAllocator.Res.ResourceManager.GetString("Result" + i.ToString("x").ToUpper()));
			    m_DescTable[i].Message = FileAllocator.Res.ResourceManager.GetString("ResDetail" + i.ToString("x").ToUpper()); 

		    }
		}

		// set a error message
		public void SetError(FileAllocatorErrorCode code, string Detail)
		{
		    // The scan has no break, so the last matching entry wins. If the code is not in the
		    // table, the code stays STS_NONE and the previous detail text is kept. Otherwise the
		    // detail becomes "message --- Detail".
		    m_eErrorCode = FileAllocatorErrorCode.STS_NONE;

		    for (int i=0; i<m_DescTableCnt; i++)
		    {
		        if (m_DescTable[i].code == code)
		        {
		            m_pDetail = m_DescTable[i].Message;
		            m_eErrorCode = code;
		        }
		    }
		    if (m_eErrorCode == FileAllocatorErrorCode.STS_NONE)
		        return;

		    m_pDetail += " --- ";
		    m_pDetail += Detail;
		}

		public void SetError(FileAllocatorErrorCode code)
		{
		    m_eErrorCode = FileAllocatorErrorCode.STS_NONE;

		    for (int i=0; i<m_DescTableCnt; i++)
		    {
		        if (m_DescTable[i].code == code)
		        {
		            m_pDetail = m_DescTable[i].Message;
		            m_eErrorCode = code;
		        }
		    }
		    if (m_eErrorCode == FileAllocatorErrorCode.STS_NONE)
		        return;
		}

		public void SetErrorPath(string path)
		{
		    m_path = path;
		}
		
		public string GetErrorPath()
		{
		    return m_path;
		}

		/// <summary>
		/// This bypasses the table, so the exception text replaces the detail outright.
		/// </summary>
		public void SetExceptionError(string pException)
		{
		    m_eErrorCode = FileAllocatorErrorCode.STS_EXCEPTION;
		    m_pDetail = pException;
		}
		
		public string GetLastErrorDescription()
		{
		    return m_pDetail;
		}

		public int GetLastError()
		{
		    return (int)m_eErrorCode;
		}

		public void Clear()
		{
		    m_eErrorCode = FileAllocatorErrorCode.STS_NONE;
		    // Clear leaves an empty detail string, whereas the constructor leaves it null.
		    m_pDetail = "";
		}

		public void SetErrorList(FileAllocatorErrorCode code, Object pObj, string pDetail)
		{
		    SetError(code, pDetail);

		    if (pObj != null)
		    {
		        m_pClassName = pObj.GetType().Name;

		        StackTrace st = new StackTrace();

		        if (st.FrameCount >= 2)
		        {
		            // Frame 0 is this method and frame 1 is its caller. If pObj is null, the
		            // previous class and method names remain.
		            m_pMethodName = st.GetFrame(1).GetMethod().Name;
		        }
		    }
		}

		public void SetErrorList(FileAllocatorErrorCode code, Object pObj)
		{
		    SetError(code);

		    if (pObj != null)
		    {
		        m_pClassName = pObj.GetType().Name;

		        StackTrace st = new StackTrace();
		     
		        if (st.FrameCount >= 2)
		        {
		            m_pMethodName = st.GetFrame(1).GetMethod().Name;
		        }
		    }
		}

	    public string[] GetErrorList()
	    {
	        // Slots 3 and 4 stay empty. Slots 1 and 2 are null until SetErrorList has been given
	        // an object.
	        string[] pStr = new string[6];
	        
	        for (int i = 0; i < 6; i++)
	            pStr[i] = "";

	        pStr[0] = "FS Component";
	        pStr[1] = this.m_pClassName;
	        pStr[2] = this.m_pMethodName;
	        pStr[5] = this.m_pDetail;

	        return pStr;
	    }

		// Debug msg output
		public void _DbgTrace(string pStr1, string pStr2)
		{
		}

	    public void _DbgTrace(string pStr)
		{
		}

		public void __dtor() {
			GC.SuppressFinalize(this);
		}

	}
}
