/*
 * Runs the file-allocation pipeline for one disc image on a worker thread and reports progress,
 * abort and end status through an FSComp.CNotice. Callers set up the object with the setters
 * first; SetError and SetNotice must succeed before ThreadProc, because ThreadProc and the steps
 * use m_pError and m_pNotice without null checks. ThreadProc fills a table of eleven step
 * delegates and runs them in order. The first step builds the CAllocator and loads descriptor data
 * into it, and the later steps use that allocator to write the output files. Each step records
 * failures in the shared CErrorDetail, reports them through SetErrorInfo and returns false, which
 * stops the pipeline.
 */
using System;
using System.Data;
using System.Collections;
using MuxCommon;

namespace FileAllocator
{
	// ファイル割り当てスレッドクラス
	public partial class CAllocateThread : CMuxBase
	{
		// エラー情報格納クラス（各関数内で使用）
		private CErrorDetail m_pError;

		// 通知インターフェースクラス（各関数内で使用）
		private FSComp.CNotice m_pNotice;
	
		// メディア割り当てクラス（各関数内で使用）
		private CAllocator m_pAllocator;

		//Dvdrom.fs.temp.xmlパス名
		private string m_pFSDescriptorXml;

		//ドライブ種別
		private MuxDriveType m_driveType;

		//CLIPのラップ級クラス
		private MuxCommon.CLPI[] m_clips;



		//MUX制御XML
		private string m_pUdfXml;

		// XMLデータセット
		private NewDataSet m_pFsDescriptor;

		// セームレス接続クラス（各関数内で使用）
		private CSeamlessConUnit m_pScUnit;

		// デリゲート
		private ErrorDelegate  m_pED;
		/// <summary>
		/// The error and warning delegates are kept so the CAllocator and CBDCMFChecker created
		/// later report through the same callbacks as this thread.
		/// </summary>
		private WarningDelegate m_pWD;

		// 各アロケート用関数ポインタテーブル
		public delegate bool AllocateProc();
		/// <summary>
		/// Filled by ThreadProc; index order is execution order, so inserting a step means shifting
		/// the indexes and growing the array size together.
		/// </summary>
		public AllocateProc[] m_pFuncTbl;


		// コンストラクタ
		public CAllocateThread(ErrorDelegate pED, WarningDelegate pWD) : base(pED, pWD)
		{
			// Every reference starts null and the drive type defaults to DRIVE_DLBD until
			// SetDriveType is called.
			m_pError = null;
			m_pNotice = null;
			m_pAllocator = null;
			m_pFSDescriptorXml = null;
			m_driveType = MuxDriveType.DRIVE_DLBD;
			m_clips = null;
			m_pUdfXml = null;
			m_pFsDescriptor = null;
			m_pScUnit = null;
			m_pED = pED;
			m_pWD = pWD;
			
		}

		// エラー情報格納クラスのセット
		public bool SetError( CErrorDetail pError )
		{
			bool bRet;

			// A null argument is rejected with false and any previously stored error holder is
			// kept.
			if ( pError != null )
			{
				m_pError = pError;
				bRet = true;
			}
			else
				bRet = false;

			return bRet;
		}

		// 通知インターフェースクラスのセット
		public bool SetNotice( FSComp.CNotice pNotice )
		{
			bool bRet;

			if ( pNotice != null )
			{
				m_pNotice = pNotice;
				bRet = true;
			}
			else
				bRet = false;

			return bRet;
		}

		// FS設定XMLファイルのセット
		public bool SetFilePath(
			string			pFsDescriptorXml,//FS設定XMLファイルのパス
			string			pUdfXml			 //MUX制御XMLのパス
		)
		{
			bool bRet;

			// Both paths are required together; if either is null neither is stored, so the pair
			// can't be left half-updated.
			if ((pFsDescriptorXml != null) && (pUdfXml != null) )
			{
				m_pFSDescriptorXml = pFsDescriptorXml;
				m_pUdfXml = pUdfXml;
				bRet = true;
			}
			else
				bRet = false;

			return bRet;
		}



		// ドライブタイプのセット
		public void SetDriveType(MuxDriveType type)
		{
			m_driveType = type;
		}

		// CLIP配列のセット
		public void SetClips(MuxCommon.CLPI[] clips)
		{
			// The array reference is stored as given, with no null check.
			m_clips = clips;
		}



