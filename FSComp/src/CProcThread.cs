using System;
using System.Threading;
using System.Xml;			// For XML use.
using System.IO;			// For the File input and output.
using System.Reflection;

using FileAllocator;		//
using FSBuilder;			//
using MuxCommon;

namespace FSComp
{
	public partial class CProcThread : CMuxBase
	{
		//////////////////////////////////////////////////////////
		// Local variables for internal processing.
		private enum CommandID
		{
			COMMAND_ID_SET_FILE_PATH = 0,
			COMMAND_ID_START_ALLOCATION = 1,
			COMMAND_ID_CREATE_IMAGE = 2,
			COMMAND_ID_UNKNOWN = 3,
		}
		
		// Processing sequence corresponding to API.
		private enum CmdSequence
		{
			/// <summary>
			/// The order is strict: set path, then allocate, then create image, then complete.
			/// CheckCommand enforces it.
			/// </summary>
			SEQ_SET_FILE_PATH = 0,                             // File path set
			SEQ_START_ALLOCATION = 1,                           // Assignment of allocation
			SEQ_CREATE_IMAGE = 2,                               // Image file making
			SEQ_COMPLETE = 3,                                   // Processing end
		}
		
		//----------------------------------------------------------------
		// static variable
		//----------------------------------------------------------------
		// command sent with BEGIN THREAD and outer
		static CommandID m_eCommandId;
		// processing sequence
		static CmdSequence m_eSequence = CmdSequence.SEQ_SET_FILE_PATH;

		// display for execution
		static string m_pFsDescriptorXml = null;	// path to FSDescriptor.xml
		static string m_pUdfXml = null;				// path to UDF's xml
		static string m_pUdfSchema = null;			// path to UDF's schema
		static MuxDriveType m_driveType;

		/// <summary>
		/// Tracks whether Suspend was called, so that Resume is never called on a thread that is
		/// not suspended.
		/// </summary>
		static bool m_bPause = false;				// member for thread control		
		static bool m_bExecute = false;				// member for thread control
		static MuxStatusCode m_eError = MuxStatusCode.STATUS_OK;

		// thread control variable
		static private Thread m_pProcThread;
		static private ManualResetEvent m_pEventCommandRecv;
		static private Mutex m_pMutex;

		// an internal class for error
		static CErrorDetail m_pError;

		// for progress
		static float m_prevPer = 0;
		static string m_prevPath = null;
		static string m_prevMsg = null;

		private ErrorDelegate m_pED = null;
		private WarningDelegate m_pWD = null;
		//----------------------------------------------------------------
		// Name of the function: CProcThread
		// Function: Construction
		//----------------------------------------------------------------
		public CProcThread(ErrorDelegate pED, WarningDelegate pWD)
			: base(pED, pWD)
		{
			// Because the fields are static, constructing any instance resets the shared state,
			// including the mutex and event.
			m_pFsDescriptorXml = null;
			m_pUdfXml = null;
			m_driveType = MuxDriveType.DRIVE_TYPE_DVD;
			m_eError = MuxStatusCode.STATUS_OK;
			m_bPause = false;
			m_bExecute = false;
			m_eSequence = CmdSequence.SEQ_SET_FILE_PATH;
			m_pEventCommandRecv = new ManualResetEvent(false);
			m_pEventCommandRecv.Reset();
			m_pMutex = new Mutex();
			m_pError = new CErrorDetail();
			m_prevPer = 0;
			m_prevPath = null;
			m_prevMsg = null;
			m_pED = pED;
			m_pWD = pWD;
		}
		
		/// <summary>
		/// Worker loop: waits for a command, runs it, and then clears m_bExecute. It ends only
		/// through Thread.Abort.
		/// </summary>
		public void ProcThreadMain()
		{
			try
			{
				while (true)
				{
					int eCommandCode = RecvCommand();				// standing by for command
					switch (eCommandCode)
					{
						case (int)CommandID.COMMAND_ID_START_ALLOCATION:
							m_eError = OnAllocation();				// begin allocation
							break;

						case (int)CommandID.COMMAND_ID_CREATE_IMAGE:
							m_eError = OnCreate();					// create image
							break;
						default:
							// Invalid command.
							continue;
					} // End of switch (eCommandCode)
					
					// A specific error already recorded by the handler wins; the status code is
					// used only when nothing was recorded.
					if (m_eError != MuxStatusCode.STATUS_OK
						&& m_pError.GetLastError() == (int)MuxStatusCode.STATUS_OK)
					{
						m_pError.SetError(m_eError);
					}

					// m_bExecute must be cleared under the mutex, because the API methods test it
					// while holding the same mutex before they accept a new command.
					m_pMutex.WaitOne();
					// Processing has ended.
					m_bExecute = false;
					m_pMutex.ReleaseMutex();
					
				} // end of while
			}
			catch (ThreadAbortException execp)
			{
				// Interruption when error occurs	.
				string teststring = string.Format("---Thread ThreadAbortException --- {0}\n", execp.Message);
			}
		}
		
