/*
 * Lets a processing component report errors as well as warnings. It adds an error delegate to the
 * warning support it inherits from MuxWNotice. Each SetErrorInfo overload collects strings into
 * the ten-slot array that MuxNotice defines and fills in any empty caller fields. It then formats
 * the code's templates from the shared static table and passes the resulting StatusInfo to
 * ErrDelegate. If any step fails, a MUX_SN_E_EXCEPTION notice is sent instead of throwing. The
 * virtual component operations report success by default, except GetProgress.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace MuxCommon
{
    #region CMuxBaseクラス
    /// <summary>
    /// MUX処理のベースクラス。
    /// エラー,警告などのイベントを通知する。
    /// </summary>
    /// <remarks>ClassComment</remarks>
    public class CMuxBase : MuxWNotice
    {
        #region "Variable"
        /// <summary>
        /// Receives every error StatusInfo built in this class. It is set only by the constructor
        /// and is invoked with no null check, so a usable instance needs a non-null error delegate.
        /// </summary>
        private ErrorDelegate errDelegate;
        #endregion
        #region "Property"
        public ErrorDelegate ErrDelegate
        {
            get { return errDelegate; }
        }
        #endregion

        /// <summary>
        /// CMuxBaseのコンストラクタです。
        /// </summary>
        /// <param name="EDelegate">エラーの為のデリゲート</param>
        /// <param name="WDelegate">警告の為のデリゲート</param>
        public CMuxBase(ErrorDelegate EDelegate, WarningDelegate WDelegate)
            : base(WDelegate)
        {
            // The warning delegate has already gone to MuxWNotice through base(), so both
            // delegates are in place before any notice method can run.
            errDelegate = EDelegate;
        }

        #region "Private Method"
        #region "private:SetErrorInfo"
        /// <summary>
        /// Message strings follow the caller fields from CreateBasePram: str5 goes to slot 5, str6
        /// to slot 6, and so on, so a template's {5} shows the first message and slot 4 stays
        /// empty. CreateBasePram's frame 3 reaches the outside caller only because this helper sits
        /// exactly one call below a public overload.
        /// </summary>
        private void setErrorInfo(MuxStatusCode MSCode, float per, string fileName, params string[] message)
        {
            string[] InfoString = CreateBasePram();
            for (int i = 0; i < message.Length; i++)
            {
                InfoString[5 + i] = message[i];
            }
            SetErrorInfo(MSCode, InfoString, per, fileName);
        }

        #endregion
        #endregion

        #region "Public Method"
        #region "公開:SetErrorInfo"
        /// <summary>
        /// Each overload calls setErrorInfo directly, which keeps the stack depth that
        /// CreateBasePram expects. Overloads without per and fileName report Percentage 0 and an
        /// empty file name.
        /// </summary>
        public void SetErrorInfo(MuxStatusCode MSCode, string str5)
        {
            setErrorInfo(MSCode, 0, "", str5);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6)
        {
            setErrorInfo(MSCode, 0, "", str5, str6);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6, string str7)
        {
            setErrorInfo(MSCode, 0, "", str5, str6, str7);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6, string str7, string str8)
        {
            setErrorInfo(MSCode, 0, "", str5, str6, str7, str8);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, float per, string fileName)
        {
            setErrorInfo(MSCode, per, fileName, str5);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6, float per, string fileName)
        {
            setErrorInfo(MSCode, per, fileName, str5, str6);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6, string str7, float per, string fileName)
        {
            setErrorInfo(MSCode, per, fileName, str5, str6, str7);
        }

        public void SetErrorInfo(MuxStatusCode MSCode, string str5, string str6, string str7, string str8, float per, string fileName)
        {
            setErrorInfo(MSCode, per, fileName, str5, str6, str7, str8);
        }

        /// <summary>
        /// MuxAppExceptionを解析して　エラーを通知する
        /// </summary>
        /// <param name="ex">MuxAppException</param>
        public void SetErrorInfo(MuxApplicationException ex)
        {
            // The StatusInfo that was built when the exception was created is passed on unchanged.
            // It is not formatted again, and no caller fields are filled.
            this.ErrDelegate(ex.MuxErrorInfo);
        }

        /// <summary>
        /// エラー情報を通知する
        /// </summary>
        /// <param name="MSCode">ステータスコード</param>
        /// <param name="InfoString">置き換え文字列</param>
        public void SetErrorInfo(MuxStatusCode MSCode, string[] InfoString)
        {
            // Uses the same defaults as the string overloads: Percentage 0 and an empty file name.
            SetErrorInfo(MSCode, InfoString, 0, "");
        }
        /// <summary>
        /// エラー情報を通知する
        /// </summary>
        /// <param name="MSCode">ステータスコード</param>
        /// <param name="InfoString">置き換え文字列</param>
        /// <param name="fileName">ファイル名</param>
        public void SetErrorInfo(MuxStatusCode MSCode, string[] InfoString, float per, string fileName)
        {
            StatusInfo status;

            try
            {

                //ステータスコード
                status.StatusNum = MSCode;

                status.ResultTemplate1 = null;
                status.ResultTemplate2 = null;
                status.Percentage = per;
                status.FileName = fileName;

                // Empty caller fields are filled only for arrays of at least three elements.
                // Shorter arrays are formatted as given. For example, a two-element array with
                // template "{0}.{1}" formats, but a template using "{2}" throws FormatException
                // into the catch below.
                if (InfoString.Length > 2)
                {
                    if (InfoString[0] == null || InfoString[0].Trim() == "")
                    {
                        // Falls back to the module and class of the runtime type, so a subclass
                        // reports its own name rather than CMuxBase.
                        InfoString[0] = this.GetType().Module.Name;
                    }

                    if (InfoString[1] == null || InfoString[1].Trim() == "")
                    {
                        InfoString[1] = this.GetType().Name;
                    }
                    if (InfoString[2] == null || InfoString[2].Trim() == "")
                    {
                        StackTrace st = new StackTrace();
                        // Frame 1 is the immediate caller. When that is the shorter SetErrorInfo
                        // overload, its caller (frame 2) is named instead.
                        StackFrame sf = st.GetFrame(1);
                        if (sf.GetMethod().DeclaringType == typeof(CMuxBase))
                        {
                            sf = st.GetFrame(2);
                        }
                        InfoString[2] = sf.GetMethod().Name;
                    }
                }
                //ステータスコード文字列
                string codeName = System.Enum.GetName(typeof(MuxStatusCode), MSCode);

                // Looks the code up by its enum name. A value not defined in the enum has a null
                // name, and indexing the Hashtable with a null key throws, which sends it to the
                // catch.
                StatusCodeTableInfo resultInfo = (StatusCodeTableInfo)statusCodeTable[codeName];

                if (resultInfo != null)
                {
                    if (resultInfo.Template1 != null)
                    {
                        //テンプレート１
                        status.ResultTemplate1 = string.Format(resultInfo.Template1, InfoString);
                    }
                    else
                    {
                        // A code that has an entry but no Template1 is reported through the catch
                        // as MUX_SN_E_EXCEPTION rather than under its own code.
                        throw new Exception();
                    }

                    // Template2 is optional; without it, ResultTemplate2 stays null.
                    if (resultInfo.Template2 != null)
                    {
                        //テンプレート２
                        status.ResultTemplate2 = string.Format(resultInfo.Template2, InfoString);
                    }
                }
                else
                {
                    // Reached when the table has no entry for the name. The notice is still sent
                    // with the original code.
                    status.ResultTemplate1 = string.Format("StatusCodeTable.xml Code:[{0}] Not Found", System.Enum.GetName(typeof(MuxStatusCode), MSCode));
                }
                //エラー通知
                this.ErrDelegate(status);
            }
            catch (Exception)
            {
                // Any failure in the try ends here, such as a missing Template1, a template
                // placeholder past the array's end, or a null code name. The notice then carries
                // MUX_SN_E_EXCEPTION, Percentage -1 and an empty file name, while ResultTemplate1
                // keeps the name of the failing code.
                status.StatusNum = MuxStatusCode.MUX_SN_E_EXCEPTION;
                status.ResultTemplate1 = string.Format("StatusCodeTable.xml Error Code:[{0}] ", System.Enum.GetName(typeof(MuxStatusCode), MSCode));
                status.ResultTemplate2 = "";
                status.Percentage = -1;
                status.FileName = "";
                //エラー通知
                this.ErrDelegate(status);
            }
        }

        #endregion

        #region "公開:コンポーネント操作"
        // Components override what they control; the rest has nothing to control.
        public virtual bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// The default ignores the timeout.
        /// </summary>
        public virtual bool Termination(int millisecondsTimeout)
        {
            return true;
        }

        public virtual bool Cancel()
        {
            return true;
        }

        public virtual bool Pause()
        {
            return true;
        }

        public virtual bool Resume()
        {
            return true;
        }

        public virtual ProgressRetCode GetProgress(ref StatusInfo ExecuteStatusInfo)
        {
            // Unlike the other operations, the default reports PROGRESS_ERROR and leaves
            // ExecuteStatusInfo as it was passed.
            return ProgressRetCode.PROGRESS_ERROR;
        }
        #endregion
        #endregion
    }
    #endregion
}