		// スレッド処理メソッド
		public  void ThreadProc()
		{
			// 各関数コールの戻り値を参照する配列を生成する
			int nMapping = 0;
			try
			{
				// nMapping counts the delegates assigned; on the normal path it ends at 11, so the
				// loop below runs every step, and an exception returns before the loop.
				m_pFuncTbl = new AllocateProc[ 11 ];
				m_pFuncTbl[0] = new AllocateProc( this.SetAllocationInfo );
				nMapping = 1;

				m_pFuncTbl[1] = new AllocateProc( this.CreateContentHashFile );
				nMapping = 2;

				m_pFuncTbl[2] = new AllocateProc( this.Allocate );
				nMapping = 3;
				
				m_pFuncTbl[3] = new AllocateProc( this.CreateMapFile );
				nMapping = 4;
				
				m_pFuncTbl[4] = new AllocateProc( this.CreatePicFile );
				nMapping = 5;
				
				m_pFuncTbl[5] = new AllocateProc( this.CreateCPTableFile );
				nMapping = 6;

				m_pFuncTbl[6] = new AllocateProc( this.CreateBDCMFFile );
				nMapping = 7;
				
				m_pFuncTbl[7] = new AllocateProc( this.CreateFAIFile );
				nMapping = 8;

				m_pFuncTbl[8] = new AllocateProc( this.CreateUCDFile );
				nMapping = 9;

				m_pFuncTbl[9] = new AllocateProc(this.CopyBdpImf);
				nMapping = 10;

				m_pFuncTbl[10] = new AllocateProc( this.CreateUdfXml );
				nMapping = 11;
			}
			catch( Exception err )
			{
				// Construction failure is reported through the error holder and notice, so both
				// must already be set.
				m_pError.SetExceptionError( err.Message );
				m_pNotice.End();
				m_pNotice.EndNotice( (int)FSComp.CNotice.EndNo.TERMINATE );	// 異常終了
				return;
			}
			// nProgress numbers the first five steps 1 to 5 for ProgressNotice.
			int nProgress = 1;

			// Progress phase 1 covers the main steps; CreateCPTableFile and CreateUCDFile switch
			// to phases 2 and 3 only when they will produce output.
			m_pNotice.SetProgNo(1);

			// 各処理(テーブル内の編集関数)の実行
			for ( int i = 0; i < nMapping; i++ )
			{
				// 関数の戻り値が異常終了だった場合
				if ( !m_pFuncTbl[i]() )
				{ 
					// A step that returns false is expected to have recorded its own error
					// already; here the run just ends with TERMINATE.
					m_pNotice.End();
					m_pNotice.EndNotice( (int)FSComp.CNotice.EndNo.TERMINATE );	// 異常終了
					return;
				}
				// 中断要求があった場合
				if ( m_pNotice.IsAborted() )
				{
					// Abort is checked only between steps, so a running step finishes before the
					// abort takes effect; -1f and the current error path go with the status.
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_ABORTED, this );
					SetErrorInfo( MuxStatusCode.ERR_IM_ALLOCATION_ABORTED, m_pError.GetErrorList(), -1f, m_pError.GetErrorPath() );
					m_pNotice.End();
					m_pNotice.EndNotice( (int)FSComp.CNotice.EndNo.ABORTED );	// 中断終了
					return;
				}
				// Only steps 0 to 4 (SetAllocationInfo through CreatePicFile) report progress. For
				// example, after Allocate (i=2) nProgress is 3, so 3 of 5 is sent.
				if(i<=4)
				{
					m_pNotice.ProgressNotice((uint)nProgress,5);
					nProgress++;
				}
			}
			// Reached only after every step returned true with no abort.
			m_pNotice.End();
			m_pNotice.EndNotice( (int)FSComp.CNotice.EndNo.NORMAL );	// 正常終了
		}

		// ファイル単位の進捗通知
		public void ProgressNoticeFile(Byte byLayer, uint dividend, uint divisor, String pFileName)
		{
			// Passes per-file progress straight through to the notice object.
			m_pNotice.ProgressNoticeFile(byLayer, dividend, divisor, pFileName);
		}

		// 中止フラグ取得関数
		public bool IsAborted()
		{
			// Reads the abort flag from the notice object, so the notice must be set.
			return m_pNotice.IsAborted();
		}

