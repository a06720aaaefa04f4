using System;

namespace FileAllocator
{
    public partial class CCPInfo
    {
        /// <summary>
        /// クリップファイル名からクリップ番号を取得する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns></returns>
        public static uint ClipName2No(string fileName)
        {
            uint value = 0;
            // The first five characters are the clip number: "00001.m2ts" gives 1. A shorter or
            // non-numeric name gives 0.
            if (fileName != null && fileName.Length >= 5)
            {
                UInt32.TryParse(fileName.Substring(0, 5), out value);
            }
            return value;
        }
    }
}
