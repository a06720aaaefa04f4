/*
 * Holds the two XML paths, the drive type and the clip list, and starts an allocation job with
 * them. Init must succeed before Allocate, and a second successful Init is rejected. Allocate
 * passes the stored settings and the one shared CErrorDetail to a new CAllocateThread. It then
 * runs ThreadProc either on a new thread or synchronously on the caller's thread. Only the
 * threaded run keeps a Thread reference, which Pause needs to suspend or resume the job.
 */
using System;
using System.Threading;
using MuxCommon;
using FSComp;

namespace FileAllocator
{
    public class CFileAllocator : CMuxBase
    {
        private string m_pFSDescriptorXml;
        private string m_pUdfXml;
        private MuxDriveType m_driveType;
        private CErrorDetail m_pError;
        private Thread m_pThread;
        private bool m_bInitDone;
        private ErrorDelegate m_pED;
        private WarningDelegate m_pWD;
        private CLPI[] m_clips;

        public CFileAllocator(
            ErrorDelegate pED,
            WarningDelegate pWD
        ) : base(pED, pWD)
        {
            m_pFSDescriptorXml = null;
            m_pUdfXml = null;
            m_pThread = null;
            m_clips = null;
            m_pError = new CErrorDetail();
            m_bInitDone = false;
            m_pED = pED;
            m_pWD = pWD;
            // The drive type stays MUX_FIXDEV unless SetDriveType is called before Allocate.
            m_driveType = MuxDriveType.MUX_FIXDEV;
        }
        public bool Init(
            string pFSDescriptorXml,
            string pUdfXml
        )
        {
            if(m_bInitDone)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_INIT_DONE, this);
                base.SetErrorInfo(MuxStatusCode.STS_INVALID_OBJECT, m_pError.GetErrorList());
                return false;
            }

            // Both paths must be non-null. On failure m_bInitDone stays false, so Init can be
            // called again.
            if (pFSDescriptorXml != null && pUdfXml != null)
            {
                m_pFSDescriptorXml = pFSDescriptorXml;
                m_pUdfXml = pUdfXml;
                m_bInitDone = true;
                return true;
            }
            else
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_INVALID_POINTER, this);
                m_pError.SetError(CErrorDetail.FileAllocatorErrorCode.STS_INVALID_POINTER);
                return false;
            }

        }

        public void SetDriveType(MuxDriveType type)
        {
            m_driveType = type;
        }

        public void SetClips(CLPI[] clips)
        {
            m_clips = clips;
        }

        public bool Allocate(CNotice pNotice, bool bThread)
        {
            if (!m_bInitDone)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_UN_INIT, this);
                base.SetErrorInfo(MuxStatusCode.STS_INVALID_OBJECT, m_pError.GetErrorList());
                return false;
            }

            if (pNotice == null)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_INVALID_POINTER, this);
                base.SetErrorInfo(MuxStatusCode.STS_INVALID_PARAM, m_pError.GetErrorList());
                return false;
            }

            CAllocateThread pART = new CAllocateThread(
                m_pED,
                m_pWD
            );
            // The worker shares this CErrorDetail, so GetLastError and GetLastErrorCode also
            // report errors it records.
            pART.SetError(m_pError);
            pART.SetNotice(pNotice);
            pART.SetFilePath(
                m_pFSDescriptorXml,
                m_pUdfXml
            );
            pART.SetDriveType(m_driveType);
            // m_clips is passed on as is, including null when SetClips was never called.
            pART.SetClips(m_clips);

            // When bThread is false, Allocate returns only after ThreadProc finishes. m_pThread is
            // set to null, so a later Pause fails.
            if (bThread)
            {
                m_pThread = new Thread(new ThreadStart(pART.ThreadProc));
                m_pThread.Start();
            }
            else
            {
                m_pThread = null;
                pART.ThreadProc();
            }

            // True only means the job was started or run. It does not report the job's outcome,
            // which has to be read from the error state.
            return true;
        }

        public string GetLastError()
        {
            return m_pError.GetLastErrorDescription();
        }

        public int GetLastErrorCode()
        {
            return m_pError.GetLastError();
        }

        public bool Pause(bool bPause)
        {
            // This check fails both before any Allocate call and after a synchronous one.
            if (m_pThread == null)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_NOT_ALLOCATE_START, this);
                base.SetErrorInfo(MuxStatusCode.STS_INVALID_PARAM, m_pError.GetErrorList());
                return false;
            }

            if (bPause)
                m_pThread.Suspend();
            else
                m_pThread.Resume();

            return true;
        }
        public void __dtor()
        {
            // This only suppresses finalization and releases nothing else.
            GC.SuppressFinalize(this);
        }

    }

}
