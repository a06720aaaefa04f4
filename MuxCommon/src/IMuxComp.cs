/*
 * Declares the calls a host uses to drive a component's run: start-up, pause, resume, cancel,
 * timed shutdown and progress polling.
 */
using System;

namespace MuxCommon
{
    /// <summary>
    /// ホストが操作するコンポーネントの共通インターフェース (CFSComp, CDBComp)
    /// </summary>
    public interface IMuxComp
    {
        bool Initialize();
        bool Termination(int millisecondsTimeout);
        bool Cancel();
        bool Pause();
        bool Resume();
        ProgressRetCode GetProgress(ref StatusInfo ExecuteStatusInfo);
    }
}
