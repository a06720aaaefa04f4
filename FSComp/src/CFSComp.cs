using System;

using System.Xml;
using System.IO;				// For the File input and output.

using System.Security.Permissions;

using Microsoft.Win32;
using MuxCommon;
using FileAllocator;
using FSBuilder;

namespace FSComp
{
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	// CFSComp execute class.
	public class CFSComp : CMuxBase ,IMuxComp
	{
		// FilePath of the range assigned to the buffer.
		public enum FilePathIndex
		{
			/// <summary>
			/// The values are used as indexes into a path buffer; FILE_PATH_INDEX_MAX gives the
			/// slot count, which is 3.
			/// </summary>
			FILE_PATH_INDEX_FS_DESCRIPTOR_XML = 0,                 // FSDescriptor.xml
			FILE_PATH_INDEX_CLIP_DESCRIPTOR_XML,                  // Not use.
			FILE_PATH_INDEX_UDF_SCHEMA,                         // udf.xml
			FILE_PATH_INDEX_MAX                                 // Path number
		}
		
		public const int FILE_PATH_NUM = (int)(FilePathIndex.FILE_PATH_INDEX_MAX);

		private CProcThread m_pProcClass;
	
		private CErrorDetail m_pErrorDetail;
		
		private string m_pUdfXml;

		private ErrorDelegate m_pED = null;
		private WarningDelegate m_pWD = null;

		
		//----------------------------------------------------------------
		// Constructor of CFSComp.
		//----------------------------------------------------------------
		public CFSComp(ErrorDelegate pED, WarningDelegate pWD)
			: base (pED, pWD)
		{
			m_pErrorDetail = new CErrorDetail();
			// This relative path resolves against the process's current working directory, not the
			// assembly folder.
			m_pUdfXml = @".\udf.xml";
			m_pED = pED;
			m_pWD = pWD;
		}

		//----------------------------------------------------------------
		// Name of the function: Initialize
		// Function: Construction
		//----------------------------------------------------------------
		public override bool Initialize()
		{
			// duplicate initialization.
			if (m_pProcClass != null)
			{
				// A second Initialize is refused while a worker object exists; call Termination
				// first.
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_ALREADY_INITIALIZE, this, "Already Initialized.");
				return (false);
			}
			
