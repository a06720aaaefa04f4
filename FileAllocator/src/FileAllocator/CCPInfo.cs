/*
 * Holds content-protection settings. The base class carries a validity flag and a bus-encryption
 * flag, both set and read through properties, and has a static parser that takes a CPS unit number
 * out of a CCI file name. CCPInfoSonyCMF adds a table-file reference, the table path with two
 * backup paths, and version, BCA flag, CP mode, unique ID, region code and layer size values that
 * share their names with CCPTableFile properties. CCPInfoBDCMF adds a CMF version and a type
 * string. Every member is a plain stored value with no validation, and the finalizers do nothing.
 */
using System;

namespace FileAllocator
{
    /// <summary>
    /// 共通暗号化情報の基底クラス
    /// </summary>
    public partial class CCPInfo
    {
        private bool m_isValid;
        private bool m_busEncEnabled;

        /// <summary>
        /// クラスのインスタンスを初期化する。
        /// </summary>
        public CCPInfo()
        {
            this.m_isValid = false;
            this.m_busEncEnabled = false;
        }

        /// <summary>
        /// CCIファイルのCPSユニットNoを取得する
        /// </summary>
        /// <param name="name">ファイル名</param>
        /// <returns></returns>
        public static ushort GetCCICPSUnitNo(string name)
        {
            ushort value = 0;
            // Names shorter than 16 characters give 0. Otherwise the five characters starting at
            // index 7 are parsed as a decimal number, so a name whose characters 7 to 11 read
            // "00012" gives 12. A null name throws NullReferenceException before this test.
            if (name.Length >= 16)
            {
                // Convert.ToUInt16 throws FormatException if those five characters are not a
                // number and OverflowException for values above 65535, so a malformed long name
                // fails instead of returning 0.
                value = Convert.ToUInt16(name.Substring(7, 5));
            }
            return value;
        }

        /// <summary>
        /// 共通暗号化情報が有効かどうか判定するフラグ
        /// </summary>
        public bool IsValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        /// <summary>
        /// バスエンク対応かどうか判定するフラグ
        /// </summary>
        public bool BusEncryptionEnabled
        {
            get { return m_busEncEnabled; }
            set { m_busEncEnabled = value; }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CCPInfo()
        {
        }

    }
    /// <summary>
    /// SonyCMFの暗号化情報クラス
    /// </summary>
    public class CCPInfoSonyCMF : CCPInfo
    {
        /// <summary>
        /// The property stores only the reference it is given; the settings below are kept beside
        /// it and are not pushed into it by this class.
        /// </summary>
        private CCPTableFile m_CPTableFile;
        private string m_cptblPath;
        /// <summary>
        /// Paths 0 and 1 are the two backup locations of the table file, kept separately from the
        /// primary path in m_cptblPath.
        /// </summary>
        private string m_cptblPath0;
        private string m_cptblPath1;
        private string m_version;
        private byte m_BCAFlag;
        private byte m_cpMode;
        private string m_uniqueID;
        private byte m_regionCode;
        private uint m_layerSize;

        /// <summary>
        /// CPTableFileのインスタンスポインタのプロパティ
        /// </summary>
        public CCPTableFile CPTableFile
        {
            get { return m_CPTableFile; }
            set { m_CPTableFile = value; }
        }

        /// <summary>
        /// CPTableFileのパスのプロパティ
        /// </summary>
        public string CpTblPath
        {
            get { return m_cptblPath; }
            set { m_cptblPath = value; }
        }

        /// <summary>
        /// CPTableFileのバックアアップ(0)のファイルパスのプロパティ
        /// </summary>
        public string CpTblPath0
        {
            get { return m_cptblPath0; }
            set { m_cptblPath0 = value; }
        }

        /// <summary>
        /// CPTableFileのバックアアップ(1)のファイルパスのプロパティ
        /// </summary>
        public string CpTblPath1
        {
            get { return m_cptblPath1; }
            set { m_cptblPath1 = value; }
        }

        /// <summary>
        /// 規格書バージョンのプロパティ
        /// </summary>
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// BCAフラグのプロパティ
        /// </summary>
        public byte BCAFlag
        {
            get { return m_BCAFlag; }
            set { m_BCAFlag = value; }
        }
        /// <summary>
        /// CpModeのプロパティ
        /// </summary>
        public byte CpMode
        {
            get { return m_cpMode; }
            set { m_cpMode = value; }
        }

        /// <summary>
        /// ディスク固有鍵のプロパティ
        /// </summary>
        public string UniqueID
        {
            get { return m_uniqueID; }
            set { m_uniqueID = value; }
        }

        /// <summary>
        /// リージョンコードのプロパティ
        /// </summary>
        public byte RegionCode
        {
            get { return m_regionCode; }
            set { m_regionCode = value; }
        }

        /// <summary>
        /// ディスクの総容量のプロパティ
        /// </summary>
        public uint LayerSize
        {
            get { return m_layerSize; }
            set { m_layerSize = value; }
        }
        
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CCPInfoSonyCMF()
        {
        }

    }
    /// <summary>
    /// BD-CMFの暗号化情報クラス
    /// </summary>
    public class CCPInfoBDCMF : CCPInfo
    {
        private string m_cmfVersion;
        private string m_cmfType;

        /// <summary>
        /// クラスのインスタンスを初期化する
        /// </summary>
        public CCPInfoBDCMF()
        {
        }

        /// <summary>
        /// CMF version プロパティ
        /// </summary>
        public string CMFVersion
        {
            get { return m_cmfVersion; }
            set { m_cmfVersion = value; }
        }

        /// <summary>
        /// CMF type プロパティ
        /// </summary>
        public string CMFType
        {
            set { m_cmfType = value; }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CCPInfoBDCMF()
        {
        }
    }
}
