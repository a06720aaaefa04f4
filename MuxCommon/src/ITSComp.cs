/*
 * Declares the contract of the TS multiplexing component and the parameter types its calls take.
 * Callers configure it, add elementary streams and STC sequences, build or connect the M2TS
 * output, then steer and poll the run.
 */
using System;

namespace MuxCommon
{
    /// <summary>
    /// TS 多重化コンポーネントのインターフェース (RemoteTSWapper と TS コア)
    /// </summary>
    public interface ITSComp
    {
        bool Initialize();
        bool SetCopyPermissionIndicator(byte uiPermission);
        bool SetConnectionMode(MuxConnectionMode connectionMode);
        bool AddStcSequence();
        bool AttachM2ts(ref AttachM2TSParam pAttachM2TSParam);
        bool Create();
        bool Clean();
        bool SetApplicationType(MuxAppType applicationType);
        bool SetCaptionServiceDescriptor(ref SetCaptionParam pSetCaptionParam);
        bool SetAngleMode(TSWRAP_AngleMode angleMode);
        bool M2TS(ref M2TSPram pM2TSPram);
        bool SetBufferSize(uint OutPutRwBufferSize, uint IntermediatefileRwBufferSize);
        bool ConnectM2ts(string TSFileName);
        bool AddEs(AddEsPram pADDES_STRUCT);
        string GetTSCoreVersionNumber();
        string GetMinorVersion();
        bool SetDriveType(MuxDriveType DriveType);
        void SetBDSystemUseDescriptor(BDSystemUseDescriptor SystemUseDescriptor);
        void SetHdmvCopyControlDescriptor(HdmvCopyControlDescriptor tsDescriptor);
        void SetMuxOption(MuxOptionFlags optionFlags);
        bool Cancel();
        bool Resume();
        bool Pause();
        bool Termination(int millisecondsTimeout);
        /// <summary>
        /// Unlike IMuxComp.GetProgress, the status comes back through out, so the callee must
        /// assign it and the caller need not create a StatusInfo first.
        /// </summary>
        ProgressRetCode GetProgress(out StatusInfo ExecuteStatusInfo);
    }

    // TS コアのパラメータ。The core's fields are not used by any caller in this tree.
    [Serializable]
    public struct AttachM2TSParam { }

    [Serializable]
    public struct SetCaptionParam { }

    [Serializable]
    public struct M2TSPram { }

    [Serializable]
    public struct AddEsPram { }

    [Serializable]
    public struct BDSystemUseDescriptor { }

    [Serializable]
    public struct HdmvCopyControlDescriptor { }

    /// <summary>
    /// Only NONE is defined, with value 0, which is also the value of a TSWRAP_AngleMode field that
    /// was never set.
    /// </summary>
    public enum TSWRAP_AngleMode
    {
        NONE = 0,
    }
}
