using System;

namespace FileAllocator
{
    public partial class CCPInfo
    {
        // The names of the AACS files in the AACS directory and in its backup AACS\DUPLICATE
        // (README, "Sony CMF copy protection").
        public const string UKInfFileName = "Unit_Key_RO.inf";
        public const string MKB_ROFileName = "MKB_RO.inf";
        public const string MKB_RWFileName = "MKB_RW.inf";
        public const string CRLFileName = "ContentRevocation.lst";
        public const string SegmentKeyFileName = "SKF.inf";
        // the BD-J root certificate in the CERTIFICATE directory
        public const string BDJRootCertFileName = "app.discroot.crt";

        // the content hash table of a layer: ContentHash000.tbl, ContentHash001.tbl
        public static string CHTFileName(int layer)
        {
            return String.Format("ContentHash{0:D3}.tbl", layer);
        }

        // the content certificate of a layer: Content000.cer, Content001.cer
        public static string ContentCertFileName(int layer)
        {
            return String.Format("Content{0:D3}.cer", layer);
        }

        // the segment key block n (1 to 6): SKB1.inf
        public static string SKBFileName(int n)
        {
            return String.Format("SKB{0}.inf", n);
        }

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
