/*
 * Runs CheckLayerNum first. Only when IsUseAACS reports true does it go on to CheckNumOfCpsUnit,
 * CheckClipDefine and CheckKeyElement, in that order, stopping at the first that returns false.
 * Without AACS, the result is the CheckLayerNum result alone.
 */
#region Using引用

using System.Xml.XPath;
using MuxCommon;
using FileAllocator;

#endregion

namespace FileAllocator
{
    /// <summary>
    /// BDCMFチェッククラス
    /// </summary>
	public partial class CBDCMFChecker : CBDCMFFile
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CBDCMFChecker(ErrorDelegate pED, WarningDelegate pWD) : 
          base(pED, pWD) {}

        #endregion

        #region public method

        /// <summary>
        /// BDCMFチェック
        /// </summary>
        public bool DoCheck()
        {
            bool ret = CheckLayerNum();
            if (IsUseAACS() && ret) {
                ret = CheckNumOfCpsUnit();
                if (ret) {
                    ret = CheckClipDefine();
                    if (ret) { ret = CheckKeyElement(); }
                }
            }
            return ret;
        }

        #endregion
    }
}
