/*
 * Sorts content hash items by layer number, and by clip number when the layers are equal.
 */
using System.Collections;
using FileAllocator;

public class CContentHashTableCompare : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        int retVal;

        CContentHashItem o1 = x as CContentHashItem;
        CContentHashItem o2 = y as CContentHashItem;

        retVal = o1.LayerNo - o2.LayerNo;
        if (retVal == 0)
        {
            retVal = (int)(o1.ClipNo - o2.ClipNo);
        }
        return retVal;
    }

}
