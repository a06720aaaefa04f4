/*
 * Adds warning delivery on top of MuxNotice. InternalWarning formats a code and string array with
 * the shared template table and passes the StatusInfo to the warning delegate. It returns the
 * delegate's integer answer to its caller. The string-argument overloads first build the ten-slot
 * array through CreateBasePram, so templates see the calling method's module, class and name.
 * Unlike the error path in CMuxBase, formatting failures here are not caught and reach the caller.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace MuxCommon
{
    /// <summary>
    /// 警告メッセージを管理する
    /// </summary>
    /// <remarks>ClassComment</remarks>
    public class MuxWNotice : MuxNotice
    {
        #region "Variable"

        /// <summary>
        /// The public field and the read-only property expose the same delegate. The constructor
        /// sets it, and InternalWarning invokes it with no null check.
        /// </summary>
        public WarningDelegate wngDelegate;

        #endregion

        #region "Property"
        public WarningDelegate WngDelegate
        {
            get { return wngDelegate; }
        }
        #endregion

        /// <summary>
        /// MuxWNoticeのコンストラクタです。
        /// 警告メッセージを管理する
        /// </summary>
        /// <param name="WDelegate">警告の為のデリゲート</param>
        public MuxWNotice(WarningDelegate WDelegate)
        {
            wngDelegate = WDelegate;
        }

        #region "Private Method"
        /// <summary>
        /// Messages start at slot 5, after the caller fields. This helper must sit exactly one call
        /// below a public overload so that CreateBasePram's frame 3 is the outside caller.
        /// </summary>
        private int internalWarning(MuxStatusCode MSCode, float per, string fileName, params string[] message)
        {
            string[] InfoString = CreateBasePram();
            for (int i = 0; i < message.Length; i++)
            {
                InfoString[5 + i] = message[i];
            }
            return InternalWarning(MSCode, InfoString, per, fileName);
        }
        #endregion

        #region "Public Method"
        /// <summary>
        /// 警告を行う
        /// </summary>
        /// <param name="MSCode">ステータス情報</param>
        /// <param name="InfoString">文字列の配列</param>
        /// <returns>警告にて返される値 0:処理中断</returns>
        public int InternalWarning(MuxStatusCode MSCode, string[] InfoString)
        {
            return InternalWarning(MSCode, InfoString, 0, "");
        }

        /// <summary>
        /// 警告を行う
        /// </summary>
        /// <param name="MSCode">ステータス情報</param>
        /// <param name="InfoString">文字列の配列</param>
        /// <param name="fileName">ファイル名</param>
        /// <returns>警告にて返される値 0:処理中断</returns>
        public int InternalWarning(MuxStatusCode MSCode, string[] InfoString, float per, string fileName)
        {
            StatusInfo status;

            //ステータスコード
            status.StatusNum = MSCode;

            status.ResultTemplate1 = null;
            status.ResultTemplate2 = null;
            status.Percentage = per;
            status.FileName = fileName;

            // Slots 0 to 2 are read without a length check, so the array needs at least three
            // elements.
            if (InfoString[0] == null || InfoString[0].Trim() == "")
            {
                InfoString[0] = this.GetType().Module.Name;
            }
            if (InfoString[1] == null || InfoString[1].Trim() == "")
            {
                InfoString[1] = this.GetType().Name;
            }
            if (InfoString[2] == null || InfoString[2].Trim() == "")
            {
                StackTrace st = new StackTrace();
                // Frame 1 is this method's immediate caller. When that is the shorter overload,
                // its caller (frame 2) is named instead.
                StackFrame sf = st.GetFrame(1);
                if (sf.GetMethod().DeclaringType == typeof(MuxWNotice))
                {
                    sf = st.GetFrame(2);
                }
                InfoString[2] = sf.GetMethod().Name;
            }

            //ステータスコード文字列
            string codeName = System.Enum.GetName(typeof(MuxStatusCode), MSCode);

            // An undefined enum value has a null name, and a null Hashtable key throws out of this
            // method.
            StatusCodeTableInfo resultInfo = (StatusCodeTableInfo)MuxNotice.statusCodeTable[codeName];

            if (resultInfo != null)
            {
                if (resultInfo.Template1 != null)
                {
                    //テンプレート１
                    status.ResultTemplate1 = string.Format(resultInfo.Template1, InfoString);
                }
                else
                {
                    // With no catch here, a code lacking Template1 throws to the caller of
                    // InternalWarning instead of sending a warning.
                    throw new Exception();
                }

                if (resultInfo.Template2 != null)
                {
                    //テンプレート２
                    status.ResultTemplate2 = string.Format(resultInfo.Template2, InfoString);
                }
            }
            else
            {
                status.ResultTemplate1 = string.Format("StatusCodeTable.xml Code:[{0}] Not Found", System.Enum.GetName(typeof(MuxStatusCode), MSCode));
            }

            //警告通知
            return this.WngDelegate(status);
        }
        #region "公開:InternalWarning"

        /// <summary>
        /// These overloads send Percentage 0 and an empty file name unless per and fileName are
        /// given. Each calls internalWarning directly to keep the stack depth CreateBasePram
        /// expects.
        /// </summary>
        public int InternalWarning(MuxStatusCode MSCode, string str5)
        {
            return internalWarning(MSCode, 0, "", str5);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6)
        {
            return internalWarning(MSCode, 0, "", str5, str6);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6, string str7)
        {
            return internalWarning(MSCode, 0, "", str5, str6 ,str7);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6, string str7, string str8)
        {
            return internalWarning(MSCode, 0, "", str5, str6, str7, str8);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, float per, string fileName)
        {
            return internalWarning(MSCode, per, fileName, str5);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6, float per, string fileName)
        {
            return internalWarning(MSCode, per, fileName, str5, str6);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6, string str7, float per, string fileName)
        {
            return internalWarning(MSCode, per, fileName, str5, str6, str7);
        }
        public int InternalWarning(MuxStatusCode MSCode, string str5, string str6, string str7, string str8, float per, string fileName)
        {
            return internalWarning(MSCode, per, fileName, str5, str6, str7, str8);
        }
        #endregion
        #endregion
    }
}
