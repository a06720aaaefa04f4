namespace FileAllocator
{
    using System;
    using MuxCommon;

    public partial class CContentHashTable : MuxNotice
    {
        // writes the table of the layer to the file FileID_{layer}
        private bool WriteFile(byte layer)
        {
            throw FileAllocatorUtility.NotImplemented("CContentHashTable", "WriteFile");
        }

        // copies the table of the layer to its backup file
        private bool CopyToBackup(byte layer)
        {
            throw FileAllocatorUtility.NotImplemented("CContentHashTable", "CopyToBackup");
        }
    }
}
