/*
 * Tests CFSComp, which reads an FSDescriptor.xml, allocates the disc placement of its source
 * files, and then builds a disc image by copying each file to its allocated blocks. Allocation
 * writes udf.xml to the working directory and writes file_addr.map and pic_info.bin to out/. Each
 * command only starts work on a worker, so the tests poll GetProgress until it leaves
 * PROGRESS_RUNNING. Refused commands and failures reach the error delegate as status codes, and
 * GetLastError returns their text. The steps run in the order Initialize, SetFilePath,
 * StartAllocation, CreateImage; a repeated or early command is refused, but a failed or cancelled
 * step can be run again. CProgress is also checked for byte counts that overflow when multiplied
 * by 100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FileAllocator;
using FSComp;
using MuxCommon;
using Xunit;

namespace Tests
{
    public class FSCompTests : IDisposable
    {
        private readonly string m_dir;
        /// <summary>
        /// Holds one status code per reported error, in order, so a test can compare the whole
        /// sequence.
        /// </summary>
        private readonly List<MuxStatusCode> m_errors = new List<MuxStatusCode>();
        private readonly CFSComp m_comp;

        // The README's FSDescriptor.xml sample with its paths in a temp folder, and its three
        // source files (100, 3000 and 10000 bytes, each byte its offset + file number).
        public FSCompTests()
        {
            // Each test instance gets its own random folder, which Dispose deletes.
            m_dir = Path.Combine(Path.GetTempPath(), "fs_" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(m_dir, "out"));
            string[] files = { "src/BDMV/index.bdmv", "src/BDMV/MovieObject.bdmv", "src/BDMV/STREAM/00000.m2ts" };
            int[] sizes = { 100, 3000, 10000 };
            for (int i = 0; i < files.Length; i++)
            {
                byte[] data = new byte[sizes[i]];
                for (int b = 0; b < data.Length; b++)
                {
                    // Each byte is its offset plus the 1-based file number, wrapping at 256; for
                    // example, offset 10 of the third file holds 13, and offset 254 of the first
                    // file holds 0.
                    data[b] = (byte)(b + i + 1);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(m_dir, files[i])));
                File.WriteAllBytes(Path.Combine(m_dir, files[i]), data);
            }
            // README.md is read from four folders above the test binaries; its sample descriptor
            // is cut from the opening tag to the end of the closing tag.
            string readme = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../README.md"));
            // The 15 added to end is the length of "</FSDescriptor>", so the substring includes
            // the closing tag.
            int start = readme.IndexOf("<FSDescriptor "), end = readme.IndexOf("</FSDescriptor>") + 15;
            // Element text beginning with src/ or out/ is made absolute in the temp folder, so the
            // sources and outputs never touch the working directory.
            File.WriteAllText(Path.Combine(m_dir, "FSDescriptor.xml"),
                readme.Substring(start, end - start).Replace(">src/", ">" + m_dir + "/src/").Replace(">out/", ">" + m_dir + "/out/"));
            // The error delegate keeps only the status code. The warning delegate answers 0.
            m_comp = new CFSComp(s => m_errors.Add(s.StatusNum), s => 0);
        }

        public void Dispose()
        {
            // Termination runs before the folder is deleted. udf.xml is removed separately because
            // allocation writes it to the working directory, not to m_dir.
            m_comp.Termination(1000);
            Directory.Delete(m_dir, true);
            File.Delete("udf.xml");
        }

        private ProgressRetCode Wait(ref StatusInfo info)
        {
            ProgressRetCode ret;
            // Polls every 10 ms and returns the first result other than PROGRESS_RUNNING; info
            // then holds the final status.
            while ((ret = m_comp.GetProgress(ref info)) == ProgressRetCode.PROGRESS_RUNNING)
            {
                Thread.Sleep(10);
            }
            return ret;
        }

        [Fact]
        public void AllocationAndImageCreationWriteTheFilesWhereUdfXmlPlacesThem()
        {
            StatusInfo info = new StatusInfo();
            Assert.True(m_comp.Initialize());
            Assert.True(m_comp.SetFilePath(Path.Combine(m_dir, "FSDescriptor.xml")));
            Assert.True(m_comp.SetDriveType(MuxDriveType.DRIVE_TYPE_DVD));
            Assert.True(m_comp.StartAllocation());
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait(ref info));
            Assert.True(File.Exists(Path.Combine(m_dir, "out/file_addr.map")));
            Assert.True(File.Exists(Path.Combine(m_dir, "out/pic_info.bin")));

            Assert.True(m_comp.CreateImage());
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait(ref info));
            Assert.Equal(MuxStatusCode.STATUS_OK, info.StatusNum);
            Assert.Equal(100f, info.Percentage);
            // After a full run, FileName names the last source file, the 10000-byte stream.
            Assert.Equal(m_dir + "/src/BDMV/STREAM/00000.m2ts", info.FileName);
            Assert.Empty(m_errors);

            var udf = new udf_image();
            udf.ReadXml("udf.xml");
            byte[] image = File.ReadAllBytes(Path.Combine(m_dir, "out/disc.img"));
            // The image is volume_length sectors of 2048 bytes each.
            Assert.Equal(udf.volume[0].volume_length * 2048L, image.Length);
            int copied = 0;
            foreach (udf_image.fileRow file in udf.file.Rows)
            {
                byte[] data = File.ReadAllBytes(file.file_path);
                int offset = 0;
                foreach (udf_image.file_extentRow ext in file.Getfile_extentRows())
                {
                    // Extents are taken in order, each one slicing the next bytes of the source
                    // file. An extent's LBN is 288 sectors before its place in the image; for
                    // example, LBN 10 starts at byte (10 + 288) * 2048 = 610304.
                    Assert.Equal(new ArraySegment<byte>(data, offset, (int)ext.extent_length),
                        new ArraySegment<byte>(image, (int)(ext.LBN + 288) * 2048, (int)ext.extent_length));
                    offset += (int)ext.extent_length;
                }
                Assert.Equal(data.Length, offset);
                copied += data.Length;
            }
            // 100 + 3000 + 10000 bytes: every source byte was placed exactly once.
            Assert.Equal(13100, copied);
            // no other byte is written
            int nonZero = 0;
            foreach (byte b in image)
            {
                nonZero += b != 0 ? 1 : 0;
            }
            // The check is an upper bound because the sources contain zero bytes of their own, so
            // the non-zero count can fall below copied.
            Assert.True(nonZero <= copied);

            // every step is done: the next command is refused
            Assert.False(m_comp.CreateImage());
            // m_errors[0] works because this refusal is the first error reported in the test.
            Assert.Equal(MuxStatusCode.FSCOMP_ERROR_ALREADY_CREATE_IMAGE, m_errors[0]);
        }

        [Fact]
        public void ProgressOfLargeByteCountsIsTheirShare()
        {
            // 3 GB of 4 GB: the dividend times 100 is past the uint range
            CProgress progress = new CProgress();
            // The results show GetProgress gives a fraction of 1, not a percentage: 3000000000 of
            // 4000000000 gives 0.75, and 1000000000 of 4000000000 gives 0.25.
            float per = 0;
            string file = null;
            progress.ProgressNotice(3000000000u, 4000000000u);
            progress.GetProgress(ref per);
            Assert.Equal(0.75f, per);
            progress.ProgressNoticeFile(1, 1000000000u, 4000000000u, "big.m2ts");
            progress.GetProgress(1, ref per, ref file);
            Assert.Equal(0.25f, per);
        }

        [Fact]
        public void CommandsOutOfOrderAreRefusedWithTheirCodeAndText()
        {
            // Both calls made before Initialize are refused with FSCOMP_ERROR_NO_INITIALIZE.
            Assert.False(m_comp.SetFilePath("FSDescriptor.xml"));
            Assert.False(m_comp.StartAllocation());
            Assert.True(m_comp.Initialize());
            Assert.False(m_comp.Initialize());
            Assert.False(m_comp.StartAllocation());
            Assert.Equal("No Call SetFilePath.", m_comp.GetLastError());
            // CreateImage before SetFilePath reports the missing SetFilePath, which is the
            // earliest missing step, not the missing StartAllocation.
            Assert.False(m_comp.CreateImage());
            // SetFilePath accepts a file that does not exist; the failure shows up only when
            // allocation parses it.
            Assert.True(m_comp.SetFilePath(Path.Combine(m_dir, "none.xml")));
            Assert.False(m_comp.SetFilePath("FSDescriptor.xml"));
            Assert.Equal("Already SetFilePath Done.", m_comp.GetLastError());
            Assert.False(m_comp.CreateImage());
            Assert.Equal("No Call StartAllocation.", m_comp.GetLastError());
            // Each of the seven refused calls reports exactly one code, in call order.
            Assert.Equal(new[] {
                MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE, MuxStatusCode.FSCOMP_ERROR_NO_INITIALIZE,
                MuxStatusCode.FSCOMP_ERROR_ALREADY_INITIALIZE, MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH,
                MuxStatusCode.FSCOMP_ERROR_NO_CALL_SET_FILE_PATH, MuxStatusCode.FSCOMP_ERROR_ALREADY_SET_FILE_PATH,
                MuxStatusCode.FSCOMP_ERROR_NO_CALL_START_ALLOCATION }, m_errors.ToArray());

            // a failed allocation is reported, says why, and leaves the step to be run again
            m_errors.Clear();
            StatusInfo info = new StatusInfo();
            Assert.True(m_comp.StartAllocation());
            // StartAllocation itself returned true; the parse failure arrives through the worker
            // as PROGRESS_ERROR and one ERR_IM_XML_ANALYZE code.
            Assert.Equal(ProgressRetCode.PROGRESS_ERROR, Wait(ref info));
            Assert.Equal(MuxStatusCode.ERR_IM_XML_ANALYZE, Assert.Single(m_errors));
            Assert.Contains("none.xml", m_comp.GetLastError());
            // The final progress status carries the same text that GetLastError returns.
            Assert.Equal(m_comp.GetLastError(), info.ResultTemplate1);
            Assert.True(m_comp.StartAllocation());
        }

        [Fact]
        public void ACancelledStepEndsAbortedAndRunsAgainAndPauseHoldsTheWorker()
        {
            StatusInfo info = new StatusInfo();
            Assert.True(m_comp.Initialize());
            Assert.True(m_comp.SetFilePath(Path.Combine(m_dir, "FSDescriptor.xml")));

            // the worker is suspended before the command reaches it, so the cancel comes mid-run
            Assert.True(m_comp.Pause());
            Assert.True(m_comp.StartAllocation());
            Assert.True(m_comp.Cancel());
            Assert.Equal(ProgressRetCode.PROGRESS_ABORTED, Wait(ref info));
            Assert.Equal(MuxStatusCode.FSCOMP_ABORT, info.StatusNum);
            // A cancelled allocation leaves no udf.xml behind.
            Assert.False(File.Exists("udf.xml"));
            Assert.True(m_comp.StartAllocation());
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait(ref info));

            Assert.True(m_comp.Pause());
            Assert.True(m_comp.CreateImage());
            // The 300 ms wait gives a running worker time to finish, so still seeing
            // PROGRESS_RUNNING and no image shows that Pause held it.
            Thread.Sleep(300);
            Assert.Equal(ProgressRetCode.PROGRESS_RUNNING, m_comp.GetProgress(ref info));
            Assert.False(File.Exists(Path.Combine(m_dir, "out/disc.img")));
            Assert.True(m_comp.Resume());
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait(ref info));
            Assert.True(File.Exists(Path.Combine(m_dir, "out/disc.img")));
        }
    }
}
