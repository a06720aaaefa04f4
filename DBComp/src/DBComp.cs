/*
 * Runs database generation from a description XML on a background thread and holds the playlist
 * and mark data built for that run. SetMoviePlayLists fills m_EpMapPlayLists with one CalPlayList
 * per MPLS entry and m_PL_MarkLists with mark time stamps keyed by clip info file name. Create
 * stores the paths and PID table, makes a fresh CNotice and starts ProcThreadMain, which passes
 * this object to CwdxParse.ParseXML and sets m_bAnalyzeXmlFlag when it returns true. GetProgress
 * derives the state from the thread, that flag and the notice, while Pause, Resume, Cancel and
 * Termination act on the thread. Both Create and SetMoviePlayLists are refused while the worker is
 * alive or after a successful run, until Clean or Initialize clears the flag.
 */
using System;
using System.Collections;
using System.Threading;
using System.Reflection.Emit;
using MuxCommon;
using DBComp.dBparse;

namespace DBComp
{
	// preserve base field order
	public enum FileType 
	{
 		FileType_unknown,
		FileType_m2ts,
		/// <summary>
		/// FileType_mstsinfo has the same value as FileType_m2ts (1), and FileType_cpi the same as
		/// FileType_cpiinfo (4), so each pair compares equal.
		/// </summary>
		FileType_mstsinfo = FileType_m2ts,
	   	FileType_cpilist,
	   	FileType_seqifo,
	   	FileType_cpiinfo,
	   	FileType_cpi = FileType_cpiinfo,
	   	FileType_pdtinfo,
	   	FileType_seqmarkinfo,
	};

	/// <summary>
	/// One clip entry built by SetMoviePlayLists, which sets only the name and multi-angle flag and
	/// zeroes the table counts; FileSize keeps its default of 0.
	/// </summary>
	public class CalClip 
	{
		public string   			ClipName;
		public bool    			IsMultiangle;
		public uint				FineTables;
		public uint 			CoarseTables;
		public uint 			FileSize;

	};

	/// <summary>
	/// A playlist name with its clips in insertion order: each play item followed by its angle
	/// clips, then the clips of type-2 subpaths.
	/// </summary>
	public class CalPlayList 
	{
		public string 			PlayListName;
		public CalClip[] 		ClipInPL;
	};	

}

namespace DBComp.dBparse
{
	/// <summary>
	/// Header values read from m2ts.ifo by CIMF_m2ts.ReadData; both uint fields are byte-swapped
	/// there from the file's big-endian order.
	/// </summary>
	internal struct IMFData_MSTSInfo
	{
		public uint uiTSRecRate;
		public byte byNumSSQ;
		public uint uiNumSourcePackets;
	}

	/// <summary>
	/// Decoded by CIMF_sequence.convert from one 26-byte record, highest bits first.
	/// </summary>
	internal struct IMFData_SeqInfo
	{
		public ushort	uiPCR_PID;
		public uint      uiSPN_STC_start;
		public ulong      uiFirstSTC_base;
		public ushort     uiFirstSTC_extension;
		public ulong      uiLastSTC_base;
		public ushort     uiLastSTC_extension;
		public ulong      uiVideoStartPtm;
		public ulong      uiVideoEndPtm;
	}

	/// <summary>
	/// One parsed line of cpi.list: hex PID, hex stream coding type and quoted CPI file name.
	/// </summary>
	internal class IMFData_CPIList
	{
		public ushort	uiPID;
		public byte	byStream_coding_type;
		public string	pCPIFileName;
	}

	internal struct IMFData_CPI
	{
		public byte byType;
		public ulong uiPTS;
		public uint uiSize;
		public uint uiStartSPN;
		public uint uiEndSPN;
		public bool bIsAngleChangePoint;
		public bool sequenceEndCodeFlag;
		public bool beginningOfGopFlag;
		public byte compositionState;
	}
}

namespace DBComp
{

	

