/*
 * Exposes one muxing job to remote clients and lets only one client instance drive it at a time.
 * Ownership lives in static fields. Initialize, under the static mutex, makes the calling instance
 * the owner, creates the shared CTSWrapper with that instance's error and warning relays, and
 * starts a repeating timer. Most later calls check that the caller still owns the job before
 * forwarding to the wrapper. Every 20 seconds the timer asks the client through its
 * CanConnectionClose callback whether to stop, and Close tears the job down when the client
 * answers true or can no longer be reached. Status changes reach the host through the static RtsEv
 * event.
 */
using System;
using System.Threading;
using System.Timers;
using MuxCommon;
using TS_Wapper;

namespace RemoteTS
{
	/// <summary>
	/// Several instances may exist, but the owner, the wrapper, the mutex, the client name and the
	/// last percentage are static, so only the instance held in upToOne acts on the job. Each
	/// instance keeps its own client delegates, close check and timer.
	/// </summary>
	public class RemoteTSWapper : MarshalByRefObject,ITSComp
	{
		//for cbNotice
		public class RTSEventArgs:EventArgs
		{
			public	RTS_Status	RSts;
			/// <summary>
			/// File name taken from the wrapper's StatusInfo during progress notices; empty for the
			/// other notices.
			/// </summary>
			public	String		clipName;
			/// <summary>
			/// Percentage: GetProgress passes the wrapper's value, Pause passes the last recorded
			/// one, and the other notices pass 0.
			/// </summary>
			public	float		fPer;

		}

		/// <summary>
		/// RTS_EXCUTE is raised by Initialize and by each GetProgress, RTS_PAUSE by a successful
		/// Pause, RTS_ERROR after an error reaches the client, and RTS_WAIT when the job ends.
		/// </summary>
		public enum RTS_Status
		{
			RTS_WAIT	= 0,
			RTS_PAUSE	= 1,
			RTS_EXCUTE	= 2,
			RTS_ERROR	= 3,
		}

		public delegate void RTSEventHandler(object sender, RTSEventArgs e);

		// delegate definintion for CanConnectionClose
		public delegate bool CanConnectionClose();

		// Declare the event using RTSEventHandler
		public static event RTSEventHandler RtsEv ;

		/// <summary>
		/// Raises the static event with this instance as sender and does nothing when there is no
		/// subscriber. Handlers run synchronously on the raising thread, and Initialize, Pause,
		/// GetProgress and Close raise it while holding the mutex, so a handler must not wait on
		/// another thread that needs the mutex.
		/// </summary>
		public void BeginEvent(RTS_Status rtss, String clipName,float Per)
		{
			if (RtsEv != null)
			{
				// create Event with your own EventArgs 
				RTSEventArgs e = new RTSEventArgs();
				e.RSts		=rtss;
				e.clipName	=clipName;
				e.fPer		=Per;
				RtsEv(this, e);
			}
		}

		/// <summary>
		/// Only stores this client's callbacks and builds an error reporter over the same
		/// delegates; nothing shared is touched or started until Initialize.
		/// </summary>
		public RemoteTSWapper (ref ErrorDelegate EDelegate,ref WarningDelegate WDelegate,ref CanConnectionClose Check)
		{
			try
			{
				remoteTSErrDelegate= EDelegate;
				remoteTSWngDelegate= WDelegate;

				canCnnectionClose = Check;				

				ErrorThrow= new CErrThrow( EDelegate,WDelegate);
			}
			catch (Exception se)
			{
				se.ToString();
			}
		}

		/// <summary>
		/// Runs on the finalizer thread; if this instance still owns the job, it notifies the host
		/// and then closes the job through Close, which takes the mutex like any other caller.
		/// </summary>
		~RemoteTSWapper()
		{
			if(upToOne == this)
			{
				BeginEvent(RTS_Status.RTS_WAIT,"",0);
				Close();
			}
		}

