/*
 * Holds one extent of an allocated file as a starting LSN and sector count, with a flag marking
 * the file's final extent.
 */
using System;

namespace FileAllocator
{
    /// <summary>
    /// CCPテーブルファイルのエントリを作成するためのExtent情報
    /// </summary>
    public class CCPExtentItem
    {
        public CAllocationFile file;
        public uint LSN;
        public uint BlockCount;
        public Boolean isLastEx;
        public CCPExtentItem()
        {
            file = null;
            LSN = 0;
            BlockCount = 0;
            isLastEx = false;
        }
    }

}
