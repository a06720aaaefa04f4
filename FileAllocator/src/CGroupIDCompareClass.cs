/*
 * Orders CGroupSortItem objects by m_nGroup, ascending by default or descending when the static
 * m_desc flag, shared by every instance, is set.
 */
using System;
using System.Collections;
using FileAllocator;

public class CGroupIDCompareClass : IComparer
{
    public static bool m_desc = false;

    int IComparer.Compare(Object x, Object y)
    {
        CGroupSortItem fp = x as CGroupSortItem;
        CGroupSortItem fn = y as CGroupSortItem;

        int retVal = 0;
        if (m_desc) { retVal = fn.m_nGroup - fp.m_nGroup; }
        else        { retVal = fp.m_nGroup - fn.m_nGroup; }
        return retVal;
    }
}
