// STAND-IN: the UDF image writer that FSComp's CProcThread.OnCreate drives. The real engine writes a
// UDF file system image; this stand-in writes no UDF descriptors at all (no volume recognition or
// volume descriptors, anchors, partition or file set descriptors, file entries, directories,
// metadata file, mirror, UID mapping data or space bitmap: those sectors stay zero). It reads
// udf.xml, the allocator's layout, and writes the image file(s) named there: each file's data
// copied extent by extent to byte (LBN + 288) * 2048, zeros elsewhere, the volume length long; with
// a layer break, IMAGE_0 holds LSN [0, 288 + LBN) and IMAGE_1 the rest. It writes no MDC_ image and
// no named streams, does not validate udf.xml against the schema given to Init, and ignores the
// drive type.
using System;
using System.IO;
using System.Threading;
using FileAllocator;
using FSComp;
using MuxCommon;

namespace FSBuilder
{
    public class CFSBuilder : CMuxBase
    {
        private const int SECTOR = 2048;
        private const long PARTITION_START = 288;    // LSN of LBN 0

        private string m_pUdfXml;
        private CNotice m_pNotice;
        private FileStream[] m_images;
        private long m_split;                        // byte offset of the volume where IMAGE_1 starts
        private string m_pLastError;
        private MuxStatusCode m_eLastError = MuxStatusCode.STATUS_OK;

        public CFSBuilder(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
        }

        /// <summary>Stores the path of udf.xml; the schema is not used.</summary>
        public bool Init(string pUdfXml, string pUdfSchema)
        {
            if (pUdfXml == null)
            {
                return Fail(MuxStatusCode.STS_INVALID_PARAM, "udf.xml path is null.");
            }
            m_pUdfXml = pUdfXml;
            return true;
        }

        /// <summary>Nothing in the image depends on the drive type.</summary>
        public void SetDriveType(MuxDriveType type)
        {
        }

        /// <summary>
        /// Like CFileAllocator.Allocate: false only when Init was not called or the notice is null;
        /// otherwise the end is reported through the notice (End, then EndNotice).
        /// </summary>
        public bool CreateImage(CNotice pNotice, bool bThread)
        {
            if (m_pUdfXml == null || pNotice == null)
            {
                return Fail(MuxStatusCode.STS_INVALID_PARAM, "Init has not been called or the notice is null.");
            }
            m_pNotice = pNotice;
            if (bThread)
            {
                new Thread(new ThreadStart(ThreadProc)).Start();
            }
            else
            {
                ThreadProc();
            }
            return true;
        }

        public string GetLastError()
        {
            return m_pLastError;
        }

        public int GetLastErrorCode()
        {
            return (int)m_eLastError;
        }

        private bool Fail(MuxStatusCode code, string text)
        {
            m_eLastError = code;
            m_pLastError = text;
            SetErrorInfo(code, text);
            return false;
        }

        private void ThreadProc()
        {
            MuxStatusCode code = MuxStatusCode.MUX_READ_XML_FILE_ERROR;
            string what = m_pUdfXml;
            CNotice.EndNo end = CNotice.EndNo.NORMAL;
            try
            {
                udf_image udf = new udf_image();
                udf.ReadXml(m_pUdfXml);
                udf_image.outputRow output = udf.output[0];
                long length = udf.volume[0].volume_length * (long)SECTOR;
                bool twoLayers = udf.layer_break_point.Count != 0;
                m_split = twoLayers ? (PARTITION_START + udf.layer_break_point[0].LBN) * SECTOR : length;

                // The image file(s), zero filled to the volume length.
                code = MuxStatusCode.STS_FAIL_CREATE_FILE;
                m_images = new FileStream[twoLayers ? 2 : 1];
                what = twoLayers ? output.IMAGE_0 : output.IMAGE;
                m_images[0] = new FileStream(what, FileMode.Create, FileAccess.Write);
                m_images[0].SetLength(m_split);
                if (twoLayers)
                {
                    what = output.IMAGE_1;
                    m_images[1] = new FileStream(what, FileMode.Create, FileAccess.Write);
                    m_images[1].SetLength(length - m_split);
                }

                // Progress in sectors of file data.
                uint total = 0, done = 0;
                foreach (udf_image.fileRow file in udf.file.Rows)
                {
                    foreach (udf_image.file_extentRow ext in file.Getfile_extentRows())
                    {
                        total += (ext.extent_length + SECTOR - 1) / SECTOR;
                    }
                }

                byte[] buf = new byte[512 * SECTOR];
                foreach (udf_image.fileRow file in udf.file.Rows)
                {
                    code = MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR;
                    what = file.file_path;
                    using (FileStream src = new FileStream(file.file_path, FileMode.Open, FileAccess.Read))
                    {
                        code = MuxStatusCode.RC_ERROR_IO;
                        foreach (udf_image.file_extentRow ext in file.Getfile_extentRows())
                        {
                            long pos = (PARTITION_START + ext.LBN) * SECTOR;
                            for (uint left = ext.extent_length; left > 0; )
                            {
                                if (m_pNotice.IsAborted())
                                {
                                    throw new OperationCanceledException();
                                }
                                int n = src.Read(buf, 0, (int)Math.Min(left, (uint)buf.Length));
                                if (n <= 0)
                                {
                                    throw new EndOfStreamException("the source file is shorter than its extents.");
                                }
                                Write(pos, buf, n);
                                pos += n;
                                left -= (uint)n;
                                done += (uint)(n + SECTOR - 1) / SECTOR;
                                m_pNotice.ProgressNoticeFile(0, done, total, file.file_path);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                end = CNotice.EndNo.ABORTED;
                Fail(MuxStatusCode.FSCOMP_ABORT, "The image creation was aborted.");
            }
            catch (Exception e)
            {
                end = CNotice.EndNo.TERMINATE;
                Fail(code, what + ": " + e.Message);
            }
            finally
            {
                foreach (FileStream image in m_images ?? new FileStream[0])
                {
                    if (image != null)
                    {
                        image.Close();
                    }
                }
            }
            m_pNotice.End();
            m_pNotice.EndNotice((int)end);
        }

        // Writes at a byte offset of the volume, into IMAGE_1 from m_split on.
        private void Write(long pos, byte[] buf, int count)
        {
            for (int off = 0, n; off < count; off += n, pos += n)
            {
                int layer = pos < m_split ? 0 : 1;
                n = layer == 0 ? (int)Math.Min(count - off, m_split - pos) : count - off;
                m_images[layer].Position = layer == 0 ? pos : pos - m_split;
                m_images[layer].Write(buf, off, n);
            }
        }
    }
}
