using System;

namespace MuxCommon
{
    /// <summary>
    /// クリップ情報 (CLPI)。STC シーケンスごとの表示開始/終了時刻 (90kHz PTS)
    /// </summary>
    [Serializable]
    public class CLPI
    {
        public StcSequenceInfo[] stcSequenceInfo;
    }

    [Serializable]
    public struct StcSequenceInfo
    {
        public ulong PresentationStartTime;
        public ulong PresentationEndTime;
    }
}
