using System;
using System.Runtime;
using System.Diagnostics; // for StackTrace.
using MuxCommon;

namespace FSComp
{
	/// <summary>
	/// Holds the last error code and detail text for one component, and can push them to an owning
	/// CMuxBase as a six-entry list.
	/// </summary>
	public class CErrorDetail
	{
		private string m_pDetail;
		private MuxStatusCode m_eErrorCode;
		private ErrorDescription[] m_DescTable;
		private uint m_DescTableCnt = 0;
		private string m_pClassName;
		private string m_pMethodName;
	
		//----------------------------------------------------------------
		// Error description structure.
		//----------------------------------------------------------------
		public struct ErrorDescription
		{
			public MuxStatusCode code;                    // fsMux unified error code.
			public string Message;
		}

		//----------------------------------------------------------------
		// Constructor of CErrorDetail
		//----------------------------------------------------------------
		public CErrorDetail()
		{
			m_pDetail = null;
			m_eErrorCode = MuxStatusCode.STATUS_OK;
			InitDescTable();
		}
		
		//----------------------------------------------------------------
		// Name of The function: InitDescTable
		// Function: Set to error cord)and error description table (m_DescTable)
		//----------------------------------------------------------------
		private void InitDescTable()
		{
			// The table gets five slots, but no entry is filled here and nothing else in this
			// class reads it.
			m_DescTableCnt = 5U;
			
			m_DescTable = new ErrorDescription[m_DescTableCnt];			
		}
		//----------------------------------------------------------------
		// Serealize messages
		//----------------------------------------------------------------
		private void _DbgTrace(string pStr1, string pStr2)
		{
		}	
		private void _DbgTrace(string pStr)
		{
		}
		
		//----------------------------------------------------------------
		// Name of the function: SetError
		// Function: Set the error code and the error detail.
		//----------------------------------------------------------------
		public void SetError(MuxStatusCode code,string Detail)
		{
			// Overwrites both code and detail, so only the most recent error is kept.
			m_eErrorCode = code;
			m_pDetail = Detail;
		}
		//----------------------------------------------------------------
		// Name of the function: SetError
		// Function: Set the error cord)
		//----------------------------------------------------------------
		public void SetError(MuxStatusCode code)
		{
			// The detail text is left as it was, so it may still describe an earlier error.
			m_eErrorCode = code;
		}

		//----------------------------------------------------------------
		// Name of the function: SetExceptionError 
		// Function: Set the exception error
		//----------------------------------------------------------------
		public void SetExceptionError(string pException)
		{
			m_eErrorCode = MuxStatusCode.FSCOMP_ERROR_EXCEPTION;
			m_pDetail = pException;
		}
		//----------------------------------------------------------------
		// Name of the function: GetLastErrorDescription
		// Function: Return the error sentence of the error no. held LAST
		//----------------------------------------------------------------
		public string GetLastErrorDescription()
		{
			// Null after construction or ClearError until a detail is set.
			return m_pDetail;
		}
		//----------------------------------------------------------------
		// Name of the function: GetLastError
		// Function: Return the final error no.
		//----------------------------------------------------------------
		public int GetLastError()
		{
			// Returns the MuxStatusCode as its integer value; STATUS_OK means no error is held.
			return (int)m_eErrorCode;
		}
		//----------------------------------------------------------------
		// Name of the function: ClearError
		// Function: Clear error information
		//----------------------------------------------------------------
		public void ClearError()
		{
			// Callers in CProcThread clear here before each new command, so a later GetLastError
			// shows only that command's failure.
			m_pDetail = null;
			m_eErrorCode = MuxStatusCode.STATUS_OK;
		}

		//----------------------------------------------------------------
		// Name of the function: SetErrorList
		// Function: Set the error and notify the owner object
		//----------------------------------------------------------------
		public void SetErrorList(MuxStatusCode code, Object pObj, string pDetail)
		{
			// Set error
			SetError(code, pDetail);

			// No processing if it is NULL
			if (pObj == null)
			{
				return;
			}

			// Set the class name
			m_pClassName = (pObj.GetType()).Name;

			// Generate StackTrace
			StackTrace ST = new StackTrace();

			// Frame 0 SetErrorList
			// Frame 1 Original method
			if (ST.FrameCount >= 2)
			{
				// Frame 1 is the method that called SetErrorList, because frame 0 is SetErrorList
				// itself.
				m_pMethodName = ((ST.GetFrame(1)).GetMethod()).Name;
			}

			(pObj as CMuxBase).SetErrorInfo(code, GetErrorList());
		}
		//----------------------------------------------------------------
		// Name of the function: SetErrorList
		// Function: Set the error and notify the owner object
		//----------------------------------------------------------------
		public void SetErrorList(MuxStatusCode code, Object pObj)
		{
			// Set error
			SetError(code);

			// No processing if it is NULL
			if (pObj == null)
			{
				return;
			}

			// Set the class name
			m_pClassName = (pObj.GetType()).Name;
			
			// Generate StackTrace
			StackTrace ST = new StackTrace();

			// Frame 0 SetErrorList
			// Frame 1 Original method
			if (ST.FrameCount >= 2)
			{
				m_pMethodName = ((ST.GetFrame(1)).GetMethod()).Name;
			}

			(pObj as CMuxBase).SetErrorInfo(code, GetErrorList());
		}
		//----------------------------------------------------------------
		// Name of the function: GetErrorList
		// Function: Get the error detail
		//----------------------------------------------------------------
		public string[] GetErrorList()
		{
			//===========================================
			// Allocate the string array.
			//===========================================
			string[] pErrList = new string[6];

			//===========================================
			// Initialize the memory.
			//===========================================
			for (int i = 0; i < pErrList.Length; i++)
			{
				pErrList[i] = "";
			}

			// The slot order is fixed: 0 component, 1 class, 2 method, 3 and 4 empty, 5 detail.
			// The receiver reads by position.
			pErrList[0] = "FS Component";
			// Slots 1, 2 and 5 may end up null even after the loop fills every slot with "".
			pErrList[1] = m_pClassName;
			pErrList[2] = m_pMethodName;
			pErrList[3] = "";
			pErrList[4] = "";
			pErrList[5] = m_pDetail;

			return (pErrList);
		}
	}
}
