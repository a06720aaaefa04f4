using System;

namespace MuxCommon
{
    /// <summary>
    /// クリップ情報 (CLPI)。STC シーケンスごとの表示開始/終了時刻 (90kHz PTS)
    /// </summary>
    [Serializable]
    public class CLPI
    {
        // クリップ名（5桁、00001.m2ts なら "00001"）。ファイル割り当てがクリップとの対応付けに使う
        public string clipName;
        public StcSequenceInfo[] stcSequenceInfo;
    }

    [Serializable]
    public struct StcSequenceInfo
    {
        public ulong PresentationStartTime;
        public ulong PresentationEndTime;
    }
}
