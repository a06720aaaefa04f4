namespace FileAllocator
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using MuxCommon;

    public partial class CContentHashTable : MuxNotice
    {
        /// <summary>
        /// Pre-sizes the table files of each layer and their backups with zeros to the size
        /// CalcFileSize gives, before the layout; WriteFile sets the final size.
        /// </summary>
        public bool CreateEmptyFiles()
        {
            uint[] ids = { m_FileID_0, m_FileID_0_back, m_FileID_1, m_FileID_1_back };
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == 0)
                {
                    continue;
                }
                CAllocationFile cf = m_allocator.FindFile(ids[i]);
                uint size = CalcFileSize((byte)(i / 2));
                if (CreateEmptyFile(cf.FilePath, size) == false)
                {
                    return false;
                }
                cf.FileSize = size;
            }
            return true;
        }

        /// <summary>
        /// Writes the table of the layer to the file FileID_{layer}: first one 12-byte entry per
        /// clip of the layer with hash units (clip number, first hash-unit number, hash-unit
        /// count; big-endian u32 each), then, clip by clip in the same order, 8 bytes per hash
        /// unit: the low 64 bits of the SHA-1 of the 196608 bytes of the unit, read from the
        /// clip's source file from hash unit HUOffset on.
        /// </summary>
        private bool WriteFile(byte layer)
        {
            string path = m_allocator.FindFile(layer == 0 ? m_FileID_0 : m_FileID_1).FilePath;
            try
            {
                // the attributes CreateEmptyFile kept (read-only too) are put back after the write
                FileAttributes fa = File.GetAttributes(path);
                File.SetAttributes(path, FileAttributes.Normal);
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    for (int i = 0; i < m_items.Count; i++)
                    {
                        CContentHashItem item = m_items[i] as CContentHashItem;
                        if (item.LayerNo == layer && item.HUCount > 0)
                        {
                            WriteBE32(bw, item.ClipNo);
                            WriteBE32(bw, item.StartHUNo);
                            WriteBE32(bw, item.HUCount);
                        }
                    }
                    byte[] unit = new byte[196608];
                    SHA1 sha = SHA1.Create();
                    for (int i = 0; i < m_items.Count; i++)
                    {
                        CContentHashItem item = m_items[i] as CContentHashItem;
                        if (item.LayerNo != layer || item.HUCount == 0)
                        {
                            continue;
                        }
                        using (FileStream clip = new FileStream(m_allocator.FindFile(item.FileID).FilePath, FileMode.Open, FileAccess.Read))
                        {
                            clip.Seek((long)item.HUOffset * unit.Length, SeekOrigin.Begin);
                            for (uint n = 0; n < item.HUCount; n++)
                            {
                                if (clip.Read(unit, 0, unit.Length) != unit.Length)
                                {
                                    throw new IOException("The clip is shorter than its hash units. " + clip.Name);
                                }
                                bw.Write(sha.ComputeHash(unit), 12, 8);
                            }
                        }
                    }
                    bw.Flush();
                }
                File.SetAttributes(path, fa);
            }
            catch (Exception se)
            {
                return IOError(se, path);
            }
            ResetFileSize(layer);
            return true;
        }

        /// <summary>
        /// Copies the table of the layer to its backup file, when the tree has one, and sets the
        /// backup's size.
        /// </summary>
        private bool CopyToBackup(byte layer)
        {
            uint backID = (layer == 0) ? m_FileID_0_back : m_FileID_1_back;
            if (backID == 0)
            {
                return true;
            }
            string dst = m_allocator.FindFile(backID).FilePath;
            try
            {
                FileAttributes fa = File.GetAttributes(dst);
                File.SetAttributes(dst, FileAttributes.Normal);
                File.Copy(m_allocator.FindFile(layer == 0 ? m_FileID_0 : m_FileID_1).FilePath, dst, true);
                File.SetAttributes(dst, fa);
            }
            catch (Exception se)
            {
                return IOError(se, dst);
            }
            ResetFileSize(layer);
            return true;
        }

        // reports the failed file operation as CreateEmptyFile does
        private bool IOError(Exception se, string path)
        {
            m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, se.Message);
            ThrowMuxErr(MuxStatusCode.RC_ERROR_IO, se.Message, -1.0f, path);
            return false;
        }

        private static void WriteBE32(BinaryWriter bw, uint val)
        {
            bw.Write(new byte[] { (byte)(val >> 24), (byte)(val >> 16), (byte)(val >> 8), (byte)val });
        }
    }
}