		//----------------------------------------------------------------
		// Name of the function: StartThread
		// Function: Thread Start processing
		// Output: STATUS_OK.......success
		//         above the other
		//----------------------------------------------------------------
		public MuxStatusCode StartThread()
		{
			//===========================================
			// Does Thread not exist?
			//===========================================
			if (m_pProcThread != null)
			{
				// Thread already exists.
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD, this, "Duplicate Thread.");
				// Only one worker thread at a time is allowed, because the thread reference is
				// static.
				return (MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD);
			}

			try
			{
				//===========================================
				// Assign the thread function to the delegate; this instance runs it, as a second
				// one would replace the mutex and event just made.
				//===========================================		
				ThreadStart myThreadDelegate = new ThreadStart(this.ProcThreadMain);

				m_pProcThread = new Thread(myThreadDelegate);
				
				m_pProcThread.Name = "FS Comp Process Thread\n";
				//===========================================
				// Start the thread.
				//===========================================
				m_pProcThread.Start();
			}
			catch (Exception Exc)
			{
				//===========================================
				// In addition to this error.
				//===========================================
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);

				return (MuxStatusCode.FSCOMP_ERROR_EXCEPTION);
			}
	
			return (MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: EndThread
		// Function: End of Thread processing
		// Output: STATUS_OK.......success
		//         above the other
		//----------------------------------------------------------------
		public MuxStatusCode EndThread(int timeOut)
		{
			//===========================================
			// Wait until processing ends.
			//===========================================
			int count = 0;
			//1.return once every 0.5 sec
			//2.Over if count >= 1000 (500sec).
			do
			{
				System.Threading.Thread.Sleep(500);
				m_pMutex.WaitOne();
				bool executing = m_bExecute;
				m_pMutex.ReleaseMutex();
				
				if (executing == false)
				{
					break;
				}
				
				count++;		// 1 count up for 0.5 sec.
			}
			while (count < 1000);

			//===========================================
			// Still executing?
			//===========================================
			m_pMutex.WaitOne();
			// The thread is still busy after the wait, so the thread is left running.
			if (m_bExecute == true)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD, this, "Busy.");
				m_pMutex.ReleaseMutex();
				return (MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD);
			}
			
			m_pMutex.ReleaseMutex();
			
			if (m_pProcThread != null)
			{
				//===========================================
				// When Pause has been called, Pause is released in principle.
				//===========================================
				if (m_bPause == true)
				{
					m_pProcThread.Resume();
					m_bPause = false;
				}

				m_pProcThread.Abort();
				// Wait until the thread has terminated.
				m_pProcThread.Join(timeOut);
				m_pProcThread = null;		// interruption complete.
			}
					
