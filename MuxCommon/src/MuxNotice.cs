/*
 * Holds a process-wide table that maps each MuxStatusCode name to message templates loaded from
 * StatusCodeTable.xml beside the assembly. It turns a code plus a string array into a StatusInfo
 * by formatting those templates. CreateBasePram builds the ten-slot array, with the outside
 * caller's module, class and method and the execution PC name in slots 0 to 3. The private helpers
 * then place messages from slot 5 onward. GetDetailMsg returns the result, ThrowMuxErr throws it
 * as MuxApplicationException, and the subclasses send it to warning or error delegates.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Diagnostics;

namespace MuxCommon
{
    /// <summary>
    /// 内部処理メッセージを管理する
    /// </summary>
    /// <remarks>ClassComment</remarks>
    public class MuxNotice
    {
        #region "Variable"

        /// <summary>
        /// 実行PC
        /// </summary>
        /// <remarks>FieldComment</remarks>
        protected String ExecPCName;

        //状態コード情報ステータスコードをキーとした
        //状態コード情報が格納されています。
        protected class StatusCodeTableInfo
        {
            /// <summary>
            /// 状態コード
            /// </summary>
            public MuxStatusCode StatusNum;
            /// <summary>
            /// 状態文字列
            /// </summary>
            public string StatusString;
            /// <summary>
            /// テンプレート1
            /// </summary>
            public string Template1;
            /// <summary>
            /// テンプレート2
            /// </summary>
            public string Template2;
        }
        /// <summary>
        /// Shared by all instances and subclasses. Keys are enum member names and values are
        /// StatusCodeTableInfo objects. Only the static constructor writes to it.
        /// </summary>
        protected static Hashtable statusCodeTable;

        #endregion



        /// <summary>
        /// Runs once before the type is first used. Every enum value gets an entry first, so a code
        /// absent from the XML still has an entry with null templates. Any exception is swallowed:
        /// a missing or unreadable file leaves templates null, and notices then take the error
        /// paths instead of the type failing to load.
        /// </summary>
        static MuxNotice()
        {
            try
            {
                //状態コードテーブルのインスタンスを作成
                statusCodeTable = new Hashtable();

                //状態コード情報を記憶(コードのみ)
                Array codes = System.Enum.GetValues(typeof(MuxStatusCode));
                string s;
                StatusCodeTableInfo sinfo;
                foreach (MuxStatusCode m in codes)
                {
                    s = System.Enum.GetName(Type.GetType("MuxCommon.MuxStatusCode"), m);
                    sinfo = new StatusCodeTableInfo();
                    sinfo.StatusNum = m;
                    statusCodeTable[s] = sinfo;
                }

                //状態文字列テーブル読み込み
                MuxStatusCodeList table = new MuxStatusCodeList();

                Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                string assemblyDir = System.IO.Path.GetDirectoryName(thisAssembly.Location);
                // The path is the folder of the loaded assembly file, so the XML must sit next to
                // the assembly, not in the working directory.
                table.ReadXml(assemblyDir + @"\StatusCodeTable.xml");

                //状態コード情報に，状態文字列情報をセットする
                for (int i = 0; i < table.MuxStatusCodeStrings.Count; i++)
                {
                    string n = table.MuxStatusCodeStrings[i].MuxStatusCodeName;
                    StatusCodeTableInfo info = (StatusCodeTableInfo)statusCodeTable[n];

                    // Rows that name no enum member are skipped.
                    if (info != null)
                    {
                        //テンプレートがnullの場合，通知時に強制エラーになる．

                        //状態文字列
                        if (table.MuxStatusCodeStrings[i].IsStatusStringNull())
                        {
                            info.StatusString = null;
                        }
                        else
                        {
                            info.StatusString = table.MuxStatusCodeStrings[i].StatusString;
                        }

                        //テンプレート1
                        if (table.MuxStatusCodeStrings[i].IsTemplate1Null())
                        {
                            info.Template1 = null;
                        }
                        else
                        {
                            info.Template1 = table.MuxStatusCodeStrings[i].Template1;
                        }

                        //テンプレート2
                        if (table.MuxStatusCodeStrings[i].IsTemplate2Null())
                        {
                            info.Template2 = null;
                        }
                        else
                        {
                            info.Template2 = table.MuxStatusCodeStrings[i].Template2;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region "Property"
        /// <summary>
        /// 実行PC
        /// </summary>
        /// <remarks>PropertyComment</remarks>
        public string ExecPCNameAndPort
        {
            get
            {
                // Placed into slot 3 of every array from CreateBasePram. If it is never set, it is
                // null, and string.Format renders it as an empty string.
                return ExecPCName;
            }
            set
            {
                ExecPCName = value;
            }
        }
        #endregion

        #region "Public Method"
        /// <summary>
        /// StatusInfo作成
        /// </summary>
        /// <param name="MSCode">ステータスコード</param>
        /// <param name="InfoString">文字列情報</param>
        /// <param name="fileName">ファイル名</param>
        /// <returns>StatusInfo</returns>
        public static StatusInfo ConvertString(MuxStatusCode MSCode, string[] InfoString, float per, string fileName)
        {
            // Formats the same way as CMuxBase.SetErrorInfo, but it is static and does not fill
            // empty caller slots.
            StatusInfo status = new StatusInfo();

            try
            {
                //ステータスコード
                status.StatusNum = MSCode;

                status.ResultTemplate1 = null;
                status.ResultTemplate2 = null;
                status.Percentage = per;
                status.FileName = fileName;

                //ステータスコード文字列
                string codeName = System.Enum.GetName(typeof(MuxStatusCode), MSCode);

                // An undefined enum value has a null name, and a null Hashtable key throws, which
                // lands in the catch.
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
                        // A missing Template1 is treated as an error and handled by the catch.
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
                return status;
            }
            catch 
            {
                // Only ResultTemplate1 changes on failure. The code, Percentage and file name are
                // kept, and ResultTemplate2 stays null unless Template1 had already formatted.
                status.ResultTemplate1 = string.Format("StatusCodeTable.xml Err Status Code :[{0}] ", System.Enum.GetName(typeof(MuxStatusCode), MSCode));
            }
            return status;

        }
        /// <summary>
        /// 状態文字列取得
        /// </summary>
        /// <param name="MSCode"></param>
        /// <returns></returns>
        public static string GetStatusString(MuxStatusCode MSCode)
        {
            // An undefined enum value gives an empty string. A defined code whose XML row lacks
            // StatusString gives null.
            string codeName = System.Enum.GetName(typeof(MuxStatusCode), MSCode);
            if (codeName == null)
            {
                return "";
            }
            StatusCodeTableInfo resultInfo = (StatusCodeTableInfo)statusCodeTable[codeName];
            return resultInfo.StatusString;
        }
        #endregion


        #region "Private Method"

        /// <summary>
        /// 詳細なエラー文字列情報を取得する
        /// </summary>
        /// <param name="MSCode"></param>
        /// <param name="message"></param>
        /// <param name="per"></param>
        /// <param name="fileName"></param>
        private void throwMuxErr(MuxStatusCode MSCode, float per, string fileName, params string[] message)
        {
            // Must be called directly from a public ThrowMuxErr overload so that frame 3 in
            // CreateBasePram names the code that called ThrowMuxErr.
            string[] InfoString = CreateBasePram();
            for (int i = 0; i < message.Length; i++)
            {
                InfoString[5 + i] = message[i];
            }
            throw new MuxApplicationException(MSCode, InfoString, per,fileName);
        }
        /// <summary>
        /// 詳細なメッセージ
        /// </summary>
        /// <param name="MSCode"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private StatusInfo detailMsg(MuxStatusCode MSCode, float per, string fileName, params string[] message)
        {
            string[] InfoString = CreateBasePram();
            for (int i = 0; i < message.Length; i++)
            {
                InfoString[5 + i] = message[i];
            }
            // Returns the formatted status without throwing or delivering it.
            return ConvertString(MSCode, InfoString, per, fileName);
        }
        /// <summary>
        /// 共通部分のエラー文字列情報を取得する 
        /// </summary>
        /// <returns></returns>
        protected string[] CreateBasePram()
        {
            // Ten slots: 0 to 3 hold caller information, 4 stays empty, 5 to 8 take up to four
            // messages from the public overloads, and 9 is left empty by them.
            string[] sinfo = new string[10];

            // Frame 0 is this method, frame 1 the private helper, frame 2 the public overload and
            // frame 3 its caller. For ThrowMuxErr(code, "x") called from a method, frame 3 is that
            // method. Calling CreateBasePram at any other depth reports a different method.
            StackTrace st = new StackTrace();

            //スタックフレーム取得(四番目)
            StackFrame sf = st.GetFrame(3);

            //メソッド情報取得
            MethodBase mb = sf.GetMethod();

            //モジュール名
            sinfo[0] = mb.ReflectedType.Module.Name;
            //クラス名
            sinfo[1] = mb.ReflectedType.Name;
            //メソッド名
            sinfo[2] = mb.Name;
            //実行PC名
            sinfo[3] = ExecPCNameAndPort;

            //残りのエントリは空で初期化する。
            for (int i = 4; i < sinfo.Length; i++)
            {
                sinfo[i] = "";
            }

            return sinfo;
        }



        #region "公開:ThrowMuxErr"
        /// <summary>
        /// Builds the same StatusInfo that ThrowMuxErr would throw, but returns it instead.
        /// </summary>
        public StatusInfo GetDetailMsg(MuxStatusCode MSCode, string str5, float per, string fileName)
        {
            return detailMsg(MSCode, per, fileName, str5);
        }

        public StatusInfo GetDetailMsg(MuxStatusCode MSCode, string str5, string str6, float per, string fileName)
        {
            return detailMsg(MSCode, per, fileName, str5, str6);
        }

        public StatusInfo GetDetailMsg(MuxStatusCode MSCode, string str5, string str6, string str7, float per, string fileName)
        {
            return detailMsg(MSCode, per, fileName, str5, str6, str7);
        }

        public StatusInfo GetDetailMsg(MuxStatusCode MSCode, string str5, string str6, string str7, string str8, float per, string fileName)
        {
            return detailMsg(MSCode, per, fileName, str5, str6, str7, str8);
        }

        /// <summary>
        /// Without per and fileName, the thrown status has Percentage 0 and an empty file name.
        /// Each overload calls throwMuxErr directly to keep the depth CreateBasePram relies on.
        /// </summary>
        public void ThrowMuxErr(MuxStatusCode MSCode, string str5)
        {
            throwMuxErr(MSCode, 0, "", str5);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6)
        {
            throwMuxErr(MSCode, 0, "", str5, str6);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6, string str7)
        {
            throwMuxErr(MSCode, 0, "", str5, str6, str7);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6, string str7, string str8) 
        {
            throwMuxErr(MSCode, 0, "", str5, str6, str7, str8);
        }
        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, float per, string fileName) 
        {
            throwMuxErr(MSCode, per, fileName, str5);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6, float per, string fileName)
        {
            throwMuxErr(MSCode, per, fileName, str5, str6);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6, string str7, float per, string fileName)
        {
            throwMuxErr(MSCode, per, fileName, str5, str6, str7);
        }

        public void ThrowMuxErr(MuxStatusCode MSCode, string str5, string str6, string str7, string str8, float per, string fileName)
        {
            throwMuxErr(MSCode, per, fileName, str5, str6, str7, str8);
        }
        #endregion
        #endregion
    }
}
