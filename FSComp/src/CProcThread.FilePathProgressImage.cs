using System;

using FSBuilder;
using MuxCommon;

namespace FSComp
{
	public partial class CProcThread
	{
		// Progress of the running command. Static like the rest of the state, so that Cancel on the
		// API instance reaches the worker; made at once, so that a Cancel before the first command
		// is not lost.
		static CProgress m_pProgress = new CProgress();

		//----------------------------------------------------------------
		// Name of the function: SetFilePath.
		// Function: Set the paths of FSDescriptor.xml and udf.xml.
		// It runs on the caller's thread: the worker has no command for it.
		//----------------------------------------------------------------
		public MuxStatusCode SetFilePath(string pFsDescriptorXml, string pUdfXml)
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
			MuxStatusCode eErrorCode = CheckCommand(CommandID.COMMAND_ID_SET_FILE_PATH);

			if (eErrorCode == MuxStatusCode.STATUS_OK)
			{
				m_pFsDescriptorXml = pFsDescriptorXml;
				m_pUdfXml = pUdfXml;
				m_eSequence = CmdSequence.SEQ_START_ALLOCATION;
			}
			else
			{
				m_pError.SetError(eErrorCode);
			}

			m_pMutex.ReleaseMutex();

			return (eErrorCode);
		}

		//----------------------------------------------------------------
		// Name of the function: GetProgress
		// Function: The status of the running or last command.
		// Output: PROGRESS_RUNNING, PROGRESS_COMPLETE, PROGRESS_ABORTED or PROGRESS_ERROR.
		//----------------------------------------------------------------
		public new ProgressRetCode GetProgress(ref StatusInfo ExecuteStatusInfo)
		{
			m_pMutex.WaitOne();
			bool bExecute = m_bExecute;
			MuxStatusCode eError = m_eError;
			m_pMutex.ReleaseMutex();

			// Slot 0 holds all progress; a notice without a file name keeps the last one.
			float per = 0;
			string path = null;
			m_pProgress.GetProgress(0, ref per, ref path);
			m_prevPer = per;
			if (path != null)
			{
				m_prevPath = path;
			}

			// The progress is stored as a fraction; the status carries a percentage.
			ExecuteStatusInfo.StatusNum = bExecute ? MuxStatusCode.STATUS_OK : eError;
			ExecuteStatusInfo.Percentage = (float)Math.Round(m_prevPer * 100, 1);
			ExecuteStatusInfo.FileName = m_prevPath;
			ExecuteStatusInfo.ResultTemplate1 = bExecute ? null : m_pError.GetLastErrorDescription();
			ExecuteStatusInfo.ResultTemplate2 = null;

			if (bExecute)
			{
				return (ProgressRetCode.PROGRESS_RUNNING);
			}
			if (eError == MuxStatusCode.STATUS_OK)
			{
				return (ProgressRetCode.PROGRESS_COMPLETE);
			}
			return (eError == MuxStatusCode.FSCOMP_ABORT ? ProgressRetCode.PROGRESS_ABORTED : ProgressRetCode.PROGRESS_ERROR);
		}

		//----------------------------------------------------------------
		// Name of the function: OnCreate
		// Function: Order for image creation
		// Output: STATUS_OK.......success.
		//         above the other.
		//----------------------------------------------------------------
		private MuxStatusCode OnCreate()
		{
			CFSBuilder instanceCFSBuilder = new CFSBuilder(m_pED, m_pWD);

			try
			{
				//===========================================
				// Initialization processing that is internally held inside.
				//===========================================
				if (instanceCFSBuilder.Init(m_pUdfXml, m_pUdfSchema) == false)
				{
					m_pError.SetError(MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, instanceCFSBuilder.GetLastError());
					return (MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE);
				}

				instanceCFSBuilder.SetDriveType(m_driveType);
				//===========================================
				// image creation. The builder has told the host why it failed; its code and text
				// are kept for GetProgress and GetLastError.
				//===========================================
				if (instanceCFSBuilder.CreateImage(m_pProgress, false) == false || m_pProgress.IsError())
				{
					MuxStatusCode eCode = (MuxStatusCode)instanceCFSBuilder.GetLastErrorCode();
					m_pError.SetError(eCode, instanceCFSBuilder.GetLastError());
					return (eCode);
				}
			}
			catch (Exception Exc)
			{
				m_pError.SetErrorList(MuxStatusCode.FSCOMP_ERROR_EXCEPTION, this, Exc.Message);
				return (MuxStatusCode.FSCOMP_ERROR_EXCEPTION);
			}

			// Abort? or not.
			if (m_pProgress.IsAborted())
			{
				m_pError.SetError(MuxStatusCode.FSCOMP_ABORT, instanceCFSBuilder.GetLastError());
				return (MuxStatusCode.FSCOMP_ABORT);
			}

			//===========================================
			// The image is written; every command is done.
			//===========================================
			m_eSequence = CmdSequence.SEQ_COMPLETE;

			return (MuxStatusCode.STATUS_OK);
		}
	}
}
