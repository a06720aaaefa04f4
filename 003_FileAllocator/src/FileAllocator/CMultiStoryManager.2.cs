using System;
using System.Collections;

namespace FileAllocator
{
    partial class CMultiStoryManager : MuxCommon.CMuxBase
    {
        /// ===========================================================
        /// <summary>
        /// Interleaves the extents of the files.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int DoInterleave(int nPart)
        {
            throw FileAllocatorUtility.NotImplemented("CMultiStoryManager", "DoInterleave");
        }

        /// ===========================================================
        /// <summary>
        /// Checks the minimum extent size before the jump into the file.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int CheckMinExtentSizePrev(CMultiStoryFileInfo pInfo)
        {
            throw FileAllocatorUtility.NotImplemented("CMultiStoryManager", "CheckMinExtentSizePrev");
        }

        /// ===========================================================
        /// <summary>
        /// Checks the minimum extent size inside the file.
        /// </summary>
        /// <returns>-1 or 0 or 1 or 2</returns>

        private int CheckMinExtentSizeCur(CMultiStoryFileInfo pInfo)
        {
            throw FileAllocatorUtility.NotImplemented("CMultiStoryManager", "CheckMinExtentSizeCur");
        }
    }
}