			try
			{
				// Process instance of the lower-layer class.
				m_pProcClass = new CProcThread(m_pED, m_pWD);

				MuxStatusCode eStatus = m_pProcClass.StartThread();
				if (eStatus != MuxStatusCode.STATUS_OK)
				{
					// Free the function to end.
					m_pProcClass = null;
					return (false);
				}
			}
			catch (Exception Exc)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);
				// Free the function to end.
				m_pProcClass = null;
				return (false);
			}

			return(true);
		}

		//----------------------------------------------------------------
		// Name of the function: Termination
		// Function: Release of initialized resource.
		//----------------------------------------------------------------
		public override bool Termination(int millisecondsTimeout)
		{
			//------------------
			// Not initialized.
			if (m_pProcClass != null)
			{
				// A failed EndThread keeps m_pProcClass, so Termination can be called again.
				MuxStatusCode eStatus;
				eStatus = m_pProcClass.EndThread(millisecondsTimeout);
				if (eStatus != MuxStatusCode.STATUS_OK)
				{
					return (false);
				}
				// Dropping the reference is what lets Initialize run again.
				m_pProcClass = null;
			}

			return(true);
		}
		
		//----------------------------------------------------------------
		// Name of the function: SetFilePath
		// Function: Set the file path of the file obtained by CMuxCom.
		//----------------------------------------------------------------
		public bool SetFilePath(string pFsDesc)
		{
			//------------------
			// Parameter inspection.
			// not initialized.
			if (m_pProcClass == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, this, "No Initialize.");
				return (false);
			}
			
			// Xml path is NULL.
			if (pFsDesc == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_INVALID_PARAMETER, this, "FSDescriptor.xml path is invalid."); 
				return (false);
			}
			
			// The UDF xml path is always the fixed one set in the constructor.
			return (m_pProcClass.SetFilePath(pFsDesc, m_pUdfXml) == MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: SetDriveType
		// Function: Set the type of the target drive.
		//----------------------------------------------------------------
		public bool SetDriveType(MuxDriveType type)
		{
			//------------------
			// Parameter inspection.
			// not initialized.
			if (m_pProcClass == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, this, "No Initialize.");
				return (false);
			}

			// Only DVD and CD-ROM are accepted. The return value of the inner SetDriveType is
			// ignored, so a busy worker still gives true here.
			switch (type)
			{
				case MuxDriveType.DRIVE_TYPE_DVD:
				case MuxDriveType.DRIVE_TYPE_CDROM:
					m_pProcClass.SetDriveType(type);
					break;
				default:
					m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_INVALID_PARAMETER, this, "Drive type is invalid."); 
					return (false);
			}
			
			return(true);
		}
		
		//----------------------------------------------------------------
		// Name of the function: StartAllocation
		// Function: Create each extent allocation using CFileAllocator.
		//----------------------------------------------------------------
		public bool StartAllocation()
		{
			//------------------
			// Parameter inspection.
			// not initialized.
			if (m_pProcClass == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, this, "No Initialize."); 
				return (false);
			}
			
			return(m_pProcClass.StartAllocation() == MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: CreateImage
		// Function: Create the file system image.
		//----------------------------------------------------------------
		public bool CreateImage()
		{
			//------------------
			// Parameter inspection.
			// not initialized.
			if (m_pProcClass == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, this, "No Initialize."); 
				return (false);
			}
			
			return(m_pProcClass.CreateImage() == MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: Cancel
		// Function: Discontinue the operation while data processing.
		//----------------------------------------------------------------
		public override bool Cancel()
		{
			//------------------
			// Not initialized.
			if (m_pProcClass == null)
			{
				// Cancel, Pause and Resume report success when there is nothing to control.
				return (true);
			}
			
			return(m_pProcClass.Cancel() == MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: Pause
		// Function: Suspend the operation while data processing.
		//----------------------------------------------------------------
		public override bool Pause()
		{
			//------------------
			// Not initialized.
			if (m_pProcClass == null)
			{
				return (true);
			}
			
			return(m_pProcClass.Pause() == MuxStatusCode.STATUS_OK);
		}
 		
		//----------------------------------------------------------------
		// Name of the function: Resume.
		// Function: Resume the suspended processing.
		//----------------------------------------------------------------
		public override bool Resume()
		{
			//------------------
			// Not initialized.
			if (m_pProcClass == null)
			{
				return (true);
			}
			
			return(m_pProcClass.Resume() == MuxStatusCode.STATUS_OK);
		}		
 		
		//----------------------------------------------------------------
		// Name of the function: GetProgress
		// Function: The present status is provided.
		//----------------------------------------------------------------
		public override ProgressRetCode GetProgress(ref StatusInfo ExecuteStatusInfo)
		{
			//------------------
			// Not initialized.
			if (m_pProcClass == null)
			{
				m_pErrorDetail.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, this, "No Initialize."); 
				return (ProgressRetCode.PROGRESS_ERROR); 
			}
			
			// Unification function call.
			return(m_pProcClass.GetProgress(ref ExecuteStatusInfo));
		}

		//----------------------------------------------------------------
		// Name of the function: GetLastError
		// Function: Acquire a last error sentence.
		//----------------------------------------------------------------
		public string GetLastError()
		{
			// Returns the detail text of the worker's error, not this object's m_pErrorDetail.
			if (m_pProcClass == null)
			{
				return (null);
			}
			return (m_pProcClass.GetLastError());
		}

		// Serealize messages
		private void _DbgTrace(string pStr)
		{
		}
	}
}