		///////////////////////////////////////////////////////////////////////////////////////////////
		// DBモジュールの定義
		///////////////////////////////////////////////////////////////////////////////////////////////

	public class CDBComp : CMuxBase, IMuxComp
	{

		public System.Collections.ArrayList m_ArraySTime0ClipName;

		/// <summary>
		/// One entry per MPLSInfo element, rebuilt by each SetMoviePlayLists call; null until the
		/// first call.
		/// </summary>
		public CalPlayList [] m_EpMapPlayLists;
		/// <summary>
		/// Maps a clip info file name to an ArrayList of mark time stamps; every clip named by a
		/// play item gets a list, possibly empty, and a clip used by several playlists shares one
		/// list.
		/// </summary>
		public System.Collections.Hashtable m_PL_MarkLists;

		/// <summary>
		/// True while Pause has suspended the worker; Cancel, Resume and Termination resume it
		/// first and clear this.
		/// </summary>
		private bool m_bPause;
		private int[] m_ID;
		/// <summary>
		/// Replaced by each Create and passed to the parser; Cancel sets its abort flag and
		/// GetProgress reads it.
		/// </summary>
		private CNotice m_pNotice;
		private string m_AuiPathName;
		private string m_OutputPathName;
		private string m_XmlFileName;
		private System.Threading.Thread m_pProcThread;
		/// <summary>
		/// Set only when ParseXML returns true; while set, GetProgress reports COMPLETE and new
		/// runs are refused.
		/// </summary>
		private bool m_bAnalyzeXmlFlag;

		/// <summary>
		/// The IMF folder given to Create, read by the clip information parser.
		/// </summary>
		internal string AuiPathName
		{
			get { return m_AuiPathName; }
		}

		public CDBComp (ErrorDelegate pED, WarningDelegate pWD): base(pED, pWD)
		{
			m_EpMapPlayLists = null;
		}

		/// <summary>
		/// Resets the run state only; m_pNotice, m_EpMapPlayLists and m_PL_MarkLists keep their
		/// values.
		/// </summary>
		public override Boolean Initialize()
		{
			try 
			{
			    m_pProcThread = null;
				m_AuiPathName = null;
				m_OutputPathName = null;
				m_bPause = false;
				m_bAnalyzeXmlFlag = false;
				m_ArraySTime0ClipName = new System.Collections.ArrayList();

				return true;
			}
			catch( Exception ex )
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}
		
		/// <summary>
		/// Worker body started by Create. A MuxApplicationException is reported through
		/// SetErrorInfo and leaves the flag false, so GetProgress then reports ABORTED if the
		/// notice was set, else ERROR.
		/// </summary>
		public void ProcThreadMain ()
		{
			Boolean rc = true;
			CwdxParse pwdxParse = null;
			try 
			{
				pwdxParse = new CwdxParse (this, base.ErrDelegate, base.WngDelegate);
				// rc is true, so this tests for a successful parse.
				if( pwdxParse.ParseXML (m_XmlFileName, m_OutputPathName, m_ID, m_pNotice) == rc)
				{
					m_bAnalyzeXmlFlag = true;
				}
			}
			catch(MuxApplicationException merr)
			{
				SetErrorInfo(merr);
			}
		}
		

