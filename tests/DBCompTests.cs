/*
 * Exercises CDBComp the way a host would. Each test gets a fresh temporary folder and a component
 * initialized with two delegates: an error delegate that collects into m_errors and a warning
 * delegate that answers 0. Dispose deletes the folder. Most tests write an XML description, run it
 * through Run or through Create plus Wait, and compare the written file byte for byte with a Hex
 * string; the clip tests first build the IMF input files with Imf and Cpi. Other tests call the
 * generators directly, check the play-list tables, check that calls are refused during and after a
 * run, or check the error reported for bad input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DBComp;
using DBComp.dBparse;
using MuxCommon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test has its own folder, error list and
    /// component.
    /// </summary>
    public class DBCompTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits without dashes, which keeps the folders of
        /// separate runs apart.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dbcomp-" + Guid.NewGuid().ToString("N"));
        private readonly List<StatusInfo> m_errors = new List<StatusInfo>();
        private readonly CDBComp m_comp;

        public DBCompTests()
        {
            Directory.CreateDirectory(m_dir);
            // The error delegate can run on the component's worker thread, so adds are locked;
            // tests read the list only after the run has ended.
            m_comp = new CDBComp(s => { lock (m_errors) m_errors.Add(s); }, s => 0);
            // Its return value is not checked.
            m_comp.Initialize();
        }

        public void Dispose()
        {
            // Recursive, so every generated file and subfolder is removed with it.
            Directory.Delete(m_dir, true);
        }

        private string Out(string name)
        {
            return Path.Combine(m_dir, name);
        }

        /// <summary>
        /// Polls every 10 ms and returns the first state other than PROGRESS_RUNNING, such as
        /// COMPLETE, ERROR or ABORTED; there is no time limit.
        /// </summary>
        private ProgressRetCode Wait()
        {
            StatusInfo info = new StatusInfo();
            ProgressRetCode ret;
            while ((ret = m_comp.GetProgress(ref info)) == ProgressRetCode.PROGRESS_RUNNING)
            {
                Thread.Sleep(10);
            }
            return ret;
        }

        // The host's sequence on a description written by the test.
        private ProgressRetCode Run(string xml)
        {
            // The description is always d.xml, and m_dir serves as both the IMF folder and the
            // output folder, so the outputs land beside it.
            File.WriteAllText(Out("d.xml"), xml);
            // Run always sets an empty play-list array; tests that need play lists call Create
            // themselves.
            MPLSInfo[] none = new MPLSInfo[0];
            Assert.True(m_comp.SetMoviePlayLists(ref none));
            Assert.True(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            ProgressRetCode ret = Wait();
            // Termination and Clean must succeed after a failed run too, which leaves the
            // component ready for another run.
            Assert.True(m_comp.Termination(5000));
            Assert.True(m_comp.Clean());
            return ret;
        }

        private static byte[] Hex(string hex)
        {
            // Spaces only group the digits: "0A 1B" gives { 0x0A, 0x1B }. An odd digit count drops
            // the last digit, because Length / 2 rounds down.
            hex = hex.Replace(" ", "");
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return b;
        }

        private static string Zeros(int bytes)
        {
            // Two hex digits per byte, so Zeros(24) adds 24 zero bytes to a Hex string.
            return new string('0', bytes * 2);
        }

        /// <summary>
        /// Two movie objects, the first with two 24-digit commands. The Mobj test, the refusal test
        /// and the extension theory share it, and the theory splices text into it.
        /// </summary>
        private const string Mobj =
            "<Mobj><type_indicator>MOBJ</type_indicator><version_number>0200</version_number><movieObjects>" +
            "<MovieObject><terminalInfo><resume_intention_flag>true</resume_intention_flag><title_search_mask>1</title_search_mask></terminalInfo>" +
            "<navigation_command>218100000000000100000000</navigation_command><navigation_command>228000000000000000000000</navigation_command></MovieObject>" +
            "<MovieObject><terminalInfo><menu_call_mask>true</menu_call_mask></terminalInfo></MovieObject>" +
            "</movieObjects></Mobj>";

        [Fact]
        public void IndexSectionWritesIndexBdmv()
        {
            // {0} is the playback type and {1} the object reference; string.Format fills them for
            // each entry below.
            string hdmv = "<hdmv_Title_playback_type>{0}</hdmv_Title_playback_type><title_mobj_id_ref>{1}</title_mobj_id_ref>";
            string bdj = "<bdj_Title_playback_type>{0}</bdj_Title_playback_type><title_bdjo_file_name>{1}</title_bdjo_file_name>";
            string xml = "<index><type_indicator>INDX</type_indicator><version_number>0200</version_number>" +
                "<appInfoBDMV><content_provider_user_data>disc</content_provider_user_data></appInfoBDMV>" +
                "<Padding_word_1>ABCD</Padding_word_1><indexes2>" +
                "<firstPlayback><firstPlayback_object_type>1</firstPlayback_object_type><firstPlayback_object>" + string.Format(hdmv, 1, 0) + "</firstPlayback_object></firstPlayback>" +
                "<topMenu><topMenu_object_type>2</topMenu_object_type><topMenu_object>" + string.Format(bdj, 3, "00001") + "</topMenu_object></topMenu>" +
                "<Title><title_object_type>1</title_object_type><title_access_type>1</title_access_type><title_object>" + string.Format(hdmv, 0, 1) + "</title_object></Title>" +
                "<Title><title_object_type>2</title_object_type><title_object>" + string.Format(bdj, 2, "00002") + "</title_object></Title>" +
                "</indexes2></index>";

            // The output name index.bdmv comes from the section, not from the description file
            // d.xml.
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(xml));
            Assert.Empty(m_errors);
            // Header with the Indexes address past one padding word (78 + 2), AppInfoBDMV, the
            // padding word, then Indexes: 50 bytes for first playback, top menu and two titles.
            Assert.Equal(Hex("494E4458 30323030 00000050 00000000" + Zeros(24) +
                "00000022 0000 64697363" + Zeros(28) + "ABCD" +
                "00000032 40000000 4000000000000000 80000000 C000 3030303031 00 0002" +
                "50000000 0000000100000000 80000000 8000 3030303032 00"), File.ReadAllBytes(Out("index.bdmv")));
            // The index section alone writes no movie object file.
            Assert.False(File.Exists(Out("MovieObject.bdmv")));
        }

        [Fact]
        public void MobjSectionWritesMovieObjectBdmv()
        {
            // Only a <Mobj> section is present, so only MovieObject.bdmv is checked.
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(Mobj));
            Assert.Empty(m_errors);
            // Header, MovieObjects length 38 and two objects: terminal info word, command count,
            // 12 bytes per command.
            Assert.Equal(Hex("4D4F424A 30323030 00000000" + Zeros(28) + "00000026 00000000 0002" +
                "A000 0002 218100000000000100000000 228000000000000000000000 4000 0000"),
                File.ReadAllBytes(Out("MovieObject.bdmv")));
        }

        [Fact]
        public void PlayListTablesListClipsAndCollectMarksPerClip()
        {
            // Two play lists share clip A. The first has A and a multi-angle B with the angle clip
            // B2; the second has C and A plus two sub paths.
            MPLSInfo[] lists =
            {
                new MPLSInfo
                {
                    FileName = "00001",
                    PlayList = new PlayListInfo { PlayItems = new[]
                    {
                        new PlayItemInfo { ClipInfoFileName = "A" },
                        new PlayItemInfo { ClipInfoFileName = "B", bIsMultiAngle = true, AngleClipInfoFileNames = new[] { "B2" } },
                    } },
                    PlayListMark = new[] { new PL_MarkInfo { mark_time_stamp = 100 }, new PL_MarkInfo { mark_time_stamp = 200 } },
                },
                new MPLSInfo
                {
                    FileName = "00002",
                    PlayList = new PlayListInfo
                    {
                        PlayItems = new[] { new PlayItemInfo { ClipInfoFileName = "C" }, new PlayItemInfo { ClipInfoFileName = "A" } },
                        SubPaths = new[]
                        {
                            new SubPathInfo { SubPathType = 2, SubPlayItems = new[] { new SubPlayItemInfo { ClipInfoFileName = "S", MultiClipInfoFileNames = new[] { "S2" } } } },
                            new SubPathInfo { SubPathType = 3, SubPlayItems = new[] { new SubPlayItemInfo { ClipInfoFileName = "X" } } },
                        },
                    },
                    PlayListMark = new[] { new PL_MarkInfo { ref_to_PlayItem_id = 1, mark_time_stamp = 300 } },
                },
            };

            // The tables are built at once by this call, before any Create.
            Assert.True(m_comp.SetMoviePlayLists(ref lists));

            // Play lists keep the order of the input array and are named by their FileName.
            Assert.Equal(new[] { "00001", "00002" }, Array.ConvertAll(m_comp.m_EpMapPlayLists, p => p.PlayListName));
            // An angle clip follows its play item's clip and is flagged multi-angle like it.
            Assert.Equal(new[] { "A", "B", "B2" }, Array.ConvertAll(m_comp.m_EpMapPlayLists[0].ClipInPL, c => c.ClipName));
            Assert.Equal(new[] { false, true, true }, Array.ConvertAll(m_comp.m_EpMapPlayLists[0].ClipInPL, c => c.IsMultiangle));
            // The clips of the type 2 sub path, S and its multi clip S2, follow the main path; X
            // from the type 3 sub path is not listed.
            Assert.Equal(new[] { "C", "A", "S", "S2" }, Array.ConvertAll(m_comp.m_EpMapPlayLists[1].ClipInPL, c => c.ClipName));
            // The shared clip A collects the marks of both play lists; every main clip has a list.
            Assert.Equal(new ArrayList { 100u, 200u, 300u }, (ArrayList)m_comp.m_PL_MarkLists["A"]);
            // Marks go to the clip of their play item. Both marks of list 1 leave
            // ref_to_PlayItem_id at 0, clip A, and list 2's mark refers to item 1, also A, so B
            // and C get empty lists. The lists hold uint values, hence 100u above.
            Assert.Empty((ArrayList)m_comp.m_PL_MarkLists["B"]);
            Assert.Empty((ArrayList)m_comp.m_PL_MarkLists["C"]);
            // The keys are only the main-path clips A, B and C, not B2, S, S2 or X.
            Assert.Equal(3, m_comp.m_PL_MarkLists.Count);
        }

        // Big-endian bit fields (width, value, width, value, ...), zero-padded to whole bytes,
        // after the 10-byte header of an IMF file.
        private static byte[] Imf(params ulong[] fields)
        {
            List<bool> bits = new List<bool>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Writes only the value's low width bits, most significant first; any higher bits
                // are dropped.
                for (int b = (int)fields[i] - 1; b >= 0; b--)
                {
                    bits.Add(((fields[i + 1] >> b) & 1) != 0);
                }
            }
            // The 10 header bytes stay zero, and the bits round up to whole bytes, so 3 bits still
            // take one byte.
            byte[] data = new byte[10 + (bits.Count + 7) / 8];
            for (int i = 0; i < bits.Count; i++)
            {
                // Bit i goes to byte 10 + i / 8 under the mask 0x80 >> (i % 8). Imf(4, 0xA, 4,
                // 0x5) puts 0xA5 at offset 10, for 11 bytes in all.
                data[10 + i / 8] |= bits[i] ? (byte)(0x80 >> (i % 8)) : (byte)0;
            }
            return data;
        }

        // One 17-byte CPI record: type, PTS, I picture size, start/end SPN, angle change point,
        // sequence end, GOP start, composition state (and 2 pad bits).
        private static ulong[] Cpi(ulong type, ulong pts, ulong size, ulong spn, ulong angle)
        {
            // The widths 8+33+24+32+32+1+1+1+2+2 add up to 136 bits, 17 bytes. The end SPN is
            // always the start plus 100, and the GOP start bit is always 1.
            return new ulong[] { 8, type, 33, pts, 24, size, 32, spn, 32, spn + 100, 1, angle, 1, 0, 1, 1, 2, 0, 2, 0 };
        }

        // Clip 00001: one STC sequence (PCR PID 0x1001, video 0x20000..0x1200000 at 90 kHz); video
        // PID 0x1011 with four entry points and the closing record; an audio PID, which has no EP map.
        private const string ClpiXml = "<Clpi name=\"00001\"><type_indicator>HDMV</type_indicator><version_number>0200</version_number>" +
            "<clipInfo><clip_stream_type>1</clip_stream_type><application_type>1</application_type><TS_type_info_block>" +
            "<validity_flags>128</validity_flags><format_identifier>48444D56</format_identifier></TS_type_info_block></clipInfo>" +
            "<programInfo><program_sequences><program_map_PID>256</program_map_PID><stream_in_ps><stream_PID>4113</stream_PID>" +
            "<streamCodingInfo><stream_coding_type>27</stream_coding_type><pVideo><video_format>6</video_format><frame_rate>4</frame_rate>" +
            "<aspect_ratio>3</aspect_ratio></pVideo></streamCodingInfo></stream_in_ps><stream_in_ps><stream_PID>4352</stream_PID><streamCodingInfo>" +
            "<stream_coding_type>129</stream_coding_type><pAudio><audio_presentation_type>3</audio_presentation_type><sampling_frequency>1</sampling_frequency>" +
            "<audio_language_code>jpn</audio_language_code></pAudio></streamCodingInfo></stream_in_ps></program_sequences></programInfo></Clpi>";

        private void WriteImf()
        {
            // The clip's IMF folder is named after the clip, 00001, under m_dir, which Run passes
            // as the IMF folder.
            string clip = Path.Combine(m_dir, "00001");
            Directory.CreateDirectory(Path.Combine(clip, "SSQ0", "CPI"));
            // 72 bits make 9 data bytes and a 19-byte file.
            File.WriteAllBytes(Path.Combine(clip, "m2ts.ifo"), Imf(32, 48000000, 8, 1, 32, 4096));
            // 208 bits make 26 data bytes and a 36-byte file.
            File.WriteAllBytes(Path.Combine(clip, "SSQ0", "sequence.ifo"), Imf(16, 0x1001, 32, 0, 42, 0, 42, 0, 33, 0x20000, 33, 0x1200000, 10, 0));
            // One line per PID: the PID and the stream coding type in hex, then the record file.
            // 1011/1b and 1100/81 are the decimal 4113/27 and 4352/129 of ClpiXml.
            File.WriteAllText(Path.Combine(clip, "SSQ0", "CPI", "cpi.list"), "1011 1b \"v.cpi\"\n1100 81 \"a.cpi\"\n");
            // Five 17-byte records make 85 data bytes; the angle change flags of the four entry
            // points run 1, 0, 1, 0.
            File.WriteAllBytes(Path.Combine(clip, "SSQ0", "CPI", "v.cpi"), Imf(new[]
            {
                Cpi(0, 0x20000, 100000, 0, 1), Cpi(0, 0x100000, 200000, 0x1000, 0), Cpi(0, 0x108000, 131072, 0x20010, 1),
                Cpi(0, 0x110000, 2000000, 0x20100, 0), Cpi(0xFF, 0x1200000, 0, 0x20200, 0),
            }.SelectMany(r => r).ToArray()));
        }

        [Fact]
        public void ClpiSectionWritesClipInformationFromTheImfFiles()
        {
            WriteImf();
            // Written here rather than through Run, because Run would set an empty play list and
            // this clip needs its own.
            File.WriteAllText(Out("d.xml"), ClpiXml);
            MPLSInfo[] lists =
            {
                new MPLSInfo
                {
                    // The play item marks clip 00001 as multi-angle; the expected fine entries
                    // depend on that.
                    FileName = "00001", PlayListMark = new PL_MarkInfo[0],
                    PlayList = new PlayListInfo { PlayItems = new[] { new PlayItemInfo { ClipInfoFileName = "00001", bIsMultiAngle = true } } },
                },
            };
            Assert.True(m_comp.SetMoviePlayLists(ref lists));
            Assert.True(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait());
            Assert.Empty(m_errors);

            // Each address is the previous one plus 4 plus that section's length: 40 + 4 + 176 =
            // 220, 220 + 4 + 22 = 246, 246 + 4 + 58 = 308, 308 + 4 + 60 = 372.
            Assert.Equal(Hex(
                // Header: SequenceInfo at 220, ProgramInfo at 246, CPI at 308, ClipMark at 372.
                "48444D56 30323030 000000DC 000000F6 00000134 00000174 00000000" + Zeros(12) +
                // ClipInfo (176): rate 48000000 and 4096 packets from m2ts.ifo, TS type info block.
                "000000B0 0000 01 01 00000000 02DC6C00 00001000" + Zeros(128) + "001E 80 48444D56" + Zeros(25) +
                // SequenceInfo (22): one ATC sequence with one STC sequence, times at 45 kHz.
                "00000016 00 01 00000000 01 00 1001 00000000 00010000 00900000" +
                // ProgramInfo (58): one program sequence with a video and an audio stream.
                "0000003A 00 01 00000000 0100 02 00" + "1011 15 1B 64300000" + Zeros(16) + "1100 15 81 31 6A706E" + Zeros(16) +
                // CPI (60): EP map with one video PID (3 coarse, 4 fine entries, map at 14, fine table at 28).
                "0000003C 0001 00 01 10110004000C0004 0000000E 0000001C" +
                "0000000000000000 0000400200001000 0000800200020010" +
                // Fine entries: angle change points (multi-angle clip), I end offset, PTS bits 19..9, SPN bits 16..0.
                "92000000 20001000 A0800010 71000100" +
                // ClipMark.
                "00000000"), File.ReadAllBytes(Out(Path.Combine("CLIPINF", "00001.clpi"))));
            CalClip clip = m_comp.m_EpMapPlayLists[0].ClipInPL[0];
            // FileSize 376 is the ClipMark address 372 plus its 4-byte length word, which is the
            // whole file.
            Assert.Equal(new uint[] { 3, 4, 376 }, new[] { clip.CoarseTables, clip.FineTables, clip.FileSize });
            Assert.True(m_comp.Termination(5000));
        }

        [Theory]
        [InlineData("m2ts.ifo")]
        [InlineData("SSQ0/sequence.ifo")]
        [InlineData("SSQ0/CPI/v.cpi")]
        public void ShortImfFileIsReported(string file)
        {
            WriteImf();
            string path = Path.Combine(m_dir, "00001", file);
            byte[] data = File.ReadAllBytes(path);
            // Drops the last byte, so reading runs short of the bits the file should hold.
            File.WriteAllBytes(path, data.Take(data.Length - 1).ToArray());

            // Run still requires Termination and Clean to succeed after the error.
            Assert.Equal(ProgressRetCode.PROGRESS_ERROR, Run(ClpiXml));
            StatusInfo e = Assert.Single(m_errors);
            Assert.Equal(MuxStatusCode.MUXERR_FILE_ERROR, e.StatusNum);
            // The message names the file by its clip-relative path with forward slashes, exactly
            // as the InlineData gives it.
            Assert.Contains("00001/" + file, e.ResultTemplate1);
        }

        [Fact]
        public void RunIsRefusedWhileRunningAndAfterItEndsAndCancelStopsIt()
        {
            // The worker blocks reading the description from a pipe until the test writes it.
            string fifo = Out("fifo.xml");
            // mkfifo creates a named pipe, so this test needs a system that provides mkfifo and
            // sh.
            Process.Start("mkfifo", fifo).WaitForExit();
            MPLSInfo[] none = new MPLSInfo[0];

            // d.xml holds the content that the finally block later pipes into the fifo.
            File.WriteAllText(Out("d.xml"), Mobj);
            // Create returns at once while the worker waits on the pipe.
            Assert.True(m_comp.Create(fifo, m_dir, m_dir, new int[0]));
            try
            {
                StatusInfo info = new StatusInfo();
                Assert.Equal(ProgressRetCode.PROGRESS_RUNNING, m_comp.GetProgress(ref info));
                // While the worker runs, play lists cannot be set: the call throws
                // MUX_THREAD_ERROR instead of returning false.
                var ex = Assert.Throws<MuxApplicationException>(() => m_comp.SetMoviePlayLists(ref none));
                Assert.Equal(MuxStatusCode.MUX_THREAD_ERROR, ex.MuxErrorInfo.StatusNum);
                // A second Create is refused with false. Between them, the throwing call and this
                // one leave exactly one MUX_THREAD_ERROR in m_errors.
                Assert.False(m_comp.Create(fifo, m_dir, m_dir, new int[0]));
                Assert.Equal(MuxStatusCode.MUX_THREAD_ERROR, Assert.Single(m_errors).StatusNum);
                // Cancel is accepted while the worker still waits for its input.
                Assert.True(m_comp.Cancel());
            }
            finally
            {
                // Written by another process: the runtime's own share check would refuse a
                // writer while the worker holds the read end.
                Process.Start("sh", "-c \"cat '" + Out("d.xml") + "' > '" + fifo + "'\"").WaitForExit();
            }
            // Once the description arrives, the worker honours the cancel: it ends ABORTED and
            // writes no MovieObject.bdmv.
            Assert.Equal(ProgressRetCode.PROGRESS_ABORTED, Wait());
            Assert.False(File.Exists(Out("MovieObject.bdmv")));
            // Termination and Clean bring the component back to a state in which Run succeeds
            // again.
            Assert.True(m_comp.Termination(5000));
            Assert.True(m_comp.Clean());

            // A finished run blocks both until Clean.
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(Mobj));
            // Run ended with Clean, so a new Create is accepted.
            Assert.True(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait());
            // This run has completed and Clean has not been called, so setting play lists throws
            // and Create returns false.
            Assert.Throws<MuxApplicationException>(() => m_comp.SetMoviePlayLists(ref none));
            Assert.False(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            Assert.True(m_comp.Clean());
            // Clean lifts the block.
            Assert.True(m_comp.SetMoviePlayLists(ref none));
        }

        private static string Stream(string name, string entry, int codingType, string attributes, string more = "")
        {
            // more goes after stream_attributes, inside the stream element. Stream("s", "e", 27,
            // "") gives
            // <s><stream_entry>e</stream_entry><stream_attributes><stream_coding_type>27</stream_coding_type></stream_attributes></s>.
            return "<" + name + "><stream_entry>" + entry + "</stream_entry><stream_attributes><stream_coding_type>" + codingType +
                "</stream_coding_type>" + attributes + "</stream_attributes>" + more + "</" + name + ">";
        }

        /// <summary>
        /// {0} is the clip name, used alike for play items, angles and sub play items.
        /// </summary>
        private const string Clip = "<clip_Information_file_name>{0}</clip_Information_file_name><clip_codec_identifier>M2TS</clip_codec_identifier>";

        [Fact]
        public void MplsSectionWritesPlayListWithItsExtensionData()
        {
            // In the expected bytes, the PIDs 4113, 4608 and 6656 appear as 0x1011, 0x1200 and
            // 0x1A00, and the times 100 to 400 as 0x64 to 0x190. The output name 00002.mpls comes
            // from the name attribute.
            string xml = "<Mpls name=\"00002\"><type_indicator>MPLS</type_indicator><version_number>0200</version_number><playList>" +
                "<PlayItem>" + string.Format(Clip, "00001") + "<in_time>100</in_time><out_time>200</out_time><stn_table>" +
                Stream("primary_video_stream", "<type>1</type><sel_1_ref_to_stream_PID_of_mainClip>4113</sel_1_ref_to_stream_PID_of_mainClip>",
                    27, "<pVideo><video_format>6</video_format><frame_rate>4</frame_rate></pVideo>") +
                Stream("PG_textST_stream", "<type>2</type><sel_2_ref_to_stream_PID_of_subClip>4608</sel_2_ref_to_stream_PID_of_subClip>",
                    144, "<pPG><PG_language_code>jpn</PG_language_code></pPG>") +
                "</stn_table></PlayItem>" +
                "<PlayItem>" + string.Format(Clip, "00002") + "<is_multi_angle>true</is_multi_angle><connection_condition>5</connection_condition>" +
                "<in_time>300</in_time><out_time>400</out_time><multi_clip_entries><is_seamless_angle_change>true</is_seamless_angle_change>" +
                "<Angle>" + string.Format(Clip, "00003") + "<ref_to_STC_id>1</ref_to_STC_id></Angle></multi_clip_entries><stn_table>" +
                Stream("secondary_audio_stream", "<type>3</type><sel_3_ref_to_stream_PID_of_mainClip>6656</sel_3_ref_to_stream_PID_of_mainClip>",
                    161, "<pAudio><audio_presentation_type>3</audio_presentation_type><sampling_frequency>1</sampling_frequency><audio_language_code>eng</audio_language_code></pAudio>",
                    "<comb_primary_audio><primary_audio_id_ref>0</primary_audio_id_ref></comb_primary_audio>") +
                "</stn_table></PlayItem>" +
                "<SubPath><subPath_type>2</subPath_type><SubPlayItem>" + string.Format(Clip, "00004") + "<sp_connection_condition>1</sp_connection_condition>" +
                "<subPlayItem_IN_time>100</subPlayItem_IN_time><subPlayItem_OUT_time>200</subPlayItem_OUT_time></SubPlayItem></SubPath></playList><playListMark>" +
                "<PL_Mark><mark_type>1</mark_type><mark_time_stamp>100</mark_time_stamp><entry_ES_PID>65535</entry_ES_PID></PL_Mark>" +
                "<PL_Mark><mark_type>1</mark_type><ref_to_PlayItem_id>1</ref_to_PlayItem_id><mark_time_stamp>300</mark_time_stamp><entry_ES_PID>65535</entry_ES_PID></PL_Mark></playListMark>" +
                "<pExtension_data><ext_data_entry><ID1>1</ID1><ID2>1</ID2></ext_data_entry><data_blocks><PipMetaData><metadata_block_header>" +
                "<ref_to_PlayItem_id>1</ref_to_PlayItem_id><pip_timeline_type>1</pip_timeline_type><flags><is_luma_key>true</is_luma_key></flags>" +
                "<Select_luma_key><IsLumaKey1><upper_limit_luma_key>16</upper_limit_luma_key></IsLumaKey1></Select_luma_key></metadata_block_header>" +
                "<metadata_block><metadata_block_data><pip_metadata><pip_metadata_time_stamp>300</pip_metadata_time_stamp><pip_composition_metadata>" +
                "<pip_horizontal_position>100</pip_horizontal_position><pip_vertical_position>50</pip_vertical_position><pip_scale>1</pip_scale>" +
                "</pip_composition_metadata></pip_metadata></metadata_block_data></metadata_block></PipMetaData></data_blocks></pExtension_data></Mpls>";

            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(xml));
            Assert.Empty(m_errors);
            // The section addresses add up: 58 + 4 + 210 = 272, and 272 + 4 + 30 = 306.
            Assert.Equal(Hex(
                // Header: PlayList at 58, marks at 272, extension at 306; AppInfoPlayList (14).
                "4D504C53 30323030 0000003A 00000110 00000132" + Zeros(20) + "0000000E 00 00 0000" + Zeros(8) + "0000" +
                // PlayList (210): 2 play items, 1 sub path.
                "000000D2 0000 0002 0001" +
                // Play item 1 (80): clip, times, STN (46) with a video (type 1) and a PG stream (type 2).
                "0050 3030303031 4D325453 0000 00 00000064 000000C8" + Zeros(8) + "00 00 0000" +
                "002E 0000 01 00 01 00" + Zeros(8) + "09 01 1011 000000000000 05 1B 64000000" + "09 02 00 00 1200 00000000 05 90 6A706E 00" +
                // Play item 2 (80): multi-angle, connection condition 5, one more angle; STN (34) with a
                // secondary audio stream (type 3) and one primary audio reference plus its pad byte.
                "0050 3030303032 4D325453 0015 00 0000012C 00000190" + Zeros(8) + "00 00 0000" + "02 01 3030303033 4D325453 01" +
                "0022 0000 00 00 00 00 0100000000000000" + "09 03 00 1A00 0000000000 05 A1 31 656E67" + "01 00 00 00" +
                // Sub path (36) with one sub play item (28).
                "00000024 00 02 0000 00 01" + "001C 3030303034 4D325453 00000002 00 00000064 000000C8 0000 00000000" +
                // PlayListMark (30): 2 marks.
                "0000001E 0002" + "00 01 0000 00000064 FFFF 00000000" + "00 01 0001 0000012C FFFF 00000000" +
                // Extension data (50): one entry (ID 1/1, block at 24, 30 bytes), PiP block (26): a header
                // with luma key 16 and its data at 20, one metadata entry.
                "00000032 00000018 000000 01 0001 0001 00000018 0000001E" +
                "0000001A 0001 0001 00 00 1800 00 10 0000 00000014 0001 0000012C 06403210"),
                File.ReadAllBytes(Out(Path.Combine("PLAYLIST", "00002.mpls"))));
        }

        [Fact]
        public void IndexExtensionDataIsWrittenAtItsStartAddress()
        {
            // An HDMV object with an empty body. The Replace below turns every firstPlayback in it
            // into topMenu, which gives the top-menu entry.
            string hdmv = "<firstPlayback_object_type>1</firstPlayback_object_type><firstPlayback_object/>";
            string xml = "<index><indexes2><firstPlayback>" + hdmv + "</firstPlayback><topMenu>" + hdmv.Replace("firstPlayback", "topMenu") +
                "</topMenu></indexes2><pExtension_data><ext_data_entry><ID1>2</ID1><ID2>1</ID2></ext_data_entry><data_blocks>" +
                "<lpcm_down_mix_coefficient><HDMV_LPCM_down_mix_coefficient><ref_to_stream_index>1</ref_to_stream_index>" +
                "<mixing_phase_for_ch1_to_left>true</mixing_phase_for_ch1_to_left><mixing_phase_for_ch8_to_right>1</mixing_phase_for_ch8_to_right>" +
                "<down_mix_coefficient_for_ch1_to_left>9</down_mix_coefficient_for_ch1_to_left><down_mix_coefficient_for_ch8_to_right>7</down_mix_coefficient_for_ch8_to_right>" +
                "</HDMV_LPCM_down_mix_coefficient></lpcm_down_mix_coefficient></data_blocks></pExtension_data></index>";

            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(xml));
            Assert.Empty(m_errors);
            // The header word at offset 12 holds that sum, 0x6C = 108, and the extension bytes
            // compared below start at 108.
            byte[] file = File.ReadAllBytes(Out("index.bdmv"));
            // After the 78 bytes up to the Indexes and their 4 + 26 bytes.
            Assert.Equal(Hex("0000006C"), file.Skip(12).Take(4));
            // Extension (46): one entry (block at 24, 25 bytes); the 19-byte LPCM entry gets a pad byte.
            Assert.Equal(Hex("0000002E 00000018 000000 01 0002 0001 00000018 00000019" +
                "00000015 0001 01 8001 09" + Zeros(14) + "07 00"), file.Skip(108));
        }

        /// <summary>
        /// An LPCM extension whose coefficient element is empty. It still makes a 46-byte
        /// extension, like the one in the index test.
        /// </summary>
        private const string LpcmExtension = "<pExtension_data><ext_data_entry><ID1>2</ID1><ID2>1</ID2></ext_data_entry><data_blocks>" +
            "<lpcm_down_mix_coefficient><HDMV_LPCM_down_mix_coefficient/></lpcm_down_mix_coefficient></data_blocks></pExtension_data>";

        [Theory]
        [InlineData("")]
        [InlineData("<length>38</length>")]
        public void MobjExtensionDataIsWrittenAtItsStartAddress(string length)
        {
            // Puts the optional length right after <movieObjects> and the extension just before
            // </Mobj>. Both cases are checked against the same bytes, so a stated length of 38,
            // equal to the computed one, changes nothing.
            string xml = Mobj.Replace("<movieObjects>", "<movieObjects>" + length).Replace("</Mobj>", LpcmExtension + "</Mobj>");

            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(xml));
            Assert.Empty(m_errors);
            byte[] file = File.ReadAllBytes(Out("MovieObject.bdmv"));
            // After the 40-byte header and MovieObjects' 4 + 38 bytes: the extension's 4 + 46 bytes.
            Assert.Equal(Hex("00000052"), file.Skip(8).Take(4));
            // 0x52 = 82 is the start address from the header, and the word found there is the
            // extension's length, 0x2E = 46.
            Assert.Equal(Hex("0000002E"), file.Skip(82).Take(4));
            // 82 + 4 + 46 = 132, so nothing follows the extension.
            Assert.Equal(82 + 50, file.Length);
        }

        // The generators as CwdxParse runs them, on data that the parsers do not make.
        [Fact]
        public void IndexStringLongerThanItsFieldIsCut()
        {
            // The generator is called without parsing, so every list it reads is set here by hand,
            // each one empty.
            CParseIndex.DBData data = new CParseIndex.DBData();
            // 40 characters for a field that ends at byte 78, where the Indexes start.
            data.appInfoBDMV.content_provider_user_data = new string('x', 40);
            data.loop_Padding_word_1 = data.loop_Padding_word_2 = data.loop_Padding_word_3 = new ArrayList();
            data.indexes2.firstPlayback.firstPlayback_object = data.indexes2.topMenu.topMenu_object = new CParseIndex.Title_mobj();
            data.indexes2.loop_Title = new ArrayList();

            Assert.True(new CGenerateIndex(null, null).Generate(ref data, Out("index.bdmv")));
            byte[] file = File.ReadAllBytes(Out("index.bdmv"));
            // 32 bytes of the text, then the Indexes at 78 (length 26).
            Assert.Equal(Hex("78787878 0000001A"), file.Skip(74).Take(8));
            // 108 bytes, the same as with a fitting text: the cut shifts nothing after the field.
            Assert.Equal(78 + 4 + 26, file.Length);
        }

        [Fact]
        public void ClpiPaddingBetweenCoarseAndFineEntriesIsCounted()
        {
            CParseClipDescriptor.DBData data = new CParseClipDescriptor.DBData();
            // Fixed-size fields get arrays of their full size: 4, 9 and 16 bytes.
            data.clipInfo.TS_type_info_block.format_identifier = new byte[4];
            data.clipInfo.TS_type_info_block.network_information = new byte[9];
            data.clipInfo.TS_type_info_block.stream_format_name = new byte[16];
            data.loop_Padding_word_1 = data.loop_Padding_word_2 = data.loop_Padding_word_3 = new ArrayList();
            data.loop_Padding_word_4 = data.loop_Padding_word_5 = data.loop_Padding_word_6 = new ArrayList();
            CParseClipDescriptor.EP_map_for_one_stream_PID_entry map = new CParseClipDescriptor.EP_map_for_one_stream_PID_entry();
            map.ep_map_for_one_stream_PID.loop_EP_coarse_entries = new ArrayList();
            // One padding word between the empty coarse and fine entry lists; its 2 bytes count in
            // the CPI length of 22.
            map.ep_map_for_one_stream_PID.loop_Padding_word = new ArrayList { 0xFFFF };
            map.ep_map_for_one_stream_PID.loop_EP_fine_entries = new ArrayList();
            data.cpi.cpi_data = new CParseClipDescriptor.CPI_data { ep_map = new CParseClipDescriptor.EP_map
            {
                number_of_stream_PID_entries = 1,
                loop_stream_PID_entries = new ArrayList { new CParseClipDescriptor.Stream_PID_entry() },
                loop_EP_map_for_one_stream_PID = new ArrayList { map },
            } };

            // The clip generator takes a CwdxParse built over m_comp; both delegates are null
            // here.
            Assert.True(new CGenerateClipInformation(new CwdxParse(m_comp, null, null), null, null).Generate(ref data, Out("00001.clpi")));
            byte[] file = File.ReadAllBytes(Out("00001.clpi"));
            // CPI at 232 (22 bytes: its head, one stream PID entry, the map's address and the
            // padding word), then ClipMark at 258.
            Assert.Equal(Hex("000000E8 00000102"), file.Skip(16).Take(8));
            Assert.Equal(Hex("00000016"), file.Skip(232).Take(4));
            // The file ends with ClipMark's 4-byte length word, at 262.
            Assert.Equal(258 + 4, file.Length);
        }

        /// <summary>
        /// A play-list prefix that stops inside stream_coding_type; each theory case completes it
        /// with a type and its attributes.
        /// </summary>
        private const string MplsStream = "<Mpls name=\"00001\"><playList><PlayItem><stn_table><primary_video_stream><stream_entry><type>1</type></stream_entry>" +
            "<stream_attributes><stream_coding_type>";

        /// <summary>
        /// Every case must fail the run with exactly one error of the given code whose text
        /// contains the given part.
        /// </summary>
        [Theory]
        [InlineData("<index><indexes2>", MuxStatusCode.MUXERR_XMLPARSE_ERROR, "XML parse error")]
        [InlineData("<wdx><Menu/></wdx>", MuxStatusCode.MUXERR_XMLPARSE_ERROR, "unknown section <Menu>")]
        [InlineData("<Clpi name=\"00009\"><clipInfo/><programInfo/></Clpi>", MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR, "00009/m2ts.ifo")]
        [InlineData(MplsStream + "3</stream_coding_type></stream_attributes></primary_video_stream></stn_table></PlayItem></playList></Mpls>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "primary_video_stream: unknown stream_coding_type 3")]
        [InlineData(MplsStream + "27</stream_coding_type><pAudio/></stream_attributes></primary_video_stream></stn_table></PlayItem></playList></Mpls>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "stream_coding_type 27 has the attributes pVideo, not pAudio")]
        [InlineData("<Mobj><movieObjects/><pExtension_data><ext_data_entry/><data_blocks><PipMetaData><metadata_block_header><flags><is_luma_key>true</is_luma_key>" +
            "</flags><Select_luma_key><IsLumaKey0/></Select_luma_key></metadata_block_header><metadata_block/></PipMetaData></data_blocks></pExtension_data></Mobj>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "Select_luma_key must be IsLumaKey1 for is_luma_key True")]
        [InlineData("<Mobj><movieObjects><MovieObject><navigation_command>2181</navigation_command></MovieObject></movieObjects></Mobj>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "navigation_command: 24 hex digits expected")]
        [InlineData("<index><indexes2><firstPlayback><firstPlayback_object_type>1</firstPlayback_object_type><firstPlayback_object>" +
            "<title_mobj_id_ref>70000</title_mobj_id_ref></firstPlayback_object></firstPlayback></indexes2></index>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "title_mobj_id_ref: ")]
        [InlineData("<index><indexes2><firstPlayback><firstPlayback_object_type>3</firstPlayback_object_type></firstPlayback></indexes2></index>",
            MuxStatusCode.MUXERR_XMLPARSE_ERROR, "firstPlayback_object is 3, not 1 (HDMV) or 2 (BD-J)")]
        [InlineData("<index><type_indicator>INDEX</type_indicator></index>", MuxStatusCode.MUXERR_XMLPARSE_ERROR, "type_indicator: at most 4 characters")]
        public void BadDescriptionIsReportedThroughTheErrorDelegate(string xml, MuxStatusCode code, string text)
        {
            Assert.Equal(ProgressRetCode.PROGRESS_ERROR, Run(xml));
            StatusInfo e = Assert.Single(m_errors);
            Assert.Equal(code, e.StatusNum);
            Assert.Contains(text, e.ResultTemplate1);
            // No index.bdmv is left behind, whether or not the case is an index section.
            Assert.False(File.Exists(Out("index.bdmv")));
        }
    }
}
