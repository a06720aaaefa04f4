namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイルの Encrytptionブロック
    /// </summary>
    public class CCPEncryption
    {
        /// <summary>
        /// b7-b3  1, b2-b1  1=抜け穴エリアY=0
        /// b0    データ暗号化フラグ 0つ0暗号化
        /// </summary>
        public byte Encryption_Flag;

        /// <summary>
        /// b7-b3  1, b2-b1  1=抜け穴エリアY=0
        /// 1=MPEG2 Transport Stream暗号化用CPS Unit エリア
        /// </summary>
        public byte Data_Type;

        /// <summary>
        /// CPS Unit番号 0=CPS Unitの定義なし
        /// </summary>
        public ushort CPS_Unit_No;

        /// <summary>
        /// Segment Key Blockのユーザキー値取得用のインデックス
        /// </summary>
        public byte SK_Range;

        /// <summary>
        ///　b7-b6:Reserved 0 ,b5-b0:Segment No.
        /// Variation1が適用されるデータならば C3-2、Variation2が適用されるデータならば C3-(2+2×N)のSegment Keyを用いて暗号化
        /// </summary>
        public byte Segment_No;

        /// <summary>
        /// 　b7-b6:Reserved 0 ,b5-b0： N+1 Note: 最大個数6
        /// </summary>
        public byte Variation_No;

        /// <summary>
        /// Clip番号（BD-RE 詠送Streamは 0) ※BD-ROM 仕様書 3.3.6.2参照
        /// </summary>
        public uint Clip_AV_File_No;

        /// <summary>
        /// 中 AACS用ファイルフラグ
        /// </summary>
        public bool Usage_File_Flag;

        /// <summary>
        /// Root Cert Hash 付加用フラグ
        /// </summary>
        public bool Root_Cert_Flag;

        /// <summary>
        /// Clip 最終セクタフラグ
        /// </summary>
        public bool Last_Sector_of_Clip;

        /// <summary>
        /// ドライブ内部の抜け穴エリア向け疇も最終セクタフラグ
        /// </summary>
        public bool Last_Sector_of_Layer;

        /// <summary>
        /// Starts with every flag and number cleared. A sector with no encryption, no CPS unit and
        /// no clip or layer end keeps these zero values.
        /// </summary>
        public CCPEncryption()
        {
            Encryption_Flag = 0;
            Data_Type = 0;
            CPS_Unit_No = 0;
            SK_Range = 0;
            Segment_No = 0;
            Variation_No = 0;
            Clip_AV_File_No = 0;
            Usage_File_Flag = false;
            Root_Cert_Flag = false;
            Last_Sector_of_Clip = false;
            Last_Sector_of_Layer = false;
        }

    }
}
