/*
 * Carries a formatted StatusInfo inside an exception so the catcher can forward it, for example
 * through CMuxBase.SetErrorInfo(ex). The StatusInfo is either built from a code and strings by
 * MuxNotice.ConvertString or taken ready-made. It survives serialization under the key
 * muxErrorInfo.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace MuxCommon
{
    #region "MuxApplicationException クラス"

    /// <summary>
    /// MuxApplicationException クラス
    /// </summary>
    [Serializable()]
    public class MuxApplicationException : ApplicationException, ISerializable {
        // 例外に渡すすべての引数から作成された構造
        public StatusInfo MuxErrorInfo;

        // シリアル化用のコンストラクタ
        public MuxApplicationException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            // カスタム プロパティを復元します
            MuxErrorInfo = (StatusInfo)info.GetValue("muxErrorInfo", typeof(StatusInfo));
        }

        /// <summary>
        /// The key written here must match the one the serialization constructor reads.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // ベース クラスのデータを格納します
            base.GetObjectData(info, context);

            // カスタム プロパティを格納します
            info.AddValue("muxErrorInfo", MuxErrorInfo);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="MSCode">状態コード</param>
        /// <param name="InfoString">置き換え文字列</param>
        /// <param name="fileName">ファイル名</param>
        public MuxApplicationException(MuxStatusCode MSCode, string[] InfoString, float per, string fileName)
        {
            // ConvertString handles its own failures, so a missing or bad template gives a
            // fallback message rather than an exception from this constructor.
            MuxErrorInfo = MuxNotice.ConvertString(MSCode, InfoString, per, fileName);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="errorStatus">状態情報構造体</param>
        public MuxApplicationException(StatusInfo errorStatus)
        {
            MuxErrorInfo = errorStatus;
        }
    }
    #endregion
}
