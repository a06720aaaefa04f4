/*
 * Compares two objects by subtracting their values converted to UInt32, for IComparer-based sorts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CFileIDCompare : IComparer
{
    int IComparer.Compare(Object x, Object y)
    {
        return (int)(Convert.ToUInt32(x) - Convert.ToUInt32(y));
    }
}