		// 割り当て情報セットメソッド
		private bool SetAllocationInfo()
		{
			// The FS XML check runs before any allocator exists; on failure nothing is created.
			if ( !CheckFsXml() )
				return false;

			// アロケータクラスの生成とフィールド変数セット
			m_pAllocator = new CAllocator(m_pED, m_pWD);
			if ( m_pAllocator == null )
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_MEMORY_ALLOC_FAIL, this ); 
				SetErrorInfo( MuxStatusCode.ERR_IM_MEMORY_ALLOCATION, m_pError.GetErrorList() );
				return false;
			}
			// The allocator must get the shared error holder, the drive type and a back reference
			// to this thread before GetInfoFromFsXml. The helper setters below (SetVolumeInfo,
			// SetLayerBreak, SetCPSFileInfo and others) call into m_pAllocator.
			m_pAllocator.SetError( m_pError );
			m_pAllocator.SetDriveType( this.m_driveType );
			m_pAllocator.SetAlocateThread( this );


			// FS設定XMLから情報取得
			if ( !GetInfoFromFsXml() )
				return false;

			// アロケータにセームレス接続情報を登録する
			m_pAllocator.SetSeamlessConUnit( m_pScUnit );

			// アロケータにMAXレイヤサイズをセットする。
			NewDataSet.Layer_InfoDataTable pLayerInfo = m_pFsDescriptor.Layer_Info;
			// MaxLayerEcc comes from the first Layer_Info row; with no rows it is set to 0.
			if ( pLayerInfo.Rows.Count > 0 )
				m_pAllocator.MaxLayerEcc = pLayerInfo[ 0 ].Layer_max_size;
			else
				m_pAllocator.MaxLayerEcc = 0;

			return true;
		}
		// 割り当て管理情報生成・ファイル割り当てを実施
		private bool Allocate()
		{
			try
			{
				// MuxApplicationException is turned into error info and a false result; any other
				// exception type goes up to the caller.
				if ( !m_pAllocator.Allocate() )
					return false;
			}
			catch ( MuxApplicationException err )
			{
				SetErrorInfo( err );
				return false;
			}
			return true;
		}

		// 割り当てマップファイル生成
		private bool CreateMapFile()
		{
			// Output file names always come from the first FS_OutputFilename row.
			return m_pAllocator.CreateFileAddrMapFile( m_pFsDescriptor.FS_OutputFilename[0].File_addr_map );
		}

		// PIC情報ファイル生成
		private bool CreatePicFile()
		{
			return m_pAllocator.CreatePicFile( m_pFsDescriptor.FS_OutputFilename[0].PIC_info_mux );
		}

		// CPファイル生成
		private bool CreateCPTableFile()
		{
			// A CP table is written only when CP info is valid and CMFType is 1; otherwise the
			// step succeeds without output and the progress phase stays unchanged.
			if (m_pAllocator.CpInfo.IsValid)
			{
				if (m_pAllocator.CMFType == 1)	// SonyCMF
				{
					m_pNotice.SetProgNo(2);
					return m_pAllocator.CreateCPTableFile();
				}
			}
			return true;
		}

		/// <summary>
		/// The BD CMF output path is resolved from the descriptor by CStaff.
		/// </summary>
		private bool  CreateBDCMFFile()
		{
			return m_pAllocator.CreateBDCMFFile( CStaff.GetBDCmfPath( m_pFsDescriptor ) );
		}

		private bool  CreateFAIFile()
		{
			return m_pAllocator.CreateFAIFile( CStaff.GetBDCmfFaiPath( m_pFsDescriptor ) );
		}

		// UCDファイル生成
		private bool CreateUCDFile()
		{
			// Three UCD paths are resolved: index -1 for the single-volume file, 0 and 1 for the
			// per-layer files. Progress phase 3 is selected only when the paths that apply are
			// non-empty. For CMFType 1 with a layer break, both per-layer paths must be set;
			// otherwise the single path must be set. The allocator's CreateUCDFile is called in
			// every case, with strAddr passed in two positions.
			String strAddr = CStaff.GetUCDPath( m_pFsDescriptor, -1 );
			String strAddr0;
			String strAddr1;
			strAddr0 = CStaff.GetUCDPath( m_pFsDescriptor, 0 );
			strAddr1 = CStaff.GetUCDPath( m_pFsDescriptor, 1 );
			if ( m_pAllocator.CMFType == 1 )	// SonyCMF
			{
				if ( m_pFsDescriptor.Layer_break.Count != 0 )
				{
					if ( strAddr0.Length != 0 && strAddr1.Length != 0 )
						m_pNotice.SetProgNo(3);// 2層目
				}
				else
				{
					if ( strAddr.Length != 0 )
						m_pNotice.SetProgNo(3);
				}
			}
			else if ( m_pAllocator.CMFType == 2 )	// BD CMF
			{
				if ( strAddr.Length != 0 )
					m_pNotice.SetProgNo(3);
			}
			return m_pAllocator.CreateUCDFile(
				strAddr,
				strAddr0,
				strAddr1,
				strAddr
			);
		}


		// MUX制御XML生成
		private bool CreateUdfXml()
		{
			// Clears the error path so a failure here isn't reported with a path left from an
			// earlier step.
			m_pError.SetErrorPath( null );
			string strImage = m_pFsDescriptor.FS_OutputFilename[0].IMAGE;
			string strMdcImage = m_pFsDescriptor.FS_OutputFilename[0].MDC_IMAGE;
			string strImage0 = m_pFsDescriptor.FS_OutputFilename[0].IMAGE_0;
			string strMdcImage0 = m_pFsDescriptor.FS_OutputFilename[0].MDC_IMAGE_0;
			string strImage1 = m_pFsDescriptor.FS_OutputFilename[0].IMAGE_1;
			string strMdcImage1 = m_pFsDescriptor.FS_OutputFilename[0].MDC_IMAGE_1;
			// 2層ボリュームの場合
			if ( m_pFsDescriptor.Layer_break.Count != 0 )
			{
				// For a two-layer volume the per-layer names passed on are read from the same
				// IMAGE_0/1 and MDC_IMAGE_0/1 columns as above.
				strImage0 = m_pFsDescriptor.FS_OutputFilename[0].IMAGE_0;
				strMdcImage0 = m_pFsDescriptor.FS_OutputFilename[0].MDC_IMAGE_0;
				strImage1 = m_pFsDescriptor.FS_OutputFilename[0].IMAGE_1;
				strMdcImage1 = m_pFsDescriptor.FS_OutputFilename[0].MDC_IMAGE_1;
			}

			return m_pAllocator.CreateUdfXml( m_pUdfXml, strImage, strMdcImage, strImage0, strMdcImage0, strImage1, strMdcImage1 );
		}


		// Volume割り当て情報セット
		private bool SetVolumeInfo()
		{
			// Assumes at least one Volume row. The recording date is pushed only when the column
			// isn't null; otherwise the allocator keeps whatever date it has.
			NewDataSet.VolumeRow pVolume = m_pFsDescriptor.Volume[ 0 ];
			if ( pVolume.IsRecording_date_timeNull() == false )
			{
				DateTime pRecTime = pVolume.Recording_date_time;
				m_pAllocator.SetRecordingDate( pRecTime );
			}
			// Volume、VolumeSet情報の設定
			return m_pAllocator.SetVolumeInfo(
					pVolume.Volume_ID, pVolume.Volume_Set_ID, 
					pVolume.Application_ID, pVolume.Implementation_ID, pVolume.Implementation_Use,
					pVolume.Logical_Volume_ID, pVolume.File_Set_ID
			);
		}

		// CommonDateTime割り当て情報セット
		private void SetCommonDataTime()
		{
			// Common_date_time is optional; when null, CommonDate on the allocator is left
			// unchanged.
			NewDataSet.FSDescriptorRow pFSDescriptor = m_pFsDescriptor.FSDescriptor[ 0 ];
			if ( pFSDescriptor.IsCommon_date_timeNull() == false )
			{
				// CommonDateTimeの設定（メタデータの内容採用項目のデフォルト）
				DateTime pCommonTime = pFSDescriptor.Common_date_time;
				m_pAllocator.CommonDate = pCommonTime;
			}
		}



		// 物理ファイル構成情報の設定
		private bool SetPhysicalDirStruct()
		{
			// FSファイル内の物理ファイル構成に不備がないか調べる
			if ( !CheckPhisicalFileID() )
				return false;
			// The physical file ID check runs before the Group_ID/Seq_ID all-or-none check, and
			// both must pass before any group is sorted or registered.
			if ( !CheckGroupSeqID() )
				return false;

			// プレイリストファイルグループをソートする
			ArrayList pGroupPairList = SortGroupID();
			// A null list means sorting failed. Each item is a CGroupSortItem whose m_attr of 0
			// marks a Sequence_unit row, and any other value marks an Interleaved_unit row.
			if ( pGroupPairList == null )
				return false;

			// ファイルグループ単位にアロケーション管理テーブルに物理ファイル情報を登録する

			CSeqIDCompareClass pSeqCompareClass = new CSeqIDCompareClass();	//ソート方法を定義している
			for ( int i = 0; i < pGroupPairList.Count; i++ )
			{
				CGroupSortItem pGroupSortItem = pGroupPairList[i] as CGroupSortItem;

				// 単一ファイルグループの場合
				if ( pGroupSortItem.m_attr == 0 )
				{
					NewDataSet.Sequence_unitRow pSeqUnit = pGroupSortItem.m_pObject as NewDataSet.Sequence_unitRow;
					NewDataSet.Sequence_File_IDRow[] pSeqRows = pSeqUnit.GetSequence_File_IDRows();

					// Group_IDが複数存在していたときに、重なりをチェックする
					CSeqIDCompareClass.m_nAttr = 0;
					// The comparer reads the static m_nAttr, so it must be set to match the row
					// type before Array.Sort. Sorting and the overlap check run only when the
					// first row has a Seq_ID, which CheckGroupSeqID has made all-or-none per unit.
					if ( pSeqRows.Length != 0 )
					{
						if ( pSeqRows[0].IsSeq_IDNull() == false )
						{
							Array.Sort( pSeqRows, pSeqCompareClass);
							// Sequence_unit部の重なりをチェック
							if ( !SeqOverlapCheck( pSeqRows, 0 ) )
								return false;
						}
					}

					// File IDs are passed to the allocator in sorted Seq_ID order when a sort
					// happened, otherwise in XML order.
					uint[] pGroupIDs = new uint[ pSeqRows.Length ];
					pGroupIDs.Initialize();
					for ( int p = 0; p < pSeqRows.Length; p++ )
					{
						pGroupIDs[p] = pSeqRows[p].Sequence_File_ID_text;
					}
					// Seamless再生用通常ファイルグループ扱い
					Byte typeNo = 1;
					//Type属性は FSDescriptor.Physical_dir_struct.Sequence_unit.Type
					if ( pSeqUnit.IsTypeNull() == false )
					{
						// A Type of "BS", compared case-insensitively, registers the group as type
						// 5; any other or missing Type keeps type 1.
						if ( String.Compare( pSeqUnit.Type, "BS", true ) == 0 )
						{
							typeNo = 5;
						}
					}
					if ( !m_pAllocator.AddPhysicalFileGroup(typeNo, pSeqRows.Length, pGroupIDs) )
						return false;
				}
				else
				// 複数ファイルグループの場合
				{
					NewDataSet.Interleaved_unitRow pInvUnit = pGroupSortItem.m_pObject as NewDataSet.Interleaved_unitRow;
					NewDataSet.Interleaved_File_IDRow[] pInvRows = pInvUnit.GetInterleaved_File_IDRows();
					// Group_IDが複数存在していたときに、重なりをチェックする
					CSeqIDCompareClass.m_nAttr = 1;
					if ( pInvRows.Length != 0 )
					{
						if ( pInvRows[0].IsSeq_IDNull() == false )
						{
							Array.Sort( pInvRows, pSeqCompareClass );
							// Sequence_unit部の重なりをチェック
							if ( !SeqOverlapCheck( pInvRows, 1 ) )
								return false;
						}
					}

					uint[] pGroupIDs = new UInt32[ pInvRows.Length ];
					pGroupIDs.Initialize();
					for ( int p = 0; p < pInvRows.Length; p++ )
					{
						pGroupIDs[p] = pInvRows[p].Interleaved_File_ID_text;
					}
					// Seamless再生用グループタイプ
					Byte typeNo = 4;

					//Seamless 到達可能角切替ファイルグループ扱い
					if(IsSeamlessAngleChange(pInvUnit)){
						// Interleaved groups register as type 4, or as type 3 when
						// Seamless_Angle_Change is true.
						typeNo = 3;
					}

					if ( !m_pAllocator.AddPhysicalFileGroup(typeNo, pInvRows.Length, pGroupIDs) )
						return false;
				}
			}

			return true;
		}

		// グループ内のファイルIDの重複をチェックする
		private bool SeqOverlapCheck(object[] pRows, int attr)
		{
			// Expects rows sorted by Seq_ID so duplicates sit next to each other. For example,
			// Seq_IDs 1, 2, 2 fail at the third row with "ID=2"; only the first duplicate found is
			// reported. preSeqID starts at -1 so the first row never matches.
			String strErr = null;
			int preSeqID = -1;
			switch (attr)
			{
				case 0:	// Sequence_Unit
					for(int i = 0; i < pRows.Length; ++i)
					{
						NewDataSet.Sequence_File_IDRow pRow = (NewDataSet.Sequence_File_IDRow)pRows[i];
						if ( preSeqID == (int)pRow.Seq_ID  )
						{
							uint nID = pRow.Seq_ID;
							strErr = String.Format("Seq_ID overlaps. ID={0}", nID);
							break;
						}
						preSeqID = (int)pRow.Seq_ID;
					}
					break;
				case 1:	// Interleaved_unit
					for(int i = 0; i < pRows.Length; ++i)
					{
						NewDataSet.Interleaved_File_IDRow pRow = (NewDataSet.Interleaved_File_IDRow)pRows[i];
						if ( preSeqID == (int)pRow.Seq_ID  )
						{
							uint nID = pRow.Seq_ID;
							strErr = String.Format("Seq_ID overlaps. ID={0}", nID);
							break;
						}
						preSeqID = (int)pRow.Seq_ID;
					}
					break;
				// An unknown attr returns false without recording any error.
				default:
					return false;
			}
			if ( strErr != null )
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, strErr ); 
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}
			return true;
		}

		// Sequence_unitの全てのグループ・シーケンスID、全てのInterleaved_unit内の全てのシーケンスIDが指定されているか否かをチェックする
		// 部分的にGroup_ID、Seq_IDを入力した場合にはエラーとする
		// 部分的に指定なし（Group_IDのセットがない）の場合にはエラーとする
		private bool CheckGroupSeqID()
		{
			// Enforces three rules. There must be at least one Sequence_unit or Interleaved_unit.
			// Within each unit, Seq_ID must be on all file rows or on none. Group_ID must be on
			// all units or on none. For example, with 3 units where 2 have a Group_ID, nGroupCount
			// is 2 and nSum is 3, so the check fails.
			NewDataSet.Physical_dir_structRow pPhysicalDirStruct = m_pFsDescriptor.Physical_dir_struct[0];	
			NewDataSet.Sequence_unitRow[] pSequenceRows = pPhysicalDirStruct.GetSequence_unitRows();
			NewDataSet.Interleaved_unitRow[] pInterleavedRows =pPhysicalDirStruct.GetInterleaved_unitRows();
			int nSequenceRows = pSequenceRows.Length;
			int nInterleavedRows = pInterleavedRows.Length;
			int nGroupCount = 0;
			int i;
			int nSum = nSequenceRows + nInterleavedRows;
			if(nSum <= 0)
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "Not found <Sequence_unit> or <Interleaved_unit> in <Physical_dir_struct>"); 
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}

			// 優先シーケンスファイルのIDがすべて指定されているか確認
			string message1 = "Seq_ID specification item and a unspecified item are in Sequence_unit Group.";
			for(i = 0; i < nSequenceRows; ++i)
			{
				NewDataSet.Sequence_File_IDRow[] pSeqFileRows = pSequenceRows[i].GetSequence_File_IDRows();
				int nSysFileSpecifyCount = 0;
				int nSysFileSum = pSeqFileRows.Length;


				// シーケンスファイルを確認
				if( !pSequenceRows[i].IsGroup_IDNull() )
				{
					nGroupCount++;	
				}
			
				for(int j = 0; j < nSysFileSum; ++j)
				{
					if( !pSeqFileRows[j].IsSeq_IDNull() )
					{
						nSysFileSpecifyCount++;
					}
					
				}
				if(nSysFileSpecifyCount != 0 && nSysFileSpecifyCount != nSysFileSum)
				{
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, message1);
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
					return false;
				}	
			}	
			
			// インターリーブファイルのIDがすべて指定されているか確認
			for(i = 0; i < nInterleavedRows; ++i)
			{
				NewDataSet.Interleaved_File_IDRow[] pIntFileRows = pInterleavedRows[i].GetInterleaved_File_IDRows();
				int nStreamSpecifyCount = 0;
				int nStreamSum = pIntFileRows.Length;

				if( !pInterleavedRows[i].IsGroup_IDNull())
				{
					nGroupCount++;
				}
				
				for(int j = 0; j < nStreamSum; ++j)
				{
					if( !pIntFileRows[j].IsSeq_IDNull() )
					{
						nStreamSpecifyCount++;
					}	
				}
				if(nStreamSpecifyCount != 0 && nStreamSpecifyCount != nStreamSum)
				{
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, message1);
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
					return false;
				}
			}
				
			if(nGroupCount != 0 && nGroupCount != nSum)
			{
				string message2 = "Group_ID specification item and a unspecified item are in Sequence_unit or Interleaved_unit Group.";
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, message2);
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
				return false;
			}
	
			return true;
		}
	
		private bool IsSeamlessAngleChange(NewDataSet.Interleaved_unitRow pInvRow)
		{
			// A missing Seamless_Angle_Change attribute counts as false.
			if( pInvRow.IsSeamless_Angle_ChangeNull() )
			{
				return false;
			}
			
			if( pInvRow.Seamless_Angle_Change == true )
			{		
				return true;
			}
			return false;
		}

		// ID->AVストリームファイルパスへの変換
		private String IdToPath(uint nID)
		{
			// Linear search over every directory's file entries; returns the Sourcepath of the
			// first entry whose File_ID matches, or null if none does.
			NewDataSet.File_entryRow[] pEntryRows;
			NewDataSet.directoryRow[] pDirRows = m_pFsDescriptor.Logical_dir_struct[ 0 ].GetdirectoryRows();
			int nDirRows = pDirRows.Length;
			int nEntryRows;
			for ( int i = 0; i < nDirRows; ++i )
			{
				pEntryRows = pDirRows[ i ].GetFile_entryRows();
				nEntryRows = pEntryRows.Length;
				for ( int j = 0; j < nEntryRows; ++j )
				{
					if ( pEntryRows[ j ].File_ID == nID )
					{
						return pEntryRows[ j ].Sourcepath;
					}
				}
			}
			return null;
		}

		//レイヤーブレイク
		private bool SetLayerBreak()
		{
			// bBeforeSpec starts true. It serves as the value the null test is compared against,
			// and it is also passed on as the "break position specified" flag. With no Layer_break
			// rows it becomes false, and all IDs and PTS values are passed as 0.
			bool bBeforeSpec = true;
			uint breakBeforeID=0;
			bool bMovie=false;
			uint stc_id=0;
			uint layer_break_PTS=0;
			uint permission_scope = 0;
			if ( m_pFsDescriptor.Layer_break.Count != 0 )
			{
				// When a Layer_break exists, an M2TSFile row takes priority. The break is then set
				// by that file's ID, stc_id and PTS, plus Permission_scope if present, and it is
				// flagged as a movie break.
				if ( m_pFsDescriptor.M2TSFile.Count != 0 )
				{
					breakBeforeID = m_pFsDescriptor.M2TSFile[0].File_ID;
					stc_id = m_pFsDescriptor.M2TSFile[0].stc_id;
					layer_break_PTS = m_pFsDescriptor.M2TSFile[0].Layer_break_PTS;
					if(m_pFsDescriptor.M2TSFile[0].IsPermission_scopeNull() == false)
					{
						permission_scope = m_pFsDescriptor.M2TSFile[0].Permission_scope;
					}
					bMovie = true;
					
				}
				else
				{
					// Without an M2TSFile row, break_before_File_ID becomes mandatory; a null
					// value here fails with an analyze error.
					if ( m_pFsDescriptor.Layer_break[0].Isbreak_before_File_IDNull() == bBeforeSpec)
					{
						m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, "break_before_File_ID is not specified.");
						SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE,	m_pError.GetErrorList() );
						return false;
					}
					breakBeforeID = m_pFsDescriptor.Layer_break[ 0 ].break_before_File_ID;
				}
			}
			else	bBeforeSpec = false;
			return m_pAllocator.SetLayerBreak( bBeforeSpec, bMovie, breakBeforeID, stc_id, layer_break_PTS, permission_scope);
		}

		// セームレス接続情報をセット
		private bool SetSeamlessConUnit()
		{
			// The seamless unit shares the descriptor, allocator and error holder. A negative
			// ReadFromFsDesc result means failure, and its m_errStr becomes the error text.
			m_pScUnit = new CSeamlessConUnit( m_pFsDescriptor, m_pAllocator );
			m_pScUnit.SetError( m_pError );
			if ( m_pScUnit.ReadFromFsDesc() < 0 )
			{
				m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, m_pScUnit.m_errStr ); 
				SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE,	m_pError.GetErrorList() );
				return false;
			}
			return true;
		}

		// メタデータミラー格納位置をセームレスDLミラー格納位置に代用するためのチェックを行う
		private bool SetMetadataMirrorPos()
		{
			// With no Metadata_mirror rows nothing changes. Otherwise the allocator must accept
			// the mirror_before_File_ID before the mirror flag and ID are stored on it.
			if ( m_pFsDescriptor.Metadata_mirror.Count <= 0 )
				return true;
			uint mirrorBeforeID = m_pFsDescriptor.Metadata_mirror[0].mirror_before_File_ID;
			if ( !m_pAllocator.IsMirrorBeforeOK( mirrorBeforeID ) ) 
				return false;
			m_pAllocator.IsMirrorSpec = true;
			m_pAllocator.MirrorBeforeID = mirrorBeforeID;
			return true;
		}

		// CMI情報を取得する
		private bool SetCPInfo()
		{
			// A CMFType other than 1 or 2 returns false here without recording an error.
			bool	ret = false;

			if (m_pAllocator.CMFType == 1)	// SonyCMF
			{
				ret = SetCPInfoSonyCMF();
			}
			else if (m_pAllocator.CMFType == 2)	// BD CMF
			{
				ret = SetCPInfoBDCMF();
			}

			return (ret);
		}

		// CPSFile割り当て情報セット
		private bool SetCPSFileInfo()
		{
			// For each CMF type, file info is set first, then CPS_Unit_No duplicates are checked,
			// then clip attributes are set; the first false result stops the chain. An unknown
			// CMFType records an internal error and returns false.
			bool ret = false;

			switch (m_pAllocator.CMFType)
			{
				case 1:	// SonyCMF
				{
					if ((ret = SetCPSFileInfoSonyCMF()) == true)
					{
						// CPS_Unit_Noの重複チェック
						if ((ret = CheckCPSUnitNoSonyCMF()) == true)
						{
							// Interleave属性、Sequential属性のチェック
							ret = SetClipFileInfo();
						}
					}
					break;
				}
				case 2:	// BD CMF
				{
					if ((ret = SetCPSFileInfoBDCMF()) == true)
					{
						// CPS_Unit_Noの重複チェック
						if ((ret = CheckCPSUnitNoBDCMF()) == true)
						{
							// Interleave属性、Sequential属性のチェック
							ret = SetClipFileInfo();
						}
					}
					break;
				}
				default:
				{
					ushort cmfType = m_pAllocator.CMFType;
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this, String.Format("Internal error : Invalid CMFType ({0})", cmfType));
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE,	m_pError.GetErrorList() );
					break;
				}
			}
			return (ret);
		}

		// CPSFile割り当て情報セット（SonyCMF用）
		private bool SetCPSFileInfoSonyCMF()
		{
			// CPSファイルがXML記載されてなくても、CAllocator::SetCPSFileInfo()に入る
			if (!m_pAllocator.CpInfo.IsValid)
			{
				// When CP info is invalid, no CPS_File rows are read and the step succeeds.
				return (true);
			}

			uint nFileID;
			int i;
			NewDataSet.SonyCMF_CP_InfoRow[] rows = m_pFsDescriptor.CP_Info[0].GetSonyCMF_CP_InfoRows();

			// Only the first SonyCMF_CP_Info row is used; with none the step succeeds.
			if (rows.Length <= 0)
			{
				return (true);
			}
			NewDataSet.CPS_FileRow[] pFileRows = rows[0].GetCPS_FileRows();
			CAllocationFile pFile;
			for ( i = 0; i < pFileRows.Length; ++i )
			{
				nFileID = pFileRows[ i ].FileID;
				ushort nCPSUnitNo = pFileRows[ i ].CPS_Unit_No;
				// When an optional column is null these defaults are used: SKB_No 0, Segment_No
				// and Variation_No 0xFF, Is_Plain_File false.
				Byte byPriorityNo = 0;
				Byte bySegmentNo = 0xFF;
				Byte byVariationNo = 0xFF;
				bool bPlainFile = false;
				if ( pFileRows[ i ].IsSKB_NoNull() == false )
					byPriorityNo = pFileRows[ i ].SKB_No;
				if ( pFileRows[ i ].IsSegment_NoNull() == false )
					bySegmentNo = pFileRows[ i ].Segment_No;
				if ( pFileRows[ i ].IsVariation_NoNull() == false )
					byVariationNo = pFileRows[ i ].Variation_No;
				if ( pFileRows[ i ].IsIs_Plain_FileNull() == false )
					bPlainFile = pFileRows[ i ].Is_Plain_File;

				// SonyCMF用
				pFile = m_pAllocator.SetCPSFileInfo( nFileID, nCPSUnitNo, byPriorityNo, bySegmentNo, byVariationNo, bPlainFile );
				// A null result means the allocator has no file with that ID. A file that is found
				// must also be a stream file, or the whole step fails on that row.
				if ( pFile == null )
				{
					String message = String.Format( "CPS_File not found. FileID={0}", nFileID);
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, message); 
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
					return false;
				}
				if ( !pFile.IsStreamFile )
				{
					String message = String.Format( "The file specified for a file of CP is not Clip. File={0}", pFile.PathInImage);
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_FS_XML_ANALYZE_FAIL, this, message);
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
					return false;
				}
			}
			return true;
		}

		// CPSFile割り当て情報セット（BD CMF用）
		private bool SetCPSFileInfoBDCMF()
		{
			String pPath = CStaff.GetBDCmfPath(m_pFsDescriptor);
			// The BD CMF check runs only when the descriptor names a non-empty BD CMF path;
			// otherwise the step succeeds with nothing done.
			if ( (pPath != null) && (pPath.Length != 0) )
			{
				// 割り当てファイルリスト
				ArrayList pFileList = m_pAllocator.GetPhysicalFileList();

				// CMFチェッククラス生成
				CBDCMFChecker	pCMFChecker = new CBDCMFChecker(m_pED, m_pWD);
				pCMFChecker.SetAllocator(m_pAllocator);
				pCMFChecker.SetError(m_pError);
				pCMFChecker.SetFileList(pFileList);

				bool ret = false;

				try
				{
					// Open, DoCheck and SetClipFileInfs run in sequence, each only if the previous
					// returned true. Close is called on the success path and again in finally. An
					// exception is recorded as STS_EXCEPTION and makes the result false.
					ret = pCMFChecker.Open(pPath, false);
					if (ret)
					{
						if ((ret = pCMFChecker.DoCheck()) == true)
						{
							// CPSファイル情報、クリップファイル情報を設定
							ret = pCMFChecker.SetClipFileInfs();
						}
					}
					pCMFChecker.Close();
				}
				catch (Exception err)
				{
					m_pError.SetErrorList( CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, err.Message );
					SetErrorInfo( MuxStatusCode.ERR_IM_XML_ANALYZE, m_pError.GetErrorList() );
					ret = false;
				}
				finally
				{
					pCMFChecker.Close();
				}

				return (ret);
			}

			return (true);
		}
	}

	/// <summary>
	/// Sort entry pairing a descriptor row with its kind (m_attr 0 for Sequence_unit, otherwise
	/// Interleaved_unit) and a group number.
	/// </summary>
	public class CGroupSortItem
	{
		public  int			m_attr;
		public	int			m_nGroup;
		public	DataRow		m_pObject;

		public CGroupSortItem(int attr, DataRow pObject, int nGroup)
		{
			m_attr = attr;
			m_pObject = pObject;
			m_nGroup = nGroup;
		}
	}

}
