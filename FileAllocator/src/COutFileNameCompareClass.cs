/*
 * Orders strings for IComparer-based sorts by passing both values to String.Compare with case
 * ignored.
 */
using System;
using System.Collections;

public class COutFileNameCompareClass : IComparer
{
	 int IComparer.Compare( Object x, Object y) 
	{
        string sp = x as string;
        string sn = y as string;
		return ( String.Compare( sp, sn, true ) ) ; // trueは大文字小文字の区別をしない
	}
}
