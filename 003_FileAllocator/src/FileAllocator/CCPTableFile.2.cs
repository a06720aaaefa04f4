using System;
using System.Collections;
using System.Runtime.InteropServices;
using MuxCommon;

namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイル作成クラス
    /// </summary>
    public partial class CCPTableFile : CBinFile
    {
        #region コンストラクタ

        /// <summary>
        /// クラスのインスタンスを初期化する
        /// </summary>
        public CCPTableFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            this.m_exts = new ArrayList();
            // no digest file: the digest is kept in m_byDigest only
            this.SetHashPath("");
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// CPテーブルファイルを作成する
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CreateFile()
        {
            return this.ReportNotImplemented("CCPTableFile", "CreateFile");
        }

        #endregion

        #region privateメソッド

        // Each location is the PSN of the AACS file (false: AACS, true: its backup).
        private uint GetCHTLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetCHTLocation");
        }

        private uint GetContentCertLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetContentCertLocation");
        }

        private uint GetCRLLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetCRLLocation");
        }

        private uint GetUKInfLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetUKInfLocation");
        }

        private uint GetMKB_ROLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetMKB_ROLocation");
        }

        private uint GetMKB_RWLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetMKB_RWLocation");
        }

        private uint GetSegmentKeyLocation(bool back)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetSegmentKeyLocation");
        }

        private uint GetSKBLocation(bool back, int n)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetSKBLocation");
        }

        // Each reserved length is the size of the file in sectors.
        private uint GetCRLReservedLength()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetCRLReservedLength");
        }

        private uint GetMKB_ROReservedLength()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetMKB_ROReservedLength");
        }

        private uint GetMKB_RWReservedLength()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetMKB_RWReservedLength");
        }

        private uint GetSKBReserveLength(int n)
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetSKBReserveLength");
        }

        private uint GetUKInfOffset()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetUKInfOffset");
        }

        private uint GetSKBNum()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "GetSKBNum");
        }

        /// <summary>
        /// UKInf ファイルクラスのインスタンスを作成する
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool CreateUKInfFileObject()
        {
            return this.ReportNotImplemented("CCPTableFile", "CreateUKInfFileObject");
        }

        /// <summary>
        /// CCI ファイルリストを作成する (null: CCI ファイル無し)
        /// </summary>
        private ArrayList MakeCciFileList()
        {
            throw FileAllocatorUtility.NotImplemented("CCPTableFile", "MakeCciFileList");
        }

        /// <summary>
        /// 暗号化エントリ(16バイト)を書き出す
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool WriteEncEntry(CCPEncryption encInf)
        {
            return this.ReportNotImplemented("CCPTableFile", "WriteEncEntry");
        }

        #endregion
    }
}
