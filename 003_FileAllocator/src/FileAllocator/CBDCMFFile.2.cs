#region Using引用

using System;
using MuxCommon;

#endregion

namespace FileAllocator
{
    public partial class CBDCMFFile : CMuxBase
    {
        #region コンストラクタ

        public CBDCMFFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            m_pED = pED;
            m_pWD = pWD;
            m_xml = new CXmlBase(pED, pWD);
        }

        #endregion

        #region public method

        // CMF(AACS部)のバージョン
        public string CMFVersion
        {
            get { return m_cmfVersion; }
        }

        // BDCMFファイルを開き、General, Application, AACS を読む
        public bool Open(string path, bool forUpdate)
        {
            m_path = path;
            return this.ReportNotImplemented("CBDCMFFile", "Open");
        }

        // AACSファイルのアドレスとレイヤ情報を書き込み、保存する
        public bool Update()
        {
            return this.ReportNotImplemented("CBDCMFFile", "Update");
        }

        #endregion
    }
}
