/*
 * Abstract progress-notification base: derived classes implement the four callbacks that report
 * overall progress, per-file progress at a given layer, the current file name and the end code.
 * This class keeps an abort flag, an end flag and a progress number behind virtual accessors. The
 * flags start false and the number at zero, and a mutex is created for derived classes to use.
 */
namespace FSComp {
	/// <summary>
	/// 進捗通知の基底クラス
	/// </summary>
	public abstract class CNotice {

		////////////////////////////////////////////////////////////////
		// 定義

		private bool m_abort;											// 中断要求
		private bool m_end;												// 終了済み
		private int m_progNo;											// 進捗番号
		protected System.Threading.Mutex m_pMutex;						// guards the progress of a derived class

		// end codes passed to EndNotice
		public enum EndNo { NORMAL = 0, ABORTED = 1, TERMINATE = 2 }

		////////////////////////////////////////////////////////////////
		// 通知

		public abstract void ProgressNotice(uint dividend, uint divisor);
		public abstract void ProgressNoticeFile(byte layer, uint dividend, uint divisor, string pFile);
		public abstract void SetFileName(byte layer, string pFile);
		public abstract void EndNotice(int endCode);

		////////////////////////////////////////////////////////////////
		// 構築

		public CNotice() {

			m_abort = false;
			m_end = false;
			m_progNo = 0;
			m_pMutex = new System.Threading.Mutex();
		}

		////////////////////////////////////////////////////////////////
		// 機能

		// 中断
		public virtual void Abort() {
			// Setting the flag stops nothing here; it takes effect only where other code checks
			// IsAborted.
			m_abort = true;
		}

		public virtual bool IsAborted() {
			return (m_abort);
		}

		// 終了
		public virtual void End() {
			m_end = true;
		}

		public virtual bool IsEnd() {
			return (m_end);
		}

		// 進捗番号
		public virtual int GetProgNo() {
			return (m_progNo);
		}

		public virtual void SetProgNo(int progNo) {
			m_progNo = progNo;
		}
	}
}
