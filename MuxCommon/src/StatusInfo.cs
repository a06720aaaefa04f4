using System;

namespace MuxCommon
{
    /// <summary>
    /// 状態情報。エラー,警告,進捗の通知に使われる。
    /// Exactly these five fields: callers fill each one before passing an unassigned local on.
    /// </summary>
    [Serializable]
    public struct StatusInfo
    {
        public MuxStatusCode StatusNum;
        public string ResultTemplate1;
        public string ResultTemplate2;
        public float Percentage;
        public string FileName;
    }

    /// <summary>エラー通知のデリゲート</summary>
    public delegate void ErrorDelegate(StatusInfo errorInfo);

    /// <summary>警告通知のデリゲート。0 で処理を続ける</summary>
    public delegate int WarningDelegate(StatusInfo warningInfo);

    /// <summary>
    /// ドライブ種別。Each name has its own value.
    /// </summary>
    public enum MuxDriveType
    {
        UNKNOWN = 0,
        DRIVE_TYPE_DVD,
        DRIVE_TYPE_CDROM,
        DRIVE_DLBD,
        MUX_FIXDEV,
        SonyBD,
        Format,
        MUX_DRIVE_BD25_50,
        MUX_DRIVE_BD9,
        BD_RE_RECORDER_PC,
        DRIVE_TYPE_BDR,
        EFM,
        FS,
        BD_RE,
        BLU_RAY,
    }

    /// <summary>接続条件 (connection_condition)</summary>
    public enum MuxConnectionMode
    {
        NON_SEAMLESS = 1,
        SEAMLESS_CLEAN_BREAK = 5,
        SEAMLESS = 6,
    }

    /// <summary>アプリケーション種別 (application_type)</summary>
    public enum MuxAppType
    {
        MAIN_MOVIE = 1,
        TIME_BASED_SLIDESHOW = 2,
        BROWSABLE_SLIDESHOW = 3,
        BROWSABLE_SUB_AUDIO = 4,
        IG_MENU = 5,
        TEXT_SUBTITLE = 6,
        SUB_ES = 7,
    }

    /// <summary>多重化オプション</summary>
    [Flags]
    public enum MuxOptionFlags
    {
        None = 0,
    }

    /// <summary>GetProgress の戻り値</summary>
    public enum ProgressRetCode
    {
        PROGRESS_RUNNING = 0,
        PROGRESS_COMPLETE,
        PROGRESS_ABORTED,
        PROGRESS_ERROR,
    }
}
