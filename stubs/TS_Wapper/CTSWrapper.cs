// STAND-IN: the transport-stream multiplexer core that RemoteTSWapper forwards to. The real engine
// multiplexes elementary streams into BD transport streams; this stand-in multiplexes nothing and
// writes no stream. It keeps the settings it is given and answers each call; GetProgress reports
// the job as running until M2TS or Create has been called and as complete after.
using System;
using System.Collections;
using MuxCommon;

namespace TS_Wapper
{
    public class CTSWrapper : CMuxBase, ITSComp
    {
        private ArrayList m_settings = new ArrayList();
        private string m_tsFileName = "";
        private bool m_bDone;

        public CTSWrapper(ErrorDelegate EDelegate, WarningDelegate WDelegate)
            : base(EDelegate, WDelegate)
        {
        }

        /// <summary>The calls received, in order, with their arguments.</summary>
        public ArrayList Settings
        {
            get { return m_settings; }
        }

        private bool Keep(string call, object value)
        {
            m_settings.Add(call + "=" + value);
            return true;
        }

        public override bool Initialize() { return Keep("Initialize", ""); }
        public bool SetCopyPermissionIndicator(byte uiPermission) { return Keep("SetCopyPermissionIndicator", uiPermission); }
        public bool SetConnectionMode(MuxConnectionMode connectionMode) { return Keep("SetConnectionMode", connectionMode); }
        public bool AddStcSequence() { return Keep("AddStcSequence", ""); }
        public bool AttachM2ts(ref AttachM2TSParam pAttachM2TSParam) { return Keep("AttachM2ts", ""); }
        public bool SetApplicationType(MuxAppType applicationType) { return Keep("SetApplicationType", applicationType); }
        public bool SetCaptionServiceDescriptor(ref SetCaptionParam pSetCaptionParam) { return Keep("SetCaptionServiceDescriptor", ""); }
        public bool SetAngleMode(TSWRAP_AngleMode angleMode) { return Keep("SetAngleMode", angleMode); }
        public bool SetBufferSize(uint OutPutRwBufferSize, uint IntermediatefileRwBufferSize) { return Keep("SetBufferSize", OutPutRwBufferSize + "," + IntermediatefileRwBufferSize); }
        public bool AddEs(AddEsPram pADDES_STRUCT) { return Keep("AddEs", ""); }
        public bool SetDriveType(MuxDriveType DriveType) { return Keep("SetDriveType", DriveType); }
        public void SetBDSystemUseDescriptor(BDSystemUseDescriptor SystemUseDescriptor) { Keep("SetBDSystemUseDescriptor", ""); }
        public void SetHdmvCopyControlDescriptor(HdmvCopyControlDescriptor tsDescriptor) { Keep("SetHdmvCopyControlDescriptor", ""); }
        public void SetMuxOption(MuxOptionFlags optionFlags) { Keep("SetMuxOption", optionFlags); }
        public bool Clean() { return Keep("Clean", ""); }
        public string GetTSCoreVersionNumber() { return "0.0 (stand-in)"; }
        public string GetMinorVersion() { return "0"; }

        public bool ConnectM2ts(string TSFileName)
        {
            m_tsFileName = TSFileName;
            return Keep("ConnectM2ts", TSFileName);
        }

        public bool M2TS(ref M2TSPram pM2TSPram)
        {
            m_bDone = true;
            return Keep("M2TS", "");
        }

        public bool Create()
        {
            m_bDone = true;
            return Keep("Create", "");
        }

        public override bool Cancel() { return Keep("Cancel", ""); }
        public override bool Pause() { return Keep("Pause", ""); }
        public override bool Resume() { return Keep("Resume", ""); }

        public override bool Termination(int millisecondsTimeout)
        {
            return Keep("Termination", millisecondsTimeout);
        }

        public ProgressRetCode GetProgress(out StatusInfo ExecuteStatusInfo)
        {
            ExecuteStatusInfo = new StatusInfo();
            ExecuteStatusInfo.FileName = m_tsFileName;
            if (m_bDone)
            {
                ExecuteStatusInfo.Percentage = 100;
                return ProgressRetCode.PROGRESS_COMPLETE;
            }
            return ProgressRetCode.PROGRESS_RUNNING;
        }
    }
}
