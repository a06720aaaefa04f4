using System.Security.Permissions;

namespace FSComp
{
	/// <summary>
	/// Progress sink shared between the worker and the pollers; percentages and file names are
	/// guarded by the inherited mutex.
	/// </summary>
	public class CProgress : CNotice
	{
		private bool m_bError = false;					// ended with an error
		private bool m_bAborted = false;				// abort ordered or reported
		private float[] m_fpProgress = new float[2];	// progress of layer 0 and of the other layers
		private string[] m_pFileName = new string[2];	// file in progress, by the same slots

		//----------------------------------------------------------------
		// Name of the function: Init
		// Function: Initialize the status.
		//----------------------------------------------------------------
		public bool Init()
		{
			m_bError = false;
			m_bAborted = false;

			// Two layers are kept: index 0 for layer 0 and index 1 for every other layer.
			m_fpProgress[0] = 0.0F;
			m_fpProgress[1] = 0.0F;

			m_pFileName[0] = null;
			m_pFileName[1] = null;

			return (true);
		}
		
		//----------------------------------------------------------------
		// Name of the function: GetProgress
		// Function: Acquire the progress status which corresponds to various layers.
		//----------------------------------------------------------------
		public void GetProgress(byte byLayer,
								ref float fpProgress,
								ref string ppFileName)
			{
				m_pMutex.WaitOne();		// mutual interlocking occurs.
				// Any layer that is not 0 reads slot 1.
				if (byLayer == 0)
				{
					fpProgress = m_fpProgress[0];
					ppFileName = m_pFileName[0];
				}
				else
				{
					fpProgress = m_fpProgress[1];
					ppFileName = m_pFileName[1];
				}
				m_pMutex.ReleaseMutex();		// lock transfers.
			}

		//----------------------------------------------------------------
		// Name of the function: GetProgress
		// Function: Acquire the progress status which corresponds to various layers.
		//----------------------------------------------------------------
		public void GetProgress(ref float fpProgress)
		{
			m_pMutex.WaitOne();		// mutual interlocking occurs.
			fpProgress = m_fpProgress[0];
			m_pMutex.ReleaseMutex();		// lock transfers.
		}

		//----------------------------------------------------------------
		// Name of the function: ProgressNotice
		// Function: Notify the progress status.
		//----------------------------------------------------------------
		public override void ProgressNotice(uint dividend,
											uint divisor)
		{
			//--------------------------------------------
			// 0 division inspection.
			if (divisor != 0)
			{
				m_pMutex.WaitOne();		// mutual interlocking occurs.

				// The product is taken in ulong, so a dividend above about 42.9 million does not wrap.
				// Example: 3 of 4 gives 75, which is stored as 0.75.
				int iProg = (int)((ulong)dividend * 100 / divisor);
				// Limit to 100 percent.
				if (iProg > 100)
				{
					iProg = 100;
				}
				
				// Store the percentage as a fraction.
				m_fpProgress[0] = iProg * 0.01F;
				
				m_pMutex.ReleaseMutex();		// lock transfers.
			}
		}
		
		//----------------------------------------------------------------
		// Name of the function: ProgressNoticeFile
		// Function: Notify the progress status of the file which corresponds to various layers.
		//----------------------------------------------------------------
		public override void ProgressNoticeFile(byte byLayer, 
												uint dividend, 
												uint divisor, 
												string pFileName)
			{
				m_pMutex.WaitOne();		// mutual interlocking occurs.

				int iProg;
				//--------------------------------------------
				// 0 division inspection.
				if (divisor == 0)
				{
					// Unlike ProgressNotice, a zero divisor here shows 0 percent.
					iProg = 0;
				}
				else
				{
					iProg = (int)((ulong)dividend * 100 / divisor);
					// Limit to 100 percent.
					if (iProg > 100)
					{
						iProg = 100;
					}
				}

				// Store the percentage as a fraction.
				if (byLayer == 0)
				{
					m_fpProgress[0] = iProg * 0.01F;
					m_pFileName[0] = pFileName;
				}
				else
				{
					m_fpProgress[1] = iProg * 0.01F;
					m_pFileName[1] = pFileName;
					
				}
				
				m_pMutex.ReleaseMutex();		// lock transfers.
			}

		//----------------------------------------------------------------
		// Name of the function: EndNotice
		// Function: Notify the malfunction and end.
		//----------------------------------------------------------------
		public override void EndNotice(int endCode)
		{
			// Code 1 means aborted and code 2 means error; any other code leaves both flags alone.
			if (endCode == (int)EndNo.ABORTED)				// interruption.
			{
				m_bAborted = true;
			}
			else if (endCode == (int)EndNo.TERMINATE)		// error.
			{
				m_bError = true;
			}
		}
		
		//----------------------------------------------------------------
		// Name of the function: IsError
		// Function: It confirms abnormal termination.
		// Output: false.... normal termination.
		//         true..... abnormal termination.
		//         
		//----------------------------------------------------------------
		public virtual bool IsError()
		{
			return (m_bError);
		}
		
		//----------------------------------------------------------------
		// Name of the function: IsAborted
		// Function: It confirms exception termination(Interrupt).
		// Output: false.... It is processed to termination.
		//         true..... It was interrupted.
		//         
		//----------------------------------------------------------------
		public override bool IsAborted()
		{
			return (m_bAborted);
		}
		
		//----------------------------------------------------------------
		// Name of the function: Abort
		// Function: abnormal termination (Interrupt) is ordered.
		//----------------------------------------------------------------
		public override void Abort()
		{
			// This sets the same flag that IsAborted reports, so a user cancel and a reported
			// interruption cannot be told apart.
			m_bAborted = true;
		}

		//----------------------------------------------------------------
		// Name of the function: SetFileName
		// Function: An execution file name is set.
		//----------------------------------------------------------------
		public override	void SetFileName(byte byLayer,
										string pFileName)
		{
			m_pMutex.WaitOne();	// mutual interlocking occurs.

			if (byLayer == 0)
			{
				m_pFileName[0] = pFileName;
			}
			else
			{
				m_pFileName[1] = pFileName;
			}
		
			m_pMutex.ReleaseMutex();
		}
	}
}
