using System;

namespace MuxCommon
{
    /// <summary>
    /// MPLSヘッダ情報
    /// </summary>
    public class MPLSInfo
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName;

        /// <summary>
        /// プレイリスト情報
        /// </summary>
        public PlayListInfo PlayList;

        /// <summary>
        /// プレイリストのマーク情報
        /// </summary>
        public PL_MarkInfo[] PlayListMark;
    }

    /// <summary>
    /// PlayList情報
    /// </summary>
    public class PlayListInfo
    {
        /// <summary>
        /// プレイリスト名
        /// </summary>
        public string PlayListName;

        /// <summary>
        /// プレイアイテム情報
        /// </summary>
        public PlayItemInfo[] PlayItems;

        /// <summary>
        /// サブパス情報
        /// </summary>
        public SubPathInfo[] SubPaths;
    }

    /// <summary>
    /// プレイリストのMark情報
    /// </summary>
    public class PL_MarkInfo
    {
        /// <summary>
        /// Raw playlist-mark fields keep the names and unsigned widths of the fields they were read
        /// from.
        /// </summary>
        public byte mark_type;
        public UInt16 ref_to_PlayItem_id;
        public UInt32 mark_time_stamp;
        public UInt16 entry_ES_PID;
    }

    /// <summary>
    /// PlayItem情報
    /// </summary>
    public class PlayItemInfo
    {
        #region common

        /// <summary>
        /// ClipInformation File Name
        /// </summary>
        public string ClipInfoFileName;

        /// <summary>
        /// マルチアングル区間かどうか
        /// </summary>
        public bool bIsMultiAngle;

        /// <summary>
        /// シームレス接続ではないかどうか
        /// </summary>
        public MuxConnectionMode SeamlessConnection;

        #endregion

        #region マルチアングル用

        /// <summary>
        /// マルチアングル用のアングル数分のファイル名
        /// </summary>
        public string[] AngleClipInfoFileNames;

        /// <summary>
        /// シームレスマルチアングル区間かどうか
        /// </summary>
        public bool bIsSeamlessMultiAngle;

        /// <summary>
        /// 音声が切り替わっているかどうか
        /// </summary>
        public bool bIsDifferentAudio;

        /// <summary>
        /// 副画像が切り替わっているかどうか
        /// </summary>
        public bool bIsDifferentSecondaryVideo;

        #endregion
    }

    /// <summary>
    /// SubPath情報
    /// </summary>
    public class SubPathInfo
    {
        /// <summary>
        /// サブパスタイプ
        /// </summary>
        public byte SubPathType;

        /// <summary>
        /// サブプレイアイテム情報
        /// </summary>
        public SubPlayItemInfo[] SubPlayItems;
    }

    /// <summary>
    /// SubPlayItem情報
    /// </summary>
    public class SubPlayItemInfo
    {
        #region common

        /// <summary>
        /// ClipInformation File Name
        /// </summary>
        public string ClipInfoFileName;

        /// <summary>
        /// シームレス接続かどうか
        /// </summary>
        public MuxConnectionMode SpConnectionCondition;

        #endregion

        #region マルチクリップ用

        /// <summary>
        /// マルチクリップ区間かどうか
        /// </summary>
        public bool bIsMultiClipEntries;

        /// <summary>
        /// マルチクリップ用のクリップ数分のファイル名
        /// </summary>
        public string[] MultiClipInfoFileNames;

        #endregion
    }
}
