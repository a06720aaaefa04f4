/*
 * Orders Sequence_File_ID or Interleaved_File_ID rows from NewDataSet by their Seq_ID. Two static
 * fields shared by every instance pick the behaviour: m_nAttr chooses which row type both objects
 * are cast to, and m_desc reverses the order. Both must be set before a sort starts and hold for
 * the whole sort.
 */
using System;
using System.Collections;
using FileAllocator;

public class CSeqIDCompareClass : IComparer
{
    public static bool m_desc = false;
    public static int  m_nAttr = 0; // 0 Sequence_File_ID, 1 Interleaved_File_ID

    int IComparer.Compare(Object x, Object y)
    {
        int sp, sn;

        // Sequence_File_IDと Interleaved_File_IDで比較できます
        if (m_nAttr == 0) {
            sp = (int)(x as NewDataSet.Sequence_File_IDRow).Seq_ID;
            sn = (int)(y as NewDataSet.Sequence_File_IDRow).Seq_ID;
        } else {
            sp = (int)(x as NewDataSet.Interleaved_File_IDRow).Seq_ID;
            sn = (int)(y as NewDataSet.Interleaved_File_IDRow).Seq_ID;
        }
        int retVal = 0;
        // Swapping the operands reverses the order, e.g. Seq_IDs 3 and 5 give 2 when descending
        // and -2 when ascending.
        if (m_desc) { retVal = (sn - sp); }
        else        { retVal = (sp - sn); }
        return retVal;
    }
}
