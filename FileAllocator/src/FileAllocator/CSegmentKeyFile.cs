/*
 * Reads the first 16-bit value of a binary file as the count exposed through NumOfSKB. ReadInfo
 * opens, reads and closes the file, and NumOfSKB returns 0 until ReadInfo is called.
 */
using System;
using FileAllocator;

namespace FileAllocator
{
    public class CSegmentKeyFile : CBinFile
    {
        private UInt16 m_numOfSKB = 0;

        public CSegmentKeyFile(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
            : base(pED, pWD)
        {
        }

        public bool ReadInfo()
        {
            if (OpenRead() == false)          { return false; }
            bool ret = Read16(ref m_numOfSKB);

            Close();
            return ret;
        }

        public UInt16 NumOfSKB
        {
            get { return m_numOfSKB;}
        }

        // destractor
        ~CSegmentKeyFile() {}
    }
}
