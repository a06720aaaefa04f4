/*
 * Holds a one-way abort flag: Abort sets it and IsAborted reports it.
 */
namespace DBComp
{
	public class CNotice  
	{
		public CNotice()
		{
			m_isAbort = false;
		}

		public virtual bool IsAborted()
		{
			return m_isAbort;
		}

		public virtual void Abort()
		{
			m_isAbort = true;
		}

		private bool m_isAbort;
	}
}
