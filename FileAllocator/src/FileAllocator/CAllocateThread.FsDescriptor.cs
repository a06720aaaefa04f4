/*
 * Reads the FS descriptor XML into the typed NewDataSet and turns it into allocator state: volume,
 * logical directories and files, CP information, physical layout, layer break and CPS data.
 * CheckFsXml must succeed first, because every later step reads row 0 of the tables it requires.
 * Content errors go through XmlError, which fills m_pError, calls SetErrorInfo and returns false.
 * The other helpers check physical file IDs against logical ones, order the file groups, fill CP
 * info for each CMF type, match CPS unit numbers to CCI files, load clip IMF data, size the
 * content hash and certificate files, and copy BDP IMF folders.
 */
using System;
using System.Collections;
using System.IO;
using MuxCommon;

namespace FileAllocator
{
	// ファイル割り当てスレッドクラス
	public partial class CAllocateThread : CMuxBase
	{
		// FS設定XMLを読み込み、チェックする
		private bool CheckFsXml()
		{
			// A new data set is created on each call, so a failed read keeps no rows from an
			// earlier descriptor.
			m_pFsDescriptor = new NewDataSet();
			try
			{
				m_pFsDescriptor.ReadXml( m_pFSDescriptorXml );
			}
			catch ( Exception err )
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_INVALID_FS_DESCRIPTOR_XML, this, err.Message );
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}
			// 最初の1行だけを読む表は、1行以上なければならない
			string pMissing = null;
			// The else-if chain stops at the first empty table, so only one missing table is
			// named.
			if ( m_pFsDescriptor.FSDescriptor.Rows.Count == 0 )
				pMissing = "FSDescriptor";
			else if ( m_pFsDescriptor.Volume.Rows.Count == 0 )
				pMissing = "Volume";
			else if ( m_pFsDescriptor.Logical_dir_struct.Rows.Count == 0 )
				pMissing = "Logical_dir_struct";
			else if ( m_pFsDescriptor.Physical_dir_struct.Rows.Count == 0 )
				pMissing = "Physical_dir_struct";
			else if ( m_pFsDescriptor.FS_OutputFilename.Rows.Count == 0 )
				pMissing = "FS_OutputFilename";
			if ( pMissing != null )
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_INVALID_FS_DESCRIPTOR_XML, this, String.Format( "Not found <{0}>.", pMissing ) );
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}
			return true;
		}

		// FS設定XMLから割り当て情報を取得する
		private bool GetInfoFromFsXml()
		{
			try
			{
				// Each step returns false on its own failure, and the chain stops there, so later
				// steps never run on partial data.
				if ( !SetVolumeInfo() )
					return false;
				SetCommonDataTime();
				if ( !SetLogicalDirStruct() )
					return false;
				// CP_Info に BDCMF_CP_Info があれば BD CMF、なければ SonyCMF
				if ( m_pFsDescriptor.CP_Info.Count != 0 && m_pFsDescriptor.CP_Info[0].GetBDCMF_CP_InfoRows().Length != 0 )
					m_pAllocator.CMFType = 2;
				if ( !SetCPInfo() )
					return false;
				if ( !SetPhysicalDirStruct() )
					return false;
				// ミラー位置はレイヤーブレイクより先に決める（SetLayerBreak が IsMirrorSpec を写す）
				if ( !SetMetadataMirrorPos() )
					return false;
				if ( !SetLayerBreak() )
					return false;
				if ( !SetSeamlessConUnit() )
					return false;
				return SetCPSFileInfo();
			}
			catch ( MuxApplicationException err )
			{
				SetErrorInfo( err );
				return false;
			}
			catch ( Exception err )
			{
				// 型付きの値が欠けている、数値でないなど
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, err.Message );
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}
		}

		// 論理ファイル構成（ディレクトリとファイル）をアロケータに登録する
		private bool SetLogicalDirStruct()
		{
			NewDataSet.directoryRow[] pDirRows = m_pFsDescriptor.Logical_dir_struct[ 0 ].GetdirectoryRows();
			for ( int i = 0; i < pDirRows.Length; ++i )
			{
				// 親ディレクトリは先に書かれていなければならない（0 はルート）
				CAllocationDirectory pDir = m_pAllocator.AddLogicalDirectory( pDirRows[ i ].Parent_Dir_ID, pDirRows[ i ].Dir_ID, pDirRows[ i ].Name );
				if ( pDir == null )
					return XmlError( String.Format( "Undefined Parent_Dir_ID({0}) in <Logical_dir_struct>.", pDirRows[ i ].Parent_Dir_ID ) );

				// ディレクトリの属性はファイルを追加する前に付ける
				string pPath = pDir.PathInImage.ToUpper();
				pDir.IsStreamDirectory = ( pPath == "\\BDMV\\STREAM" );
				pDir.IsAACSDirectory = ( pPath == "\\AACS" || pPath == "\\AACS\\DUPLICATE" );
				pDir.IsCertDirectory = ( pPath == "\\CERTIFICATE" );
				pDir.IsBackUpDirectory = ( pPath == "\\AACS\\DUPLICATE" || pPath == "\\BDMV\\BACKUP" || pPath == "\\CERTIFICATE\\BACKUP" );

				NewDataSet.File_entryRow[] pEntryRows = pDirRows[ i ].GetFile_entryRows();
				for ( int j = 0; j < pEntryRows.Length; ++j )
				{
					// The first missing source file aborts the step, while the directories and
					// files added before it stay registered.
					if ( !File.Exists( pEntryRows[ j ].Sourcepath ) )
						return XmlError( String.Format( "Source file not found. FileID={0} Sourcepath={1}", pEntryRows[ j ].File_ID, pEntryRows[ j ].Sourcepath ) );
					// IMFフォルダは絶対パスで渡す（IMFData の \ 区切りのパスは、相対パスだと MONO_IOMAP で見つからない）
					m_pAllocator.AddLogicalFile( pDirRows[ i ].Dir_ID, pEntryRows[ j ].File_ID, pEntryRows[ j ].Name, pEntryRows[ j ].Sourcepath,
						pEntryRows[ j ].IMF_folder == null ? null : Path.GetFullPath( pEntryRows[ j ].IMF_folder ) );
				}
			}
			return true;
		}

		// FS設定XMLの内容の誤りを通知する（常に false）
		private bool XmlError( string pMessage )
		{
			m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, pMessage );
			SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
			return false;
		}

		// 物理ファイル構成のファイルIDが論理ファイル構成と一致するかチェックする
		private bool CheckPhisicalFileID()
		{
			// 論理ファイル構成のID（10進文字列）と物理ファイル構成のIDを昇順に並べる
			CFileIDCompare pCompare = new CFileIDCompare();
			ArrayList pLogicalIDs = new ArrayList();
			m_pAllocator.VolumeManager.GetLogicalFileIDs( pLogicalIDs );
			pLogicalIDs.Sort( pCompare );

			ArrayList pPhysicalIDs = new ArrayList();
			NewDataSet.Physical_dir_structRow pPhysical = m_pFsDescriptor.Physical_dir_struct[ 0 ];
			foreach ( NewDataSet.Sequence_unitRow pSeqUnit in pPhysical.GetSequence_unitRows() )
				foreach ( NewDataSet.Sequence_File_IDRow pRow in pSeqUnit.GetSequence_File_IDRows() )
					pPhysicalIDs.Add( pRow.Sequence_File_ID_text );
			foreach ( NewDataSet.Interleaved_unitRow pInvUnit in pPhysical.GetInterleaved_unitRows() )
				foreach ( NewDataSet.Interleaved_File_IDRow pRow in pInvUnit.GetInterleaved_File_IDRows() )
					pPhysicalIDs.Add( pRow.Interleaved_File_ID_text );
			pPhysicalIDs.Sort( pCompare );

			// 物理側のIDは重複せず、すべて論理側にある
			for ( int i = 0; i < pPhysicalIDs.Count; ++i )
			{
				// Because the list is sorted, comparing with the previous entry finds every
				// repeat; for example, IDs 3, 5, 5 fail at the second 5.
				uint nID = (uint)pPhysicalIDs[ i ];
				if ( i > 0 && nID == (uint)pPhysicalIDs[ i - 1 ] )
					return XmlError( String.Format( "FileID({0}) is given twice in <Physical_dir_struct>.", nID ) );
				if ( pLogicalIDs.BinarySearch( nID, pCompare ) < 0 )
					return XmlError( String.Format( "Undefined FileID({0}) in <Logical_dir_struct>.", nID ) );
			}
			// 論理側のファイルはすべて物理側にある
			for ( int i = 0; i < pLogicalIDs.Count; ++i )
			{
				if ( pPhysicalIDs.BinarySearch( pLogicalIDs[ i ], pCompare ) < 0 )
					return XmlError( String.Format( "FileID({0}) is not in <Physical_dir_struct>.", pLogicalIDs[ i ] ) );
			}
			return true;
		}

		// ファイルグループを Group_ID 順に並べた CGroupSortItem のリスト（エラー時 null）
		private ArrayList SortGroupID()
		{
			ArrayList pList = new ArrayList();
			NewDataSet.Physical_dir_structRow pPhysical = m_pFsDescriptor.Physical_dir_struct[ 0 ];
			// Group_ID は全ユニットにあるか、どれにもない（CheckGroupSeqID で確認済み）
			bool bGroupID = false;
			foreach ( NewDataSet.Sequence_unitRow pSeqUnit in pPhysical.GetSequence_unitRows() )
			{
				bGroupID = !pSeqUnit.IsGroup_IDNull();
				pList.Add( new CGroupSortItem( 0, pSeqUnit, bGroupID ? pSeqUnit.Group_ID : 0 ) );
			}
			foreach ( NewDataSet.Interleaved_unitRow pInvUnit in pPhysical.GetInterleaved_unitRows() )
			{
				bGroupID = !pInvUnit.IsGroup_IDNull();
				pList.Add( new CGroupSortItem( 1, pInvUnit, bGroupID ? pInvUnit.Group_ID : 0 ) );
			}
			// Group_ID がなければ Sequence_unit、Interleaved_unit の順のまま
			if ( !bGroupID )
				return pList;

			pList.Sort( new CGroupIDCompareClass() );
			// After sorting, equal Group_ID values are adjacent; for example, groups 1, 2, 2 fail
			// at the second 2, and null is returned after the error is recorded.
			for ( int i = 1; i < pList.Count; ++i )
			{
				int nGroup = ( pList[ i ] as CGroupSortItem ).m_nGroup;
				if ( nGroup == ( pList[ i - 1 ] as CGroupSortItem ).m_nGroup )
				{
					XmlError( String.Format( "Group_ID overlaps. ID={0}", nGroup ) );
					return null;
				}
			}
			return pList;
		}

		// CP情報を取得する（SonyCMF用）
		private bool SetCPInfoSonyCMF()
		{
			// CpInfo is replaced before any check, so even an early return leaves a non-null,
			// not-yet-valid object that later steps test through IsValid.
			CCPInfoSonyCMF pCpInfo = new CCPInfoSonyCMF();
			m_pAllocator.CpInfo = pCpInfo;
			// CP_Info/SonyCMF_CP_Info がなければCP情報は無効のまま
			if ( m_pFsDescriptor.CP_Info.Count == 0 || m_pFsDescriptor.CP_Info[0].GetSonyCMF_CP_InfoRows().Length == 0 )
				return true;
			NewDataSet.SonyCMF_CP_InfoRow pRow = m_pFsDescriptor.CP_Info[0].GetSonyCMF_CP_InfoRows()[0];
			// ディスク固有鍵は16バイトまでの16進文字列（CPテーブルの16バイトに書く）
			string pUniqueID = ( pRow.Unique_ID == null ) ? "" : pRow.Unique_ID;
			// Thirty-two hex characters make 16 bytes, so a 34-character string is rejected.
			if ( !FileAllocatorUtility.IsHexString( pUniqueID ) || pUniqueID.Length > 32 )
				return XmlError( String.Format( "<Unique_ID> is not a hex string of up to 16 bytes. Unique_ID={0}", pUniqueID ) );
			// CPテーブルの出力先（なければ空文字列）
			NewDataSet.SonyCMF_FilenameRow[] pNames = m_pFsDescriptor.FS_OutputFilename[0].GetSonyCMF_FilenameRows();
			pCpInfo.CpTblPath = ( pNames.Length != 0 ) ? pNames[0].CP_TBL : "";
			pCpInfo.CpTblPath0 = ( pNames.Length != 0 ) ? pNames[0].CP_TBL_0 : "";
			pCpInfo.CpTblPath1 = ( pNames.Length != 0 ) ? pNames[0].CP_TBL_1 : "";
			pCpInfo.Version = ( pRow.Version == null ) ? "" : pRow.Version;
			pCpInfo.UniqueID = pUniqueID;
			// Optional fields are copied only when present; otherwise the defaults of
			// CCPInfoSonyCMF stay.
			if ( !pRow.IsBCA_FlagNull() )
				pCpInfo.BCAFlag = pRow.BCA_Flag;
			if ( !pRow.IsCP_modeNull() )
				pCpInfo.CpMode = pRow.CP_mode;
			if ( !pRow.IsRegion_CodeNull() )
				pCpInfo.RegionCode = pRow.Region_Code;
			if ( !pRow.IsLayer_SizeNull() )
				pCpInfo.LayerSize = pRow.Layer_Size;
			pCpInfo.BusEncryptionEnabled = CStaff.GetBusEncryptionEnabled( m_pFsDescriptor );
			// IsValid is set last, after every field has been filled.
			pCpInfo.IsValid = true;
			return true;
		}

		// CP情報を取得する（BD CMF用）
		private bool SetCPInfoBDCMF()
		{
			// As in the SonyCMF case, the new object is installed first and stays invalid when the
			// XML has no BD-CMF row.
			CCPInfoBDCMF pCPInfo = new CCPInfoBDCMF();
			m_pAllocator.CpInfo = pCPInfo;
			// CP_Info/BDCMF_CP_Info がなければCP情報は無効のまま
			if ( m_pFsDescriptor.CP_Info.Count == 0 || m_pFsDescriptor.CP_Info[0].GetBDCMF_CP_InfoRows().Length == 0 )
				return true;
			NewDataSet.BDCMF_CP_InfoRow pRow = m_pFsDescriptor.CP_Info[0].GetBDCMF_CP_InfoRows()[0];
			pCPInfo.CMFVersion = pRow.CMF_Version;
			pCPInfo.CMFType = pRow.CMF_Type;
			pCPInfo.BusEncryptionEnabled = CStaff.GetBusEncryptionEnabled( m_pFsDescriptor );
			pCPInfo.IsValid = true;
			return true;
		}

		// CPS_Unit_Noの重複チェック（SonyCMF用）
		private bool CheckCPSUnitNoSonyCMF()
		{
			// CP情報が無効ならCPSファイルはない
			if ( !m_pAllocator.CpInfo.IsValid )
				return true;
			NewDataSet.CPS_FileRow[] pFileRows = m_pFsDescriptor.CP_Info[0].GetSonyCMF_CP_InfoRows()[0].GetCPS_FileRows();
			ArrayList pCciFiles = FileAllocatorUtility.MakeCciFileList( m_pAllocator.GetPhysicalFileList() );
			for ( int i = 0; i < pFileRows.Length; ++i )
			{
				// 1つのファイルの CPS_Unit_No は1つだけ
				for ( int j = 0; j < i; ++j )
				{
					if ( pFileRows[ j ].FileID == pFileRows[ i ].FileID )
						return XmlError( String.Format( "CPS_Unit_No is given twice for the file. FileID={0}", pFileRows[ i ].FileID ) );
				}
				// CPS_Unit_No（0 は CPS Unit なし）には AACS ディレクトリの CCI ファイルがある
				ushort nUnitNo = pFileRows[ i ].CPS_Unit_No;
				// Unit 0 needs no CCI file. A null CCI list means there are none, so any non-zero
				// unit then fails.
				bool bFound = ( nUnitNo == 0 );
				for ( int j = 0; pCciFiles != null && j < pCciFiles.Count; ++j )
					bFound |= ( ( pCciFiles[ j ] as CAllocationFile ).CpsUnitNo == nUnitNo );
				if ( !bFound )
					return XmlError( String.Format( "No CCI file of the CPS unit. FileID={0} CPS_Unit_No={1}", pFileRows[ i ].FileID, nUnitNo ) );
			}
			return true;
		}

		// CPS_Unit_Noの重複チェック（BD CMF用）
		private bool CheckCPSUnitNoBDCMF()
		{
			if ( !m_pAllocator.CpInfo.IsValid )
				return true;
			// BD-CMFファイルでクリップに付いた CPS_Unit_No には AACS ディレクトリの CCI ファイルがある
			ArrayList pFiles = m_pAllocator.GetPhysicalFileList();
			ArrayList pCciFiles = FileAllocatorUtility.MakeCciFileList( pFiles );
			foreach ( CAllocationFile pClip in pFiles )
			{
				// Files that are not stream files, and clips of unit 0, pass without a CCI file;
				// for example, a clip of unit 3 passes only if some CCI file has CpsUnitNo 3.
				bool bFound = ( !pClip.IsStreamFile || pClip.CpsUnitNo == 0 );
				for ( int j = 0; pCciFiles != null && j < pCciFiles.Count; ++j )
					bFound |= ( ( pCciFiles[ j ] as CAllocationFile ).CpsUnitNo == pClip.CpsUnitNo );
				if ( !bFound )
				{
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, String.Format( "No CCI file of the CPS unit in the AACS directory. FileID={0} CPS_Unit_No={1}", pClip.FileId, pClip.CpsUnitNo ) );
					SetErrorInfo( MuxStatusCode.STS_PRI_LOC_FILEALO, m_pError.GetErrorList() );
					return false;
				}
			}
			return true;
		}

		// ストリームファイルのクリップ情報を設定する
		private bool SetClipFileInfo()
		{
			ArrayList pFiles = m_pAllocator.GetPhysicalFileList();
			for ( int i = 0; i < pFiles.Count; ++i )
			{
				CAllocationFile pFile = pFiles[ i ] as CAllocationFile;
				if ( !pFile.IsStreamFile )
					continue;
				// SetClips のクリップ情報をクリップ名で対応付ける。PTSレイヤーブレイクのクリップには
				// 表示時刻が要る
				if ( m_clips != null )
					foreach ( CLPI pClip in m_clips )
						if ( pClip != null && String.Compare( pClip.clipName, Path.GetFileNameWithoutExtension( pFile.FileName ), true ) == 0 )
							pFile.CLPI = pClip;
				CLayerBreak pBreak = m_pAllocator.LayerBreak;
				CLPI pClpi = pFile.ClipFileInfo.m_clpi;
				// The test reads ClipFileInfo.m_clpi, so it sees whatever CLPI the file holds
				// after the matching above.
				if ( pBreak != null && pBreak.LayerOver && pBreak.LayerBreak_FileId == pFile.FileId
					&& ( pClpi == null || pClpi.stcSequenceInfo == null || pClpi.stcSequenceInfo.Length == 0 ) )
				{
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_LAYER_BREAK_FAIL, this, String.Format( "PTS LayerBreak: No CLPI data (CFileAllocator.SetClips) for the clip. File={0}", pFile.PathInImage ) );
					SetErrorInfo( MuxStatusCode.STS_FAIL_ALLOCATE_XML, m_pError.GetErrorList() );
					return false;
				}
				// Sequential（通常、BS）のクリップはIMFフォルダなしでよい。Interleave のクリップは
				// IMFフォルダのアライメントとCPIを読むので、IMFフォルダが要る
				if ( pFile.ImfFolder == null && ( pFile.GroupType == 1 || pFile.GroupType == 5 ) )
					continue;
				// IMFフォルダを確かめ、m2ts.ifo からレコードレートを読む（失敗すると Init がフォルダを消す）
				string pImfFolder = pFile.ImfFolder;
				if ( !pFile.Init() || pFile.RecRate == 0 )
					return XmlError( String.Format( "The IMF folder of the clip cannot be read. File={0} IMF_folder={1}", pFile.PathInImage, pImfFolder ) );
			}
			return true;
		}

		// コンテンツハッシュテーブルファイルを作成する
		private bool CreateContentHashFile()
		{
			// CP情報が無効ならコンテンツハッシュテーブルはない
			if ( !m_pAllocator.CpInfo.IsValid )
				return true;
			ArrayList pFiles = m_pAllocator.GetPhysicalFileList();
			CLayerBreak pBreak = m_pAllocator.LayerBreak;
			// Without a layer break there is one layer and only the layer-0 hash table and
			// certificate are required; with a break, layers 0 and 1 both are.
			int nLayers = ( pBreak == null ) ? 1 : 2;
			// AACS ディレクトリに Unit_Key_RO.inf、CCI ファイル、各レイヤのハッシュテーブルと
			// コンテンツ証明書が要る（DUPLICATE のバックアップはなくてもよい）
			string pMissing = null;
			if ( FileAllocatorUtility.FindAACSFile( pFiles, CCPInfo.UKInfFileName, false ) == null )
				pMissing = CCPInfo.UKInfFileName;
			else if ( FileAllocatorUtility.MakeCciFileList( pFiles ) == null )
				pMissing = "CPSUnit00001.cci";
			// The loop stops at the first missing file, so only one name is reported.
			for ( int nLayer = 0; pMissing == null && nLayer < nLayers; ++nLayer )
			{
				if ( FileAllocatorUtility.FindAACSFile( pFiles, CCPInfo.CHTFileName( nLayer ), false ) == null )
					pMissing = CCPInfo.CHTFileName( nLayer );
				else if ( FileAllocatorUtility.FindAACSFile( pFiles, CCPInfo.ContentCertFileName( nLayer ), false ) == null )
					pMissing = CCPInfo.ContentCertFileName( nLayer );
			}
			if ( pMissing != null )
				return XmlError( String.Format( "AACS file not found. {0}", pMissing ) );

			CContentHashTable pCht = new CContentHashTable();
			pCht.SetAllocator( m_pAllocator );
			pCht.SetError( m_pError );
			if ( pBreak != null )
				pCht.SetLayerBreakFile( pBreak.LayerBreak_FileId, pBreak.LayerOver );
			// The backup IDs are 0 when no DUPLICATE copy exists, because AACSFileID returns 0 for
			// a file it cannot find.
			pCht.FileID_0 = AACSFileID( pFiles, CCPInfo.CHTFileName( 0 ), false );
			pCht.FileID_0_back = AACSFileID( pFiles, CCPInfo.CHTFileName( 0 ), true );
			if ( pBreak != null )
			{
				pCht.FileID_1 = AACSFileID( pFiles, CCPInfo.CHTFileName( 1 ), false );
				pCht.FileID_1_back = AACSFileID( pFiles, CCPInfo.CHTFileName( 1 ), true );
			}
			try
			{
				// ハッシュテーブルとコンテンツ証明書のサイズを割り当て前に決める（書き込み後に合わせ直す）
				if ( !pCht.CreateEmptyFiles() )
					return false;
				// Every AACS .cer file is resized; this extension test is case-sensitive.
				for ( int i = 0; i < pFiles.Count; ++i )
				{
					CAllocationFile pFile = pFiles[ i ] as CAllocationFile;
					if ( !pFile.IsAACSFile || String.Compare( pFile.FileExt, ".cer" ) != 0 )
						continue;
					CContentCertFile pCert = new CContentCertFile( m_pED, m_pWD );
					pCert.SetError( m_pError );
					pCert.SetPath( pFile.FilePath );
					pCert.Files = pFiles;
					pCert.AllocFile = pFile;
					// The layer-break file ID passed is 0 when there is no break.
					if ( !pCert.ResizeFile( ( pBreak == null ) ? 0 : pBreak.LayerBreak_FileId ) )
						return false;
				}
			}
			catch ( MuxApplicationException err )
			{
				SetErrorInfo( err );
				return false;
			}
			// ContentHashTable is assigned only after every step has succeeded.
			m_pAllocator.ContentHashTable = pCht;
			return true;
		}

		// AACS ディレクトリ（back: DUPLICATE）のファイルのID（なければ 0）
		private uint AACSFileID( ArrayList pFiles, string pName, bool bBack )
		{
			CAllocationFile pFile = FileAllocatorUtility.FindAACSFile( pFiles, pName, bBack );
			return ( pFile == null ) ? 0 : pFile.FileId;
		}

		// BDP用IMFをコピーする
		private bool CopyBdpImf()
		{
			// BD CMF でなければ BDP はない
			if ( m_pAllocator.CMFType != 2 )
				return true;
			string pPath = CStaff.GetBDCmfPath( m_pFsDescriptor );
			if ( pPath.Length == 0 )
				return true;
			// BD-CMFファイルが BD+ を使うとき、クリップのIMFを BD-CMFファイルの隣の BDP フォルダへコピーする
			CBDCMFFile pCMF = new CBDCMFFile( m_pED, m_pWD );
			pCMF.SetError( m_pError );
			// The file is opened only to read UseBDP and is closed at once. A failed open returns
			// false, and a file that does not use BD+ returns true.
			bool bOpen = pCMF.Open( pPath, false );
			pCMF.Close();
			if ( !bOpen || !pCMF.IsUseBDP() )
				return bOpen;
			// For example, a BD-CMF file at dir\file.xml gives the target folder dir\BDP.
			return m_pAllocator.CopyBdpImf( Path.Combine( Path.GetDirectoryName( pPath ), "BDP" ) );
		}
	}
}
