using System;
using System.Collections;
using MuxCommon;

namespace FileAllocator
{
	// ファイル割り当てスレッドクラス
	public partial class CAllocateThread : CMuxBase
	{
		// FS設定XMLを読み込み、チェックする
		private bool CheckFsXml()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CheckFsXml" );
		}

		// FS設定XMLから割り当て情報を取得する
		private bool GetInfoFromFsXml()
		{
			return this.ReportNotImplemented( "CAllocateThread", "GetInfoFromFsXml" );
		}

		// 物理ファイル構成のファイルIDが論理ファイル構成と一致するかチェックする
		private bool CheckPhisicalFileID()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CheckPhisicalFileID" );
		}

		// ファイルグループを Group_ID 順に並べた CGroupSortItem のリスト（エラー時 null）
		private ArrayList SortGroupID()
		{
			this.ReportNotImplemented( "CAllocateThread", "SortGroupID" );
			return null;
		}

		// CP情報を取得する（SonyCMF用）
		private bool SetCPInfoSonyCMF()
		{
			return this.ReportNotImplemented( "CAllocateThread", "SetCPInfoSonyCMF" );
		}

		// CP情報を取得する（BD CMF用）
		private bool SetCPInfoBDCMF()
		{
			return this.ReportNotImplemented( "CAllocateThread", "SetCPInfoBDCMF" );
		}

		// CPS_Unit_Noの重複チェック（SonyCMF用）
		private bool CheckCPSUnitNoSonyCMF()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CheckCPSUnitNoSonyCMF" );
		}

		// CPS_Unit_Noの重複チェック（BD CMF用）
		private bool CheckCPSUnitNoBDCMF()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CheckCPSUnitNoBDCMF" );
		}

		// ストリームファイルのクリップ情報を設定する
		private bool SetClipFileInfo()
		{
			return this.ReportNotImplemented( "CAllocateThread", "SetClipFileInfo" );
		}

		// コンテンツハッシュテーブルファイルを作成する
		private bool CreateContentHashFile()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CreateContentHashFile" );
		}

		// BDP用IMFをコピーする
		private bool CopyBdpImf()
		{
			return this.ReportNotImplemented( "CAllocateThread", "CopyBdpImf" );
		}
	}
}
