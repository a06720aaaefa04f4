using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DBComp;
using MuxCommon;
using Xunit;

namespace Tests
{
    public class DBCompTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dbcomp-" + Guid.NewGuid().ToString("N"));
        private readonly List<StatusInfo> m_errors = new List<StatusInfo>();
        private readonly CDBComp m_comp;

        public DBCompTests()
        {
            Directory.CreateDirectory(m_dir);
            m_comp = new CDBComp(s => { lock (m_errors) m_errors.Add(s); }, s => 0);
            m_comp.Initialize();
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string Out(string name)
        {
            return Path.Combine(m_dir, name);
        }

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
            File.WriteAllText(Out("d.xml"), xml);
            MPLSInfo[] none = new MPLSInfo[0];
            Assert.True(m_comp.SetMoviePlayLists(ref none));
            Assert.True(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            ProgressRetCode ret = Wait();
            Assert.True(m_comp.Termination(5000));
            Assert.True(m_comp.Clean());
            return ret;
        }

        private static byte[] Hex(string hex)
        {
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
            return new string('0', bytes * 2);
        }

        private const string Mobj =
            "<Mobj><type_indicator>MOBJ</type_indicator><version_number>0200</version_number><movieObjects>" +
            "<MovieObject><terminalInfo><resume_intention_flag>true</resume_intention_flag><title_search_mask>1</title_search_mask></terminalInfo>" +
            "<navigation_command>218100000000000100000000</navigation_command><navigation_command>228000000000000000000000</navigation_command></MovieObject>" +
            "<MovieObject><terminalInfo><menu_call_mask>true</menu_call_mask></terminalInfo></MovieObject>" +
            "</movieObjects></Mobj>";

        [Fact]
        public void IndexSectionWritesIndexBdmv()
        {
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

            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(xml));
            Assert.Empty(m_errors);
            // Header with the Indexes address past one padding word (78 + 2), AppInfoBDMV, the
            // padding word, then Indexes: 50 bytes for first playback, top menu and two titles.
            Assert.Equal(Hex("494E4458 30323030 00000050 00000000" + Zeros(24) +
                "00000022 0000 64697363" + Zeros(28) + "ABCD" +
                "00000032 40000000 4000000000000000 80000000 C000 3030303031 00 0002" +
                "50000000 0000000100000000 80000000 8000 3030303032 00"), File.ReadAllBytes(Out("index.bdmv")));
            Assert.False(File.Exists(Out("MovieObject.bdmv")));
        }

        [Fact]
        public void MobjSectionWritesMovieObjectBdmv()
        {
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

            Assert.True(m_comp.SetMoviePlayLists(ref lists));

            Assert.Equal(new[] { "00001", "00002" }, Array.ConvertAll(m_comp.m_EpMapPlayLists, p => p.PlayListName));
            Assert.Equal(new[] { "A", "B", "B2" }, Array.ConvertAll(m_comp.m_EpMapPlayLists[0].ClipInPL, c => c.ClipName));
            Assert.Equal(new[] { false, true, true }, Array.ConvertAll(m_comp.m_EpMapPlayLists[0].ClipInPL, c => c.IsMultiangle));
            Assert.Equal(new[] { "C", "A", "S", "S2" }, Array.ConvertAll(m_comp.m_EpMapPlayLists[1].ClipInPL, c => c.ClipName));
            // The shared clip A collects the marks of both play lists; every main clip has a list.
            Assert.Equal(new ArrayList { 100u, 200u, 300u }, (ArrayList)m_comp.m_PL_MarkLists["A"]);
            Assert.Empty((ArrayList)m_comp.m_PL_MarkLists["B"]);
            Assert.Empty((ArrayList)m_comp.m_PL_MarkLists["C"]);
            Assert.Equal(3, m_comp.m_PL_MarkLists.Count);
        }

        [Fact]
        public void RunIsRefusedWhileRunningAndAfterItEndsAndCancelStopsIt()
        {
            // The worker blocks reading the description from a pipe until the test writes it.
            string fifo = Out("fifo.xml");
            Process.Start("mkfifo", fifo).WaitForExit();
            MPLSInfo[] none = new MPLSInfo[0];

            File.WriteAllText(Out("d.xml"), Mobj);
            Assert.True(m_comp.Create(fifo, m_dir, m_dir, new int[0]));
            try
            {
                StatusInfo info = new StatusInfo();
                Assert.Equal(ProgressRetCode.PROGRESS_RUNNING, m_comp.GetProgress(ref info));
                var ex = Assert.Throws<MuxApplicationException>(() => m_comp.SetMoviePlayLists(ref none));
                Assert.Equal(MuxStatusCode.MUX_THREAD_ERROR, ex.MuxErrorInfo.StatusNum);
                Assert.False(m_comp.Create(fifo, m_dir, m_dir, new int[0]));
                Assert.Equal(MuxStatusCode.MUX_THREAD_ERROR, Assert.Single(m_errors).StatusNum);
                Assert.True(m_comp.Cancel());
            }
            finally
            {
                // Written by another process: the runtime's own share check would refuse a
                // writer while the worker holds the read end.
                Process.Start("sh", "-c \"cat '" + Out("d.xml") + "' > '" + fifo + "'\"").WaitForExit();
            }
            Assert.Equal(ProgressRetCode.PROGRESS_ABORTED, Wait());
            Assert.False(File.Exists(Out("MovieObject.bdmv")));
            Assert.True(m_comp.Termination(5000));
            Assert.True(m_comp.Clean());

            // A finished run blocks both until Clean.
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Run(Mobj));
            Assert.True(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            Assert.Equal(ProgressRetCode.PROGRESS_COMPLETE, Wait());
            Assert.Throws<MuxApplicationException>(() => m_comp.SetMoviePlayLists(ref none));
            Assert.False(m_comp.Create(Out("d.xml"), m_dir, m_dir, new int[0]));
            Assert.True(m_comp.Clean());
            Assert.True(m_comp.SetMoviePlayLists(ref none));
        }

        [Theory]
        [InlineData("<index><indexes2>", MuxStatusCode.MUXERR_XMLPARSE_ERROR, "XML parse error")]
        [InlineData("<wdx><Menu/></wdx>", MuxStatusCode.MUXERR_XMLPARSE_ERROR, "unknown section <Menu>")]
        [InlineData("<Mpls/>", MuxStatusCode.MUXERR_FAILED, "Mpls sections are not supported yet")]
        [InlineData("<Mobj><movieObjects/><pExtension_data/></Mobj>", MuxStatusCode.MUXERR_FAILED, "pExtension_data")]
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
            Assert.False(File.Exists(Out("index.bdmv")));
        }
    }
}
