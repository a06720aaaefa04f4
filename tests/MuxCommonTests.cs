/*
 * Tests how CMuxBase turns a status code into a notice. The code picks a table entry whose
 * Template1, here "{1}.{2}: {5}", is filled from an array of caller details. In those arrays, slot
 * 0 is the assembly, 1 the class, 2 the method and 5 the detail. The finished notice is sent to
 * the error or warning delegate. Also covered are MuxApplicationException surviving
 * BinaryFormatter serialization and table faults being reported as MUX_SN_E_EXCEPTION.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MuxCommon;
using Xunit;

namespace Tests
{
    public class MuxCommonTests
    {
        // A component as the suite writes them: derived from CMuxBase, bound to the host's delegates.
        private class Component : CMuxBase
        {
            public Component(ErrorDelegate e, WarningDelegate w) : base(e, w) { }

            /// <summary>
            /// Sets the entry's Template1 to any value, null included. The finally block in the
            /// last test uses it to put the template back.
            /// </summary>
            public void ClearTemplate1(MuxStatusCode code, string value)
            {
                ((StatusCodeTableInfo)statusCodeTable[code.ToString()]).Template1 = value;
            }
        }

        private readonly List<StatusInfo> m_errors = new List<StatusInfo>();
        private readonly List<StatusInfo> m_warnings = new List<StatusInfo>();
        private readonly Component m_comp;

        public MuxCommonTests()
        {
            // The warning delegate returns 7, which InternalWarning must hand back to its caller.
            m_comp = new Component(s => m_errors.Add(s), s => { m_warnings.Add(s); return 7; });
        }

        [Fact]
        public void NoticesAreFormattedFromTheStatusCodeTable()
        {
            m_comp.SetErrorInfo(MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR, "a.m2ts", 50f, "a.m2ts");
            StatusInfo e = Assert.Single(m_errors);
            Assert.Equal(MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR, e.StatusNum);
            // When only a detail string is given, the class and method in the text come from the
            // calling test method.
            Assert.Equal("MuxCommonTests.NoticesAreFormattedFromTheStatusCodeTable: cannot open the source file a.m2ts", e.ResultTemplate1);
            Assert.Equal("Tests.dll", e.ResultTemplate2);
            Assert.Equal(50f, e.Percentage);

            Assert.Equal(7, m_comp.InternalWarning(MuxStatusCode.STS_WAR_ALLOCATE_CLIPINFO_SIZE, "short id"));
            Assert.Equal("MuxCommonTests.NoticesAreFormattedFromTheStatusCodeTable: short id", Assert.Single(m_warnings).ResultTemplate1);

            StatusInfo d = m_comp.GetDetailMsg(MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR, "a.m2ts", 50f, "a.m2ts");
            Assert.Equal(e.ResultTemplate1, d.ResultTemplate1);
            // The array is used as given: slots 1, 2 and 5 fill the template, giving "C.M: ... x".
            StatusInfo c = MuxNotice.ConvertString(MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR, new[] { "m", "C", "M", "", "", "x" }, 0, "");
            Assert.Equal("C.M: cannot open the source file x", c.ResultTemplate1);
            Assert.Equal("Source file open error", MuxNotice.GetStatusString(MuxStatusCode.MUX_SOURCE_FILE_OPEN_ERROR));

            var ex = Assert.Throws<MuxApplicationException>(() => m_comp.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, "bad"));
            Assert.EndsWith(": XML parse error: bad", ex.MuxErrorInfo.ResultTemplate1);

            var stream = new MemoryStream();
            // The exception's MuxErrorInfo must survive a BinaryFormatter round trip unchanged.
            new BinaryFormatter().Serialize(stream, ex);
            stream.Position = 0;
            var copy = (MuxApplicationException)new BinaryFormatter().Deserialize(stream);
            Assert.Equal(ex.MuxErrorInfo, copy.MuxErrorInfo);

            // Passing the exception forwards its info unchanged to the error delegate.
            m_comp.SetErrorInfo(copy);
            Assert.Equal(ex.MuxErrorInfo, m_errors[1]);
        }

        [Fact]
        public void ACallerArrayHasItsBlankSlotsFilledAndATooShortOneIsAnError()
        {
            string[] info = new string[6];
            info[5] = "detail";
            // The caller's blank slots 0 to 2 are filled in place, and the detail in slot 5 is
            // kept.
            m_comp.SetErrorInfo(MuxStatusCode.STS_FAIL_ALLOCATE_XML, info);
            Assert.Equal("Tests.dll", info[0]);
            Assert.Equal("Component", info[1]);
            Assert.Equal("ACallerArrayHasItsBlankSlotsFilledAndATooShortOneIsAnError", info[2]);
            Assert.Equal("Component.ACallerArrayHasItsBlankSlotsFilledAndATooShortOneIsAnError: detail", m_errors[0].ResultTemplate1);

            // {5} is past a three-slot array: the table is blamed with a substitute notice.
            m_comp.SetErrorInfo(MuxStatusCode.STS_FAIL_ALLOCATE_XML, new string[3]);
            // When the template cannot be filled, the error delegate instead gets
            // MUX_SN_E_EXCEPTION with percentage -1 and text naming the failing code.
            Assert.Equal(MuxStatusCode.MUX_SN_E_EXCEPTION, m_errors[1].StatusNum);
            Assert.Equal(-1f, m_errors[1].Percentage);
            Assert.Equal("StatusCodeTable.xml Error Code:[STS_FAIL_ALLOCATE_XML] ", m_errors[1].ResultTemplate1);
        }

        [Fact]
        public void ACodeWithoutATemplateIsReportedAsATableError()
        {
            // With a null template, the three calls below take three different paths: the delegate
            // gets a substitute error, GetDetailMsg returns the table-error text, and
            // InternalWarning throws a plain Exception without calling the warning delegate.
            m_comp.ClearTemplate1(MuxStatusCode.MX_STS_ERR, null);
            try
            {
                m_comp.SetErrorInfo(MuxStatusCode.MX_STS_ERR, "x");
                Assert.Equal(MuxStatusCode.MUX_SN_E_EXCEPTION, Assert.Single(m_errors).StatusNum);
                Assert.StartsWith("StatusCodeTable.xml Err Status Code :[MX_STS_ERR]",
                    m_comp.GetDetailMsg(MuxStatusCode.MX_STS_ERR, "x", 0, "").ResultTemplate1);
                Assert.Throws<System.Exception>(() => m_comp.InternalWarning(MuxStatusCode.MX_STS_ERR, "x"));
                Assert.Empty(m_warnings);
            }
            finally
            {
                // Restores the template the other tests expect, even if an assertion fails.
                m_comp.ClearTemplate1(MuxStatusCode.MX_STS_ERR, "{1}.{2}: {5}");
            }
        }
    }
}
