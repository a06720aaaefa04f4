using System.Collections.Generic;

namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイルのLocationブロック
    /// </summary>
    public class CCPLocation
    {
        /// <summary>
        /// Userdataエリア開始場所
        /// </summary>
        public uint UD_START_Location;

        /// <summary>
        /// Userdataエリアセクタ数
        /// </summary>
        public uint UD_Sector_Length;

        /// <summary>
        /// UserCertデータ記録位置の存在時には、Userdataエリア開始場所と同じ値
        /// </summary>
        public uint UCD_START_Location;

        /// <summary>
        /// UserCertデータ記録位置の存在時には、Userdataエリアセクタ数と同じ値
        /// </summary>
        public uint UCD_Sector_Length;

        /// <summary>
        /// Content Verification Hash Table ファイル記録位置 (LSN)
        /// </summary>
        public uint CHT_Location;

        /// <summary>
        /// バックアップHash Table ファイル(CONTENT006.CHT)記録位置 (LSN)
        /// </summary>
        public uint BAK_CHT_Location;

        /// <summary>
        /// CHのハッシュ値定義場所 (LSN)
        /// //RI0−2：Reserved（0でセット）
        /// </summary>
        public uint CHT_Offset;

        /// <summary>
        /// Content Verification Cert 記録位置 (LSN)
        /// </summary>
        public uint Content_Cert_Location;

        /// <summary>
        /// バックアアップ Content Verification Cert ファイル記録位置 (LSN)
        /// </summary>
        public uint BAK_Content_Cert_Location;

        /// <summary>
        /// Root Cert Hashを含むCert値の定義場所 (LSN)
        /// //RI0−3：Reserved（0でセット）
        /// </summary>
        public uint Content_Cert_Offset;

        /// <summary>
        /// Content Revocation List ファイル記録位置（LSN）
        /// </summary>
        public uint CRL_Location;

        /// <summary>
        /// バックアもア Content Revocation List 記録場所 （LSN）
        /// </summary>
        public uint BAK_CRL_Location;

        /// <summary>
        /// Content Revocation List 記録場所予約長（セクタ数）
        /// </summary>
        public uint CRL_Reserved_Length;

        /// <summary>
        /// AACS ドライブ用　Device Certリスト記録場所 (LSN) ※ CPMode=0x00の時のみ
        /// </summary>
        public uint UK_Inf_Location;

        /// <summary>
        /// AACS ドライブ用　バックアップ Device Certリスト記録場所 (LSN) ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_UK_Inf_Location;

        /// <summary>
        /// Device キーリストなどを含むCert値の定義場所（LSN）
        /// ※ CPMode=0x00の時のみ
        /// </summary>
        public uint UK_Inf_Offset;

        /// <summary>
        /// Device Cert数 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint Num_of_UK;

        /// <summary>
        /// RO-MKB 記録位置 （LSN）
        /// </summary>
        public uint MKB_RO_Location;

        /// <summary>
        /// バックアップ RO-MKB 記録位置 （LSN）
        /// </summary>
        public uint BAK_MKB_RO_Location;

        /// <summary>
        /// RO-MKB ファイル記録位置予約長（セクタ数）
        /// </summary>
        public uint MKB_RO_Reserved_Length;

        /// <summary>
        /// RW/R-MKB 記録位置 （LSN）
        /// </summary>
        public uint MKB_RW_Location;

        /// <summary>
        /// バックアップ RW/R-MKB 記録位置 （LSN）
        /// </summary>
        public uint BAK_MKB_RW_Location;

        /// <summary>
        /// RW/R-MKB ファイル記録位置予約長（セクタ数）
        /// </summary>
        public uint MKB_RW_Reserved_Length;

        /// <summary>
        /// Segment Key File の記録場所 (LSN)　※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKF_Location;

        /// <summary>
        /// バックアップ Segment Key File の記録場所 (LSN) ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKF_Location;

        /// <summary>
        /// Segment Key Block 数 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint Num_of_SKB;

        /// <summary>
        /// Segment Key Block 1 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB1_Location;

        /// <summary>
        /// バックアップ Segment Key Block 1 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB1_Location;

        /// <summary>
        /// Segment Key Block 1 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB1_Reserved_Length;

        /// <summary>
        /// Segment Key Block 2 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB2_Location;

        /// <summary>
        /// バックアップ Segment Key Block 2 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB2_Location;

        /// <summary>
        /// Segment Key Block 2 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB2_Reserved_Length;

        /// <summary>
        /// Segment Key Block 3 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB3_Location;

        /// <summary>
        /// バックアップ Segment Key Block 3 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB3_Location;

        /// <summary>
        /// Segment Key Block 3 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB3_Reserved_Length;

        /// <summary>
        /// Segment Key Block 4 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB4_Location;

        /// <summary>
        /// バックアップ Segment Key Block 4 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB4_Location;

        /// <summary>
        /// Segment Key Block 4 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB4_Reserved_Length;

        /// <summary>
        /// Segment Key Block 5 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB5_Location;

        /// <summary>
        /// バックアップ Segment Key Block 5 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB5_Location;

        /// <summary>
        /// Segment Key Block 5 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB5_Reserved_Length;

        /// <summary>
        /// Segment Key Block 6 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB6_Location;

        /// <summary>
        /// バックアップ Segment Key Block 6 の記録場所 ※ CPMode=0x00の時のみ
        /// </summary>
        public uint BAK_SKB6_Location;

        /// <summary>
        /// Segment Key Block 6 記録場所予約長（セクタ数） ※ CPMode=0x00の時のみ
        /// </summary>
        public uint SKB6_Reserved_Length;

        /// <summary>
        /// Leaves every field zero, so any location the builder does not fill is written as zero in
        /// the 0xC0-byte location block.
        /// </summary>
        public CCPLocation()
        {
            // The field order matches the write order in CCPTableFile.WriteHeader, which puts each
            // field 4 bytes after the previous one, from offset 0x00 to 0xAC. The 44 fields take
            // 0xB0 bytes; the last 0x10 bytes of the block stay zero.
            UD_START_Location = 0;
            UD_Sector_Length = 0;
            UCD_START_Location = 0;
            UCD_Sector_Length = 0;
            CHT_Location = 0;
            BAK_CHT_Location = 0;
            CHT_Offset = 0;
            Content_Cert_Location = 0;
            BAK_Content_Cert_Location = 0;
            Content_Cert_Offset = 0;
            CRL_Location = 0;
            BAK_CRL_Location = 0;
            CRL_Reserved_Length = 0;
            UK_Inf_Location = 0;
            BAK_UK_Inf_Location = 0;
            UK_Inf_Offset = 0;
            Num_of_UK = 0;
            MKB_RO_Location = 0;
            BAK_MKB_RO_Location = 0;
            MKB_RO_Reserved_Length = 0;
            MKB_RW_Location = 0;
            BAK_MKB_RW_Location = 0;
            MKB_RW_Reserved_Length = 0;
            SKF_Location = 0;
            BAK_SKF_Location = 0;
            Num_of_SKB = 0;
            SKB1_Location = 0;
            BAK_SKB1_Location = 0;
            SKB1_Reserved_Length = 0;
            SKB2_Location = 0;
            BAK_SKB2_Location = 0;
            SKB2_Reserved_Length = 0;
            SKB3_Location = 0;
            BAK_SKB3_Location = 0;
            SKB3_Reserved_Length = 0;
            SKB4_Location = 0;
            BAK_SKB4_Location = 0;
            SKB4_Reserved_Length = 0;
            SKB5_Location = 0;
            BAK_SKB5_Location = 0;
            SKB5_Reserved_Length = 0;
            SKB6_Location = 0;
            BAK_SKB6_Location = 0;
            SKB6_Reserved_Length = 0;

        }

    }

}
