/*
 * Holds a file's extents in order and converts them into allocation unit numbers, counting
 * ExtentLength / 6144 per extent with any remainder dropped. Both queries end at m_lastExtentNo,
 * or at the last extent while it is -1.
 */
using System.Collections;

namespace FileAllocator
{
	public class CExtentInfo
	{
		public CExtentInfo()
		{
			m_extentList = new ArrayList();
			m_lastExtentNo = -1;
		}

		public void Add(CExtent ext)
		{
			m_extentList.Add(ext);
		}

		public void Copy(ArrayList extentList)
		{
			m_extentList.Clear();
			int i;
			for (i = 0; i < extentList.Count; i++)
			{
				m_extentList.Add(extentList[i]);
			}
		}

		public void Copy(CAllocationFile file)
		{
			m_extentList.Clear();
			int i;
			for (i = 0; i < file.NumOfExtents; i++)
			{
				m_extentList.Add(file.GetExtent(i));
			}
		}

		public void SetLastExtentNo(int extentNo)
		{
			m_lastExtentNo = extentNo;
		}

		/// <summary>
		/// Walks back from the end extent while each extent ends exactly at the LBN where the next
		/// one begins, then sums the AUs of the extents before that contiguous run. Example:
		/// lengths 12288, 6144, 18432 with only the last two contiguous give 2, all contiguous
		/// gives 0, and no extents gives -1.
		/// </summary>
		public long GetFirstAUNo()
		{
			int			i;
			int			j;
			int			extNo;
			long		start_AUNo;
			CExtent		ext, bef;
			
			start_AUNo = 0;
			bef  = null;
			extNo = m_extentList.Count - 1;
			if (m_lastExtentNo >= 0)
			{
				extNo = m_lastExtentNo;
			}
			if (extNo < 0)
			{
				return  (-1);
			}
			if (extNo == 0)
			{
				return (0);
			}
			for (i = extNo; i >= 0; i--)
			{
				ext = m_extentList[i] as CExtent;
				if (bef != null)
				{
					if (ext.ExtentSector + ext.LBN != bef.LBN)
					{
						break;				// 連続性なし
					}
				}
				bef = ext;
			}
			for (j = 0; j <= i; j++)
			{
				ext = m_extentList[j] as CExtent;
				start_AUNo += ext.ExtentLength / 6144;		// AU
			}

			return start_AUNo;
		}

		/// <summary>
		/// Returns the index of the last AU: lengths 12288 and 6144 sum to 3, so 2 is returned, and
		/// no extents gives -1.
		/// </summary>
		public long GetLastAUNo()
		{
			int		i;
			int		extNo;
			long	last_AUNo;
			CExtent	ext;

			last_AUNo = 0;
			extNo = m_extentList.Count - 1;
			if (m_lastExtentNo >= 0)
			{
				extNo = m_lastExtentNo;
			}
			if (extNo < 0)
			{
				return  (-1);
			}

			for (i = 0; i <= extNo; i++)
			{
				ext = m_extentList[i] as CExtent;
				last_AUNo += ext.ExtentLength / 6144;		// AU
			}

			return last_AUNo - 1;
		}

		ArrayList		m_extentList;
		int				m_lastExtentNo;
	}
}