			return (MuxStatusCode.STATUS_OK);
		}

		//----------------------------------------------------------------
		// Name of the function: SetDriveType.
		// Function: Drive specification.
		//----------------------------------------------------------------
		public MuxStatusCode SetDriveType(MuxDriveType type)
		{
			// The drive type may change only while no command is running. Allocation reads it on
			// the worker thread.
			m_pMutex.WaitOne();
			m_pError.ClearError();
		
			//===========================================
			// Still running?
			//===========================================
			if (m_bExecute == true)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD, this, "Busy.");
				m_pMutex.ReleaseMutex();
				return (MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD);
			}

			m_driveType = type;

			m_pMutex.ReleaseMutex();
			
			return (MuxStatusCode.STATUS_OK);
		}

		//----------------------------------------------------------------
		// Name of the function: StartAllocation.
		// Function: Begin allocation.
		//----------------------------------------------------------------
		public MuxStatusCode StartAllocation()
		{
			m_pMutex.WaitOne();
			m_pError.ClearError();
		
			//===========================================
			// Still running?
			//===========================================
			if (m_bExecute == true)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD, this, "Busy");
				m_pMutex.ReleaseMutex();
				return (MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD);
			}

			//===========================================
			// Command proprietary inspections.
			//===========================================
			MuxStatusCode eErrorCode = CheckCommand(CommandID.COMMAND_ID_START_ALLOCATION);
			
			if (eErrorCode == MuxStatusCode.STATUS_OK)
			{
				//===========================================
				// execution flag ON. Command transmission.
				//===========================================
				m_bExecute = true;				// process execution
				// m_eError is set to in-progress until the worker stores the real result.
				m_eError = MuxStatusCode.FSCOMP_ERROR_EXECUTE_PROC;

				//===========================================
				// Data initial processing.
				//===========================================
				if (m_pProgress != null)
				{
					m_pProgress.Init();
				}
				
				//===========================================
				// command transmission
				//===========================================
				SendCommand(CommandID.COMMAND_ID_START_ALLOCATION);
			}
			else
			{
				// CheckCommand has already recorded the detail; this sets the same code again.
				m_pError.SetError(eErrorCode);
			}
			
			m_pMutex.ReleaseMutex();
			
			return (eErrorCode);
		}
		
		//----------------------------------------------------------------
		// Name of the function: CreateImage.
		// Function: Create the image.
		//----------------------------------------------------------------
		public MuxStatusCode CreateImage()
		{
			m_pMutex.WaitOne();
			m_pError.ClearError();
		
			//===========================================
			// Still running?
			//===========================================
			if (m_bExecute == true)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD, this, "Busy.");
				m_pMutex.ReleaseMutex();
				return (MuxStatusCode.FSCOMP_ERROR_DUPLICATE_THREAD);
			}
			
			//===========================================
			// Command proprietary inspections.
			//===========================================
			MuxStatusCode eErrorCode = CheckCommand(CommandID.COMMAND_ID_CREATE_IMAGE);
			
			if (eErrorCode == MuxStatusCode.STATUS_OK)
			{
				//===========================================
				// execution flag ON. Command transmission.
				//===========================================
				m_bExecute = true;				// process execution
				m_eError = MuxStatusCode.FSCOMP_ERROR_EXECUTE_PROC;

				//===========================================
				// Data initial processing.
				//===========================================
				if (m_pProgress != null)
				{
					m_pProgress.Init();
				}
				
				//===========================================
				// command transmission
				//===========================================
				SendCommand(CommandID.COMMAND_ID_CREATE_IMAGE);
			}
			else
			{
				m_pError.SetError(eErrorCode);
			}
			
			m_pMutex.ReleaseMutex();
			
			return (eErrorCode);
		}
		
		//----------------------------------------------------------------
		// Name of the function: Cancel
		// Function: Discontinue the operation while data processing.
		//----------------------------------------------------------------
		public MuxStatusCode Cancel()
		{
			MuxStatusCode eErrorCode = MuxStatusCode.STATUS_OK;
			m_pMutex.WaitOne();
			
			try
			{
				//===========================================
				// When Thread has been created.
				//===========================================
				if (m_pProcThread != null)
				{
					//===========================================
					// When Pause has been called, Pause is released in principle.
					//===========================================
					if (m_bPause == true)
					{
						// A suspended worker would never see the abort flag, so it is resumed
						// first.
						m_pProcThread.Resume();
						m_bPause = false;
					}

					//===========================================
					// Abort processing.
					//===========================================
					if (m_pProgress != null)
					{
						// Cancel only sets a flag that the allocator or builder has to poll; it
						// does not stop the thread.
						m_pProgress.Abort();
					}
				}
			}
			catch (Exception Exc)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);

				eErrorCode = MuxStatusCode.FSCOMP_ERROR_EXCEPTION;
			}
			
			m_pMutex.ReleaseMutex();
			
			return (eErrorCode);
		}

		
		//----------------------------------------------------------------
		// Name of the function: Pause
		// Function: Suspend the operation while data processing.
		//----------------------------------------------------------------
		public MuxStatusCode Pause()
		{
			MuxStatusCode eErrorCode = MuxStatusCode.STATUS_OK;
			m_pMutex.WaitOne();
			
			try
			{
				//===========================================
				// When Thread has been created.
				//===========================================
				if ((m_pProcThread != null) && (m_bPause == false))
				{
					// Thread.Suspend can stop the worker while it holds a lock, including the
					// progress mutex.
					m_pProcThread.Suspend();				// Pause.

					// in case of Pause
					m_bPause = true;
				}
			}
			catch (Exception Exc)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);

				eErrorCode = MuxStatusCode.FSCOMP_ERROR_EXCEPTION;
			}

			m_pMutex.ReleaseMutex();
			
			return (eErrorCode);
		}
		
		//----------------------------------------------------------------
		// Name of the function: Resume
		// Function: Resume the suspended processing.
		// Output: STATUS_OK.......success.
		//         above the other
		//----------------------------------------------------------------
		public MuxStatusCode Resume()
		{
			MuxStatusCode eErrorCode = MuxStatusCode.STATUS_OK;
			m_pMutex.WaitOne();
			
			try
			{
				//===========================================
				// When Thread has been created.
				//===========================================
				if ((m_pProcThread != null) && (m_bPause == true))
				{
						m_pProcThread.Resume();
						
					// Pause release
					m_bPause = false;
				}

			}
			catch (Exception Exc)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);
				
				eErrorCode = MuxStatusCode.FSCOMP_ERROR_EXCEPTION;
			}
	
			m_pMutex.ReleaseMutex();
			
			return (eErrorCode);
		}

		//----------------------------------------------------------------
		// Name of the function: GetLastError
		// Function: Acquire a last error sentence.
		//----------------------------------------------------------------
		public string GetLastError()
		{
			if (m_pError != null)
			{
				return (m_pError.GetLastErrorDescription());
			}
			else
			{
				return (null);
			}
		}

		//////////////////////////////////////////////////////////
		// Internal processing function.			
		//----------------------------------------------------------------
		// Name of the function: RecvCommand()
		// Function: Standby to command from outside.
		// Output: command number execution.
		//----------------------------------------------------------------
		private int RecvCommand()
		{
			// Wait until the event is signaled.
			if (m_pEventCommandRecv.WaitOne())
			{
				// This is a manual-reset event, so it has to be reset by hand, or the next WaitOne
				// returns at once and runs the same command again.
				m_pEventCommandRecv.Reset();
				return ((int)m_eCommandId);
			}
			else
			{
				// WaitOne with no timeout returns true, so this branch is not reached in practice.
				return ((int)CommandID.COMMAND_ID_UNKNOWN);
			}
		}
		
		//----------------------------------------------------------------
		// Name of the function: SendCommand
		// Function: Send the command to the process thread.
		// Entrance: Command ID.
		// Output: True.................success.
		//         False................fail.
		//----------------------------------------------------------------
		private bool SendCommand(CommandID eCmmandId)
		{
			m_eCommandId = eCmmandId;
			
			//===========================================
			// Event signal generation.
			//===========================================
			m_pEventCommandRecv.Set();
			
			return(true);
		}
		
		//----------------------------------------------------------------
		// Name of the function: CheckCommand
		// Function: Command proprietary inspections.
		//----------------------------------------------------------------
		private MuxStatusCode CheckCommand(CommandID eCmmandId)
		{
			//===========================================
			// Thread has not been created.
			//===========================================
			if (m_pProcThread == null)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_CREATE_THREAD, this, "No Crete Thread.");
				return (MuxStatusCode.FSCOMP_ERROR_NO_CREATE_THREAD);
			}

			switch (eCmmandId)
			{
				//===========================================
				// SetFilePath.
				//===========================================
				case CommandID.COMMAND_ID_SET_FILE_PATH:
					//===========================================
					// Processing order.
					//===========================================
					if (m_eSequence != CmdSequence.SEQ_SET_FILE_PATH)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_ALREADY_SET_FILE_PATH, this, "Already SetFilePath Done.");
						return (MuxStatusCode.FSCOMP_ERROR_ALREADY_SET_FILE_PATH);
					}
					break;
				
				//===========================================
				// StartAllocation.
				//===========================================
				case CommandID.COMMAND_ID_START_ALLOCATION:

					//===========================================
					// Processing order.
					//===========================================
					if (m_eSequence == CmdSequence.SEQ_SET_FILE_PATH)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH, this, "No Call SetFilePath.");
						return (MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH);
					}
					else if (m_eSequence != CmdSequence.SEQ_START_ALLOCATION)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_ALREADY_START_ALLOCATION, this, "Already StartAllocation Done.");
						return (MuxStatusCode.FSCOMP_ERROR_ALREADY_START_ALLOCATION);
					}
					break;
					
				//===========================================
				// CreateImage.
				//===========================================
				case CommandID.COMMAND_ID_CREATE_IMAGE:

					//===========================================
					// Processing order.
					//===========================================
					if (m_eSequence == CmdSequence.SEQ_SET_FILE_PATH)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH, this, "No Call SetFilePath.");
						return (MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH);
					}
					if (m_eSequence == CmdSequence.SEQ_START_ALLOCATION)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_NO_CALL_START_ALLOCATION, this, "No Call StartAllocation.");
						return (MuxStatusCode.FSCOMP_ERROR_NO_CALL_START_ALLOCATION);
					}
					else if (m_eSequence != CmdSequence.SEQ_CREATE_IMAGE)
					{
						m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_ALREADY_CREATE_IMAGE, this, "Already CreateImage Done");
						return (MuxStatusCode.FSCOMP_ERROR_ALREADY_CREATE_IMAGE);
					}
					break;
			}

			return (MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: OnAllocation
		// Function: Order for allocation
		// Output: STATUS_OK.......success.
		//         above the other.
		//----------------------------------------------------------------
		private MuxStatusCode OnAllocation()
		{
			//===========================================
			//Initialize progress
			//===========================================
			if (m_pProgress == null)
			{
				// A failed new throws rather than returning null, so the null check below never
				// fires.
				m_pProgress = new CProgress();
				
				if (m_pProgress == null)
				{
					m_pError.SetErrorList(MuxStatusCode.NOT_ENOUGH_MEMORY, this, "New failure of CProgress object");
					return (MuxStatusCode.NOT_ENOUGH_MEMORY);
				}
				
				m_pProgress.Init();
			}

			//===========================================
			// Allocation object generation.
			//===========================================
			CFileAllocator instanceCFileAllocator = new CFileAllocator(m_pED, m_pWD);

			if (instanceCFileAllocator == null)
			{
				m_pError.SetErrorList(MuxStatusCode.NOT_ENOUGH_MEMORY, this, "New failure of CProgress object");
				return (MuxStatusCode.NOT_ENOUGH_MEMORY);

			}

			//===========================================
			//Initialization processing that is internally held inside.
			//===========================================
			if (instanceCFileAllocator.Init(m_pFsDescriptorXml, m_pUdfXml) == false)
			{
				return (MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE);
			}
			
			instanceCFileAllocator.SetDriveType(m_driveType);
			//===========================================
			// allocation process.
			//===========================================
			if (instanceCFileAllocator.Allocate(m_pProgress, false) == false)
			{
				// processing ERROR; the allocator's text is kept for GetLastError.
				m_pError.SetError(MuxStatusCode.STS_FAIL_ALLOCATE_XML, instanceCFileAllocator.GetLastError());
				return (MuxStatusCode.STS_FAIL_ALLOCATE_XML);
			}
			
			// Did processing fail by chance though the return value is OK?.
			if (m_pProgress.IsError())
			{
				m_pError.SetError(MuxStatusCode.STS_FAIL_ALLOCATE_XML, instanceCFileAllocator.GetLastError());
				return (MuxStatusCode.STS_FAIL_ALLOCATE_XML);
			}
			
			// Abort? or not.
			if (m_pProgress.IsAborted())
			{
				// It was interrupted.
				return (MuxStatusCode.FSCOMP_ABORT);
			}

			//===========================================
			// Allocation is done; image creation comes next.
			//===========================================
			m_eSequence = CmdSequence.SEQ_CREATE_IMAGE;
			
			return (MuxStatusCode.STATUS_OK);
		}
		
		//----------------------------------------------------------------
		// Name of the function: GetMyPath
		// Function: Get full path of this program
		//----------------------------------------------------------------
		private string GetMyPath()
		{
			return Assembly.GetExecutingAssembly().Location;
		}
		//----------------------------------------------------------------
		// Name of the function: GetMyFolder
		// Function: Get full folder path of this program
		//----------------------------------------------------------------
		private string GetMyFolder()
		{
			return Path.GetDirectoryName(GetMyPath());
		}

		// Serealize messages
		private static void _DbgTrace(string pStr)
		{
		}
	}
}
