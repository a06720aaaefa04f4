#region Using引用

using MuxCommon;

#endregion

namespace FileAllocator
{
	public partial class CBDCMFChecker : CBDCMFFile
    {
        #region public method

        /// <summary>
        /// CPSファイル情報、クリップファイル情報を設定
        /// </summary>
        public bool SetClipFileInfs()
        {
            return this.ReportNotImplemented("CBDCMFChecker", "SetClipFileInfs");
        }

        #endregion

        #region private method

        private bool CheckLayerNum()
        {
            return this.ReportNotImplemented("CBDCMFChecker", "CheckLayerNum");
        }

        private bool CheckNumOfCpsUnit()
        {
            return this.ReportNotImplemented("CBDCMFChecker", "CheckNumOfCpsUnit");
        }

        private bool CheckClipDefine()
        {
            return this.ReportNotImplemented("CBDCMFChecker", "CheckClipDefine");
        }

        private bool CheckKeyElement()
        {
            return this.ReportNotImplemented("CBDCMFChecker", "CheckKeyElement");
        }

        #endregion
    }
}