		/// <summary>
		/// Relay given to the CTSWrapper in Initialize: a wrapper error goes to this client's error
		/// delegate, and then the host gets RTS_ERROR. A socket or remoting failure means the
		/// client is gone; it is dropped, and because the event follows the call, no RTS_ERROR is
		/// raised in that case.
		/// </summary>
		private void ErrDelegate(StatusInfo errorInfo)
		{
			try
			{
				remoteTSErrDelegate(errorInfo);
				BeginEvent(RTS_Status.RTS_ERROR,"",0);
			}
			catch(System.Net.Sockets.SocketException sockete)
			{
				//out of control
				sockete.ToString();
			}
			catch(System.Runtime.Remoting.RemotingException)
			{
				//out of control (Mono reports an unreachable client this way)
			}
			catch(Exception e)
			{
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,e.Message);
			}
		}

		/// <summary>
		/// Warning relay that returns the client delegate's own result, or -1 when the call to the
		/// client fails.
		/// </summary>
		private int WngDelegate(StatusInfo errorInfo)
		{
			try
			{
				return remoteTSWngDelegate(errorInfo);
			}
			catch(System.Net.Sockets.SocketException sockete)
			{
				//out of control
				sockete.ToString();
			}
			catch(System.Runtime.Remoting.RemotingException)
			{
				//out of control (Mono reports an unreachable client this way)
			}
			catch(Exception e)
			{
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,e.Message);
			}
			return -1;
		}

		/// <summary>
		/// Timer callback, run on a pool thread every Interval milliseconds. A true answer, or a
		/// socket or remoting failure showing that the client is gone, cancels and closes the job.
		/// Cancel and Close each take and release the mutex, so another call can run between them,
		/// but Close checks ownership again.
		/// </summary>
		private void OnTimedEvent(Object source, ElapsedEventArgs e)
		{
			try
			{
				// call CanConnectionClose
				if(canCnnectionClose())
				{
					//Cancel terminate server
					Cancel();
					Close();
				}
			}
			catch(System.Net.Sockets.SocketException sockete)
			{
				//out of control
				sockete.ToString();
				Cancel();
				Close();
			}
			catch(System.Runtime.Remoting.RemotingException)
			{
				// Mono reports an unreachable client this way instead of a socket error.
				Cancel();
				Close();
			}
			catch(Exception e1)
			{
				// Other failures are reported as a general fault, and the job is not closed here.
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,e1.Message);
			}
		}

		// set Server's PC name and port number
		public void SetExecPCNameAndPort(String server_pcNameAndPort, String client_name)
		{try
			 {
				 mut.WaitOne();

				 // A non-owner's call is ignored without a report. The owner's address goes to
				 // both the wrapper and the error reporter.
				 if(upToOne == this)
				 {
					 clientName = client_name;

					 inTSWrapper.ExecPCNameAndPort = server_pcNameAndPort;
					 ErrorThrow.ExecPCNameAndPort  = server_pcNameAndPort;
				 }
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		public bool Initialize()
		{try
			 {
				 mut.WaitOne();
				 // The job can be claimed when nobody owns it, or when the wrapper is missing, as
				 // after a CTSWrapper constructor threw once upToOne was already set. An existing
				 // owner, including this instance calling again, gets false.
				 if(upToOne==null || inTSWrapper==null)
				 {
					 upToOne= this;
					 // The wrapper reports through this instance's relays, so errors reach the
					 // client that started the job.
					 inTSWrapper = new CTSWrapper(new ErrorDelegate(ErrDelegate),new WarningDelegate(WngDelegate));

					 //Create a timer with a twenty second interval.
					 aTimer = new System.Timers.Timer(Interval);
					 // Hook up the Elapsed event for the timer. 
					 aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
					 // call OnTimedEvent after each interval 
					 aTimer.AutoReset = true;
					 // Enable the timer
					 aTimer.Enabled = true;

					 //notice to host
					 BeginEvent(RTS_Status.RTS_EXCUTE,"",0);
					 // RTS_EXCUTE was raised before the wrapper's Initialize ran. If that returns
					 // false, ownership and the timer still stay in place until Close.
					 return inTSWrapper.Initialize();
				 }
				 return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		public bool SetCopyPermissionIndicator(byte uiPermission)
		{try{
				mut.WaitOne();
				// Pattern shared by the forwarding calls: under the mutex, forward only while this
				// instance owns the job and the wrapper exists. Otherwise report a general fault
				// with the text server time out and return false. That branch covers a job closed
				// by the timer, Abort or Termination, and also a caller that never became owner.
				if(upToOne==this && inTSWrapper!=null)
				{
					return inTSWrapper.SetCopyPermissionIndicator(uiPermission);
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		public bool SetConnectionMode(MuxConnectionMode connectionMode)
		{try{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					return inTSWrapper.SetConnectionMode(connectionMode);
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		public bool AddStcSequence()
		{try{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					return inTSWrapper.AddStcSequence();
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		
		public bool AttachM2ts(ref AttachM2TSParam pAttachM2TSParam)
		{try{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					return inTSWrapper.AttachM2ts(ref pAttachM2TSParam);
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		public bool Create()
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.Create();
				 }
				 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				 return false;
			 }
			 finally
			 {
				mut.ReleaseMutex();
			}
		}

		//{{3.01.031 for write a .md2 file
		public bool Clean()
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.Clean();
				 }
				 // Unlike most forwarding calls, a non-owner gets false here with no fault
				 // reported; Resume and Pause behave the same way.
				 return false;
			 }
			 finally
			 {
				mut.ReleaseMutex();
			}
		}
		//}}3.01.031 for write a .md2 file

		public bool SetApplicationType(MuxAppType applicationType)
		{try
			 {
				mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.SetApplicationType(applicationType);
				 }
				 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				 return false;
			 }
			 finally
			 {
				mut.ReleaseMutex();
			}
		}

		public bool SetCaptionServiceDescriptor(ref SetCaptionParam pSetCaptionParam)
		{try
			 {
				mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return(inTSWrapper.SetCaptionServiceDescriptor(ref pSetCaptionParam));
				 }
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			 }
			 finally
			 {
				mut.ReleaseMutex();
			}
		}

		public bool SetAngleMode( TSWRAP_AngleMode angleMode)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.SetAngleMode( angleMode);
				 }
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		public bool M2TS(ref M2TSPram pM2TSPram)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.M2TS(ref pM2TSPram);
				 }
				 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				 return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		public bool SetBufferSize(uint OutPutRwBufferSize, uint IntermediatefileRwBufferSize)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.SetBufferSize(OutPutRwBufferSize, IntermediatefileRwBufferSize);
				 }
				 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				 return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}
			
		public bool ConnectM2ts(String TSFileName)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.ConnectM2ts(TSFileName);
				 }
					ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
					return false;
			}
			 finally
			 {
				mut.ReleaseMutex();
			}
		}

		public bool AddEs(AddEsPram pADDES_STRUCT)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this)
				 {
					 return inTSWrapper.AddEs(pADDES_STRUCT);
				 }
				 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				 return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		public string GetTSCoreVersionNumber()
		{
			return inTSWrapper.GetTSCoreVersionNumber();
		}
		//{{N:Common
		public String GetMinorVersion()
		{
			return inTSWrapper.GetMinorVersion();
		}
		//}}N:Common

		public bool SetDriveType(MuxDriveType DriveType)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 return inTSWrapper.SetDriveType(DriveType);
				 }
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
				return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}


		public void SetBDSystemUseDescriptor( BDSystemUseDescriptor SystemUseDescriptor)
		{
			try
			{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					 inTSWrapper.SetBDSystemUseDescriptor(  SystemUseDescriptor);
					 return;
				}
				// The void variants report the fault the same way but have no result to return.
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		public void SetHdmvCopyControlDescriptor( HdmvCopyControlDescriptor tsDescriptor)
		{
			try
			{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					 inTSWrapper.SetHdmvCopyControlDescriptor(  tsDescriptor);
					 return;
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		public void SetMuxOption( MuxOptionFlags optionFlags)
		{
			try
			{
				mut.WaitOne();
				if(upToOne==this && inTSWrapper!=null)
				{
					 inTSWrapper.SetMuxOption(  optionFlags);
					 return;
				}
				ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
			}
			finally
			{
				mut.ReleaseMutex();
			}
		}

		/// <summary>
		/// Returns true only when the wrapper's Cancel returns without throwing. A
		/// MuxApplicationException is reported with its own details and anything else as a thread
		/// error; false follows if the report returns. Ownership is kept, and only Close releases
		/// it.
		/// </summary>
		public bool Cancel()
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					inTSWrapper.Cancel();
					return true;
				 }
			  }
			  catch(MuxApplicationException mae)
			  {
				  ErrorThrow.ThrowErr(mae);
			  }
			  catch(System.Exception se)
			  {
				  ErrorThrow.ThrowErr(MuxStatusCode.MUX_THREAD_ERR,se.Message);
			  }
			  finally
			  {
				  mut.ReleaseMutex();
			  }
			  return false;
		 }

		public bool Resume()
		{try
			 {
				 mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					return inTSWrapper.Resume();
				 }
				 return false;
			 }
			 finally
			 {
				mut.ReleaseMutex();
			}
		}

		public bool Pause()
		{try
			 {
				mut.WaitOne();
				 if(upToOne==this && inTSWrapper!=null)
				 {
					 bool	ret =inTSWrapper.Pause();
					 if(ret)
					 {
						 // Pause returns no progress, so the host gets the percentage recorded by
						 // the most recent GetProgress.
						 BeginEvent(RTS_Status.RTS_PAUSE,"", lastDisplayPer);
					 }
					 return ret;
				 }
				 return false;
			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		/// <summary>
		/// Returns true whether or not this instance owned the job, because Close does nothing for
		/// a non-owner.
		/// </summary>
		public bool Termination(int millisecondsTimeout)
		{
			Close();
			return true;
		}

		/// <summary>
		/// Close is reached from the timer thread, the finalizer, Termination and Abort. It holds
		/// the mutex the client calls use, so the upToOne check and the clearing of the statics
		/// are not interleaved with a client call, a new Initialize or another Close.
		/// </summary>
		private void Close()
		{try
			 {
				mut.WaitOne();
				if(upToOne==this)
				{
					if(inTSWrapper!=null)
					{
						// The wrapper is terminated while the mutex is still held and before the
						// statics are cleared, so no call made under the mutex can reach it
						// mid-shutdown.
						inTSWrapper.Termination(5000);
					}
					upToOne		= null;
					inTSWrapper	= null;
					//stop timer
					aTimer.Close();
					// With the statics cleared, a new Initialize can claim the job once the mutex
					// is released; closing this timer stops the close checks.
					aTimer=null;
					//notice to host
					BeginEvent(RTS_Status.RTS_WAIT,"",0);
				}
			 }
			 finally
			 {
				mut.ReleaseMutex();
			 }
		}

		/// <summary>
		/// Only the owner reads progress; each read updates the shared lastDisplayPer and notifies
		/// the host. A caller whose job was closed gets the fault like the other forwarded calls.
		/// </summary>
		public MuxCommon.ProgressRetCode GetProgress(out StatusInfo ExecuteStatusInfo)
		{try
			 {
				 mut.WaitOne();
				 if(upToOne!=this || inTSWrapper==null)
				 {
					 ErrorThrow.ThrowErr(MuxStatusCode.MUX_GENERAL_FAULT,"server time out");
					 // An out parameter must be assigned before returning, so the non-owner path
					 // supplies a default StatusInfo along with PROGRESS_ERROR.
					 ExecuteStatusInfo = new StatusInfo();
					 return MuxCommon.ProgressRetCode.PROGRESS_ERROR;
				 }
				 MuxCommon.ProgressRetCode ret =inTSWrapper.GetProgress(out ExecuteStatusInfo);
				 //last info
				 lastDisplayPer = ExecuteStatusInfo.Percentage;
				 
				 //notice to host
				 BeginEvent(RTS_Status.RTS_EXCUTE,ExecuteStatusInfo.FileName,ExecuteStatusInfo.Percentage);
				 
				 return ret;

			 }
			 finally
			 {
				 mut.ReleaseMutex();
			 }
		}

		/// <summary>
		/// Static, so the host can show who holds the job. Close does not clear clientName, so the
		/// owner check is what turns a finished client's name into an empty string.
		/// </summary>
		public static String GetClientName()
		{
			if(upToOne !=null)
				return clientName;
			return "";
		}

		/// <summary>
		/// Abort lets the host end the current job without a client call. It holds the mutex so
		/// that the job is not closed by the timer between the check and the call.
		/// </summary>
		public static void Abort()
		{try
			 {
				// Close takes the same mutex again on this thread. A Mutex is reentrant for its
				// owning thread, so this does not block, and each WaitOne is paired with its own
				// ReleaseMutex.
				mut.WaitOne();
				if(upToOne !=null)
				{
					//aborted
					upToOne.Close();
				}
			 }
			 finally
			 {
				mut.ReleaseMutex();
			 }
		}
		
		/// <summary>
		/// Gives the outer class ThrowErr overloads built over the client's delegates: the string
		/// overloads go to ThrowMuxErr, and the array and exception overloads go to SetErrorInfo.
		/// </summary>
		private class  CErrThrow : CMuxBase
		{
			public CErrThrow(ErrorDelegate EDelegate,WarningDelegate WDelegate):base(EDelegate,WDelegate)
			{

			}
			public void ThrowErr(MuxStatusCode MSCode,String InfoString5,String InfoString6, String InfoString7)
			{
				ThrowMuxErr(MSCode,InfoString5,InfoString6,InfoString7);
			}
			public void ThrowErr(MuxStatusCode MSCode,String InfoString5,String InfoString6)
			{
				ThrowMuxErr(MSCode,InfoString5,InfoString6);
			}

			public void ThrowErr(MuxStatusCode MSCode,String InfoString)
			{
				ThrowMuxErr(MSCode,InfoString);
			}

			public void ThrowErr(MuxStatusCode MSCode,String [] InfoString)
			{
				SetErrorInfo(MSCode,InfoString);
			}

			//set error & call error deelgate
			public void ThrowErr(MuxApplicationException e)
			{
				SetErrorInfo(e);
			}

		}

		//field
		//Singleton
		private static RemoteTSWapper upToOne ;
		//Design Pattern The Interface（Ada95
		//
		// Object in RemoteTSWapper
		// this object can be deleted by trough RemoteTSWapper
		//
		private static TS_Wapper.CTSWrapper inTSWrapper;


		//exclusive
		//avoid suimultaneous access
		private static   Mutex mut=new Mutex();

		//interval to test call CanConnectionClose by msec
		private static int Interval = 20000;

		/// <summary>
		/// This client's delegates. The wrapper reaches them only through ErrDelegate and
		/// WngDelegate, which catch a lost connection.
		/// </summary>
		private ErrorDelegate				remoteTSErrDelegate ;
		private WarningDelegate				remoteTSWngDelegate;

		/// <summary>
		/// Asked on each timer tick; a true answer or a failed call ends the job.
		/// </summary>
		private RemoteTSWapper.CanConnectionClose canCnnectionClose;

		/// <summary>
		/// Built in the constructor and used for faults raised by this class.
		/// </summary>
		private CErrThrow					ErrorThrow;
		/// <summary>
		/// Static; set only by the owner in SetExecPCNameAndPort and read by GetClientName.
		/// </summary>
		private static String				clientName;

		/// <summary>
		/// Static; written by GetProgress and read by Pause.
		/// </summary>
		private static float				lastDisplayPer;

		/// <summary>
		/// Per instance: only an owner's Initialize creates it, and Close disposes it and drops the
		/// reference.
		/// </summary>
		private System.Timers.Timer aTimer;
	}
}
//------------
