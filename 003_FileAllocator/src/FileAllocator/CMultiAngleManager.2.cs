using System;
using MuxCommon;

namespace FileAllocator
{
    public partial class CMultiAngleManager : CMuxBase
    {
        #region 非公開メソッド
        /// <summary>
        /// Fills the extent list of the angle from the IMF data; returns the extent count, 0 on
        /// error.
        /// </summary>
        private int ReadExtentInfo(CMultiAngleFileInfo pFile)
        {
            this.ReportNotImplemented("CMultiAngleManager", "ReadExtentInfo");
            return 0;
        }
        #endregion
    }
}
