/*
 * Strips a leading byte order mark from a file in place. Remove reads the whole file and compares
 * its first bytes with the encoding's preamble. If they match, it writes the remaining bytes to a
 * .tmp file beside the source, copies that file over the source and deletes it. Every failure
 * stores the exception message, which GetErrorStr returns, and makes Remove return false. A file
 * without the mark counts as success and is left untouched.
 */
using System;
using System.IO;
using System.Text;

namespace FileAllocator
{
    public class CBDCMFBomRemover
    {
        private string m_srcPath;
        private string m_dstPath;
        private Encoding m_enc;
        private byte[] m_bom;
        private string m_errStr;

        // the BOM of the encoding (UTF-8 when none is given) is removed from the file at path,
        // through a temporary file beside it
        public CBDCMFBomRemover(string path, Encoding enc)
        {
            m_srcPath = path;
            m_enc = enc;
            // For UTF-8 the preamble is the three bytes EF BB BF. An encoding with an empty
            // preamble makes Remove return true without touching the file.
            m_bom = (enc ?? Encoding.UTF8).GetPreamble();
            m_dstPath = path + ".tmp";
            m_errStr = "";
        }

        public bool Remove()
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(m_srcPath);
            }
            catch (Exception ex)
            {
                m_errStr = ex.Message;
                return false;
            }
            // A file that does not start with the BOM stays as it is.
            if (m_bom.Length == 0 || data.Length < m_bom.Length)
            {
                // This also covers files shorter than the mark, such as a 2-byte file checked
                // against the 3-byte UTF-8 mark.
                return true;
            }
            byte[] head = new byte[m_bom.Length];
            Array.Copy(data, head, head.Length);
            if (!CompareBom(head, m_bom))
            {
                return true;
            }
            // The rest of the file goes through the temporary file back to the source path.
            try
            {
                using (FileStream fs = new FileStream(m_dstPath, FileMode.Create))
                {
                    // Writing starts at offset m_bom.Length, so a 10-byte file with a 3-byte mark
                    // becomes 7 bytes.
                    fs.Write(data, m_bom.Length, data.Length - m_bom.Length);
                }
            }
            catch (Exception ex)
            {
                m_errStr = ex.Message;
                RemoveTempFile();
                return false;
            }
            bool bRet = FileCopy();
            // The temporary file is deleted whether or not the copy succeeded, and the copy's
            // result is returned.
            RemoveTempFile();
            return bRet;
        }

        public string GetErrorStr()
        {
            return m_errStr;
        }

        private bool FileCopy()
        {
            bool bRet = true;
            try
            {
                // Overwrite must be true because the source file still exists at this point.
                File.Copy(m_dstPath, m_srcPath, true);
                bRet = true;
            }
            catch (Exception ex)
            {
                m_errStr = ex.Message;
                bRet = false;
            }
            return bRet;

        }

        /// <summary>
        /// Returns true only when both arrays are non-null, have equal length and match byte for
        /// byte. The loop leaves i equal to the length only when no byte differed.
        /// </summary>
        private bool CompareBom(byte[] b1, byte[] b2)
        {

            if ((null != b1) && (null != b2) && b1.Length == b2.Length)
            {
                int i = 0;
                if (i < b1.Length)
                {
                    for (i = 0; i < b1.Length; i++)
                    {
                        if (b1[i] != b2[i])
                        {
                            break;
                        }
                    }
                }
                if (i == b1.Length)
                {
                    return true;
                }
            }
            return false;

        }
        private void RemoveTempFile()
        {
            try
            {
                // Any exception is swallowed, so a failed delete leaves the .tmp file behind
                // without changing Remove's result.
                File.Delete(m_dstPath);
            }
            catch (Exception)
            {
            }
        }

    }
}