		/// <summary>
		/// Does not stop the thread: it resumes a paused worker and sets the abort flag handed to
		/// the parser. Returns true also when no worker exists.
		/// </summary>
		public override Boolean Cancel()
		{
			try 
			{
				// 処理中のスレッドがあれば
				if ( m_pProcThread != null ) 
				{
					// ポーズ中なら解除.
					if(m_bPause) 
					{
					    // A suspended worker could not run to see the abort flag, so it is resumed
					    // here.
					    m_pProcThread.Resume();
					    m_bPause = false;
					}
					if(m_pNotice != null )
					{
						m_pNotice.Abort();
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}

		/// <summary>
		/// Rebuilds both tables from scratch on every call, replacing any earlier contents.
		/// </summary>
		public bool SetMoviePlayLists (ref MuxCommon.MPLSInfo[] MPLSInfo)
		{
			CalClip EachClip, subClip;
			CalPlayList calPlayList = null;
			System.Collections.ArrayList clipList = null;
			MuxCommon.PlayListInfo actPlayList = null;
			MuxCommon.PL_MarkInfo[] actPlayListMarkArray = null;
			String prevClipFileName = null;
			System.Collections.ArrayList actPLClipList = null;
			try
			{
				if(m_pProcThread != null && m_pProcThread.IsAlive)
				{
					base.ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_THREAD_ERROR, "XML is analyzed, and generated.");
					return false;
				}
				if(m_bAnalyzeXmlFlag == true)
				{
					base.ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_THREAD_ERROR, "XML is analyzed, and generation ends.");
					return false;
				}

				m_PL_MarkLists = new System.Collections.Hashtable();
				m_EpMapPlayLists = new CalPlayList[MPLSInfo.Length];

				for (int iPL = 0; iPL < MPLSInfo.Length; iPL ++) 
				{
					calPlayList = new CalPlayList();
					clipList = new System.Collections.ArrayList();
					calPlayList.PlayListName = MPLSInfo[iPL].FileName;
					actPlayList = MPLSInfo[iPL].PlayList;
					actPlayListMarkArray = MPLSInfo[iPL].PlayListMark;

					// Marks are grouped by ref_to_PlayItem_id, starting at item 0; the target list
					// is switched only when the id changes. Example: marks with ids 0, 0, 1 add
					// two stamps to item 0's clip list and one to item 1's.
					int iPL_MARK = 0;

					actPLClipList = null;
					// Item 0's list is looked up before the mark loop so marks that refer to item
					// 0 have a target.
					if(actPlayList.PlayItems != null && actPlayList.PlayItems.Length > 0)
					{
						prevClipFileName = actPlayList.PlayItems[0].ClipInfoFileName;
						actPLClipList = m_PL_MarkLists[prevClipFileName] as System.Collections.ArrayList;
						if(actPLClipList == null)
						{
							actPLClipList = new System.Collections.ArrayList();
							m_PL_MarkLists.Add(prevClipFileName, actPLClipList);
						}
					}
					
					for(int iMK = 0; iMK < actPlayListMarkArray.Length; iMK ++)
					{
						MuxCommon.PL_MarkInfo pMark = actPlayListMarkArray[iMK];
						int playItemId = actPlayListMarkArray[iMK].ref_to_PlayItem_id;
						if(iPL_MARK != playItemId)
						{
							iPL_MARK = playItemId;
							prevClipFileName = actPlayList.PlayItems[iPL_MARK].ClipInfoFileName;
							actPLClipList = m_PL_MarkLists[prevClipFileName] as System.Collections.ArrayList;
							if(actPLClipList == null)
							{
								actPLClipList = new System.Collections.ArrayList();
								m_PL_MarkLists.Add(prevClipFileName, actPLClipList);
							}
						}
						// Stamps are appended in mark order; a clip shared by several playlists
						// collects stamps from all of them.
						actPLClipList.Add(pMark.mark_time_stamp);
					}

					if(actPlayList.PlayItems != null)
					{
						for(int iPI = 0; iPI < actPlayList.PlayItems.Length; iPI ++)
						{
							EachClip = new CalClip();

							MuxCommon.PlayItemInfo pItem = actPlayList.PlayItems[iPI];
						
							// Gives every play item clip a mark list, even one that no mark refers
							// to.
							System.Collections.ArrayList MarkList = m_PL_MarkLists[pItem.ClipInfoFileName] as System.Collections.ArrayList;
							if( MarkList == null)
							{
								MarkList = new System.Collections.ArrayList();
								m_PL_MarkLists.Add(pItem.ClipInfoFileName, MarkList);
							}
						
							EachClip.ClipName = pItem.ClipInfoFileName;
							EachClip.IsMultiangle = pItem.bIsMultiAngle;
							EachClip.CoarseTables = 0;
							EachClip.FineTables = 0;

							clipList.Add(EachClip);

							// Angle clips follow their play item, are flagged multi-angle and get
							// no mark list.
							if(	pItem.AngleClipInfoFileNames!= null)
							{
								for (int iAN = 0; iAN < pItem.AngleClipInfoFileNames.Length; iAN++) 
								{
									subClip = new CalClip();
									subClip.ClipName = pItem.AngleClipInfoFileNames[iAN];
									subClip.IsMultiangle = true;
									subClip.CoarseTables = 0;
									subClip.FineTables = 0;
									clipList.Add(subClip);
								}
							}
						}
					}					

					if(actPlayList.SubPaths != null)
					{
						for(int iSPI = 0; iSPI < actPlayList.SubPaths.Length; iSPI ++)
						{
							MuxCommon.SubPathInfo subPath = actPlayList.SubPaths[iSPI];
							// Only subpaths of type 2 add clips; their clips and multi-clip
							// entries are never flagged multi-angle.
							if(subPath.SubPathType == 2)
							{
								for(int iSI = 0; iSI < subPath.SubPlayItems.Length; iSI ++)
								{
									EachClip = new CalClip();

									MuxCommon.SubPlayItemInfo subItem = subPath.SubPlayItems[iSI];
						
									EachClip.ClipName = subItem.ClipInfoFileName;
									EachClip.IsMultiangle = false;
									EachClip.CoarseTables = 0;
									EachClip.FineTables = 0;

									clipList.Add(EachClip);

									if(	subItem.MultiClipInfoFileNames!= null)
									{
										for (int iAN = 0; iAN < subItem.MultiClipInfoFileNames.Length; iAN++) 
										{
											subClip = new CalClip();
											subClip.ClipName = subItem.MultiClipInfoFileNames[iAN];
											subClip.IsMultiangle = false;
											subClip.CoarseTables = 0;
											subClip.FineTables = 0;
											clipList.Add(subClip);
										}
									}
								}
							}
						}

					}
					// ToArray(typeof(CalClip)) returns a CalClip[], so the as cast succeeds.
					calPlayList.ClipInPL = clipList.ToArray(typeof(CalClip)) as CalClip[];
					m_EpMapPlayLists[iPL] = calPlayList;
				}
			}
			catch (MuxApplicationException ex)
			{
				throw ex;
			}
			catch (Exception es)
			{
				// Any exception other than MuxApplicationException is reported as
				// MUX_UNEXPECTED_ERROR.
				base.ThrowMuxErr (MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, es.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts the worker on the description XML XmlFileName: it writes the database files
		/// under OutputPathName. AuiPathName is the folder of the multiplexer's intermediate files
		/// and ID the PID table. Refused while a generation runs or after one has finished, until
		/// Clean.
		/// </summary>
		public bool Create(string XmlFileName, string AuiPathName, string OutputPathName, int[] ID)
		{
			try
			{
				if(m_pProcThread != null && m_pProcThread.IsAlive)
				{
					SetErrorInfo(MuxCommon.MuxStatusCode.MUX_THREAD_ERROR, "XML is analyzed, and generated.");
					return false;
				}
				if(m_bAnalyzeXmlFlag == true)
				{
					SetErrorInfo(MuxCommon.MuxStatusCode.MUX_THREAD_ERROR, "XML is analyzed, and generation ends.");
					return false;
				}

				// The fields are set before the thread starts so the worker reads this run's
				// values; a new CNotice keeps an earlier Cancel from aborting this run.
				m_XmlFileName = XmlFileName;
				m_AuiPathName = AuiPathName;
				m_OutputPathName = OutputPathName;
				m_ID = ID;
				m_pNotice = new CNotice();
				m_bPause = false;

				m_pProcThread = new Thread(new ThreadStart(ProcThreadMain));
				m_pProcThread.Start();
				return true;
			}
			catch( Exception ex )
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}

		/// <summary>
		/// RUNNING while the worker runs, COMPLETE once it has written every section, ABORTED
		/// when it stopped on Cancel, ERROR when it failed (the error went to the ErrorDelegate)
		/// or was never started.
		/// </summary>
		public override ProgressRetCode GetProgress(ref StatusInfo ExecuteStatusInfo)
		{
			// Percentage is only ever 0 or 100; no partial progress is reported.
			ExecuteStatusInfo.StatusNum = MuxCommon.MuxStatusCode.STATUS_OK;
			ExecuteStatusInfo.Percentage = 0;
			if ( m_pProcThread == null )
			{
				return ProgressRetCode.PROGRESS_ERROR;
			}
			if ( m_pProcThread.IsAlive )
			{
				return ProgressRetCode.PROGRESS_RUNNING;
			}
			// Completion is tested before abort, so a run that finished despite Cancel still
			// reports COMPLETE.
			if ( m_bAnalyzeXmlFlag )
			{
				ExecuteStatusInfo.Percentage = 100;
				return ProgressRetCode.PROGRESS_COMPLETE;
			}
			if ( m_pNotice != null && m_pNotice.IsAborted() )
			{
				return ProgressRetCode.PROGRESS_ABORTED;
			}
			return ProgressRetCode.PROGRESS_ERROR;
		}

		/// <summary>
		/// Drops the thread reference and clears the done flag without waiting for or stopping the
		/// worker; m_pNotice, m_XmlFileName and m_ID keep their values, and GetProgress reports
		/// ERROR afterwards.
		/// </summary>
		public bool Clean()
		{
			m_pProcThread   	= null;
			m_AuiPathName		= null;
			m_OutputPathName	= null;
			m_bPause = false;
			m_bAnalyzeXmlFlag = false;
			return true;
		}

		/// <summary>
		/// Suspends a live worker once; calls while already paused, or with no live worker, do
		/// nothing and return true.
		/// </summary>
		public override Boolean Pause()
		{
			try 
			{
				// 処理中のスレッドがあけば
				if ( m_pProcThread != null && m_pProcThread.IsAlive ) 
				{
					// ポーズ中だったら何もしない.
					if ( !m_bPause ) 
					{
					    m_pProcThread.Suspend();
						m_bPause = true;
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}

		/// <summary>
		/// Resumes only a live, paused worker; otherwise returns true without action.
		/// </summary>
		public override Boolean Resume()
		{
			try 
			{
				// 処理中のスレッドがあれば
				if ( m_pProcThread != null && m_pProcThread.IsAlive )
				{
					// ポーズ中なら解除.
					if ( m_bPause ) 
					{
					    m_pProcThread.Resume();
					    m_bPause = false;
					}
				}
				return true;
			}
			catch(System.Threading.ThreadStateException tse)
			{
				SetErrorInfo(MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR , tse.Message );
				return false;
			}
			catch(System.Security.SecurityException se)
			{
				SetErrorInfo(MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR , se.Message);
				return false;
			}
			catch(Exception ex)
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}

		/// <summary>
		/// Resumes a paused worker, waits up to millisecondsTimeout for it to end and aborts it if
		/// still alive. The reference is then dropped, so GetProgress reports ERROR even after a
		/// successful run.
		/// </summary>
		public override Boolean Termination(Int32 millisecondsTimeout)
		{
			try 
			{
				// 処理中のスレッドがあけば
				if ( m_pProcThread != null && m_pProcThread.IsAlive ) 
				{

					// ポーズ中なら解除.
					if(m_bPause) 
					{
					    // Join on a suspended thread would wait out the full timeout, so it is
					    // resumed first.
					    m_pProcThread.Resume();
					    m_bPause = false;
					}
				
					if ( ! m_pProcThread.Join(millisecondsTimeout) )
					{
						m_pProcThread.Abort();
					}

					m_pProcThread = null;
				}

				return true;
			}
			catch(Exception ex)
			{
				SetErrorInfo( MuxCommon.MuxStatusCode.MUX_UNEXPECTED_ERROR, ex.Message );
				return false;
			}
		}

	}

}
