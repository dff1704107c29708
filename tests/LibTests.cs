/*
 * Checks XMLServerInfo against cache files that each test writes into a temporary folder. It also
 * checks that host-name resolution returns an IPv4 address or leaves the caller's value untouched,
 * and that the operation log gets a dated line. The cache tests need only the file system. The
 * resolver test needs localhost to resolve, and the log test writes into the program's folder.
 */
using System;
using System.IO;
using ASM970.Lib.Common;
using ASM970.Lib.OperationLog;
using ASM970.Lib.ResolveHost;
using ASM970.Lib.XML;
using Xunit;

namespace LPanel.Tests
{
    /// <summary>
    /// The reader of the system's XML, over a cache folder that each test writes.
    /// </summary>
    public class XMLServerInfoTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own empty folder
        /// and tests can't see each other's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly XMLServerInfo info = new XMLServerInfo();

        public XMLServerInfoTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "cache"));
            // Matches the CacheFilePath convention of a trailing separator, although Path.Combine
            // in the reader would accept either form.
            info.CacheFilePath = folder + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            // Recursive, so the cache folder and every file a test wrote are removed too.
            Directory.Delete(folder, true);
        }

        private void writeCache(string fileName, string xml)
        {
            File.WriteAllText(Path.Combine(folder, "cache", fileName), xml);
        }

        [Fact]
        public void StructureList_ReadsUnitListAndUnitFiles_MissingFileIsError()
        {
            writeCache("unitinfo.xml", "<UnitList><Unit UnitID=\"1\" UnitName=\"Main\"/></UnitList>");
            writeCache("2_recorderinfo.xml", "<RecorderList/>");

            // For UNIT the unitID is ignored; unitinfo.xml is read whatever the unit.
            ResultDat units = info.getStructureList((int)eDATE_KIND.UNIT, 0, 2);
            Assert.Equal(0, units.ErrorCode);
            Assert.Contains("UnitName=\"Main\"", units.XmlData);
            Assert.Equal("<RecorderList/>", info.getStructureList((int)eDATE_KIND.RECORDER, 0, 2).XmlData);
            // Unit 1 has no 1_recorderinfo.xml, so the read fails and reports -1 instead of
            // throwing.
            Assert.Equal(-1, info.getStructureList((int)eDATE_KIND.RECORDER, 0, 1).ErrorCode);
        }

        [Fact]
        public void RootValues_ComeFromCtrlInfo()
        {
            // The leading comment checks that XElement.Parse skips it and reads the attributes
            // from the CtrlInfo root.
            writeCache("ctrlinfo.xml", "<!-- sample --><CtrlInfo UnitID=\"2\" GlobalCamNumbering=\"1\" iPROSetup=\"0\"/>");

            Assert.Equal(0, info.getServerInfomation.ErrorCode);
            Assert.Equal(2, info.UnitID);
            Assert.Equal("1", info.GlobalCamNumbering);
            Assert.Equal("0", info.iPROSetup);
        }

        [Fact]
        public void RootValues_WithoutCtrlInfo_AreEmpty()
        {
            // With no ctrlinfo.xml, UnitID falls back to 0 because TryParse fails on null, and the
            // string values are null.
            Assert.Equal(-1, info.getServerInfomation.ErrorCode);
            Assert.Equal(0, info.UnitID);
            Assert.Null(info.GlobalCamNumbering);
        }

        [Fact]
        public void HlsStatus_FoundByKindAndLogicalID_ElseOnline()
        {
            // Camera and Recorder both use LogicalID 5, so the status depends on the element name
            // as well as the ID.
            writeCache("2_hlsstatus.xml", "<HlsList><Camera LogicalID=\"5\" HlsStatus=\"2\"/><Recorder LogicalID=\"5\" HlsStatus=\"1\"/></HlsList>");
            int status;

            info.getHlsStsCamFromXML(2, 5, out status);
            Assert.Equal(2, status);
            info.getHlsStsRecFromXML(2, 5, out status);
            Assert.Equal(1, status);
            // Camera 6 isn't listed and unit 3 has no status file; both give 0, the online value.
            info.getHlsStsCamFromXML(2, 6, out status);
            Assert.Equal(0, status);
            info.getHlsStsCamFromXML(3, 5, out status);
            Assert.Equal(0, status);
        }
    }

    public class LibServiceTests
    {
        [Fact]
        public void ResolveHostName_GivesIPv4OrFalse()
        {
            ClsResolveHostName resolver = new ClsResolveHostName();
            string address = "";
            // Needs localhost to resolve to an IPv4 address. IPv6 entries are skipped, so the
            // first IPv4 address is 127.0.0.1.
            Assert.True(resolver.ResolveHostName("localhost", 5000, ref address));
            Assert.Equal("127.0.0.1", address);

            address = "unchanged";
            // The reserved .invalid name never resolves, so the call fails and address keeps its
            // value.
            Assert.False(resolver.ResolveHostName("no-such-host.invalid", 5000, ref address));
            Assert.Equal("unchanged", address);
        }

        [Fact]
        public void OperationLog_AppendsDatedLine()
        {
            clsCtrlOpeLog.CamTree.CamPanel.Write(clsCtrlOpeLog.CamTree.CamPanel.OpeType.IpDirectAccess, 42, false);

            // The log file is shared across runs and only grows, so only the last line, written by
            // this call, is checked.
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "operation.log"));
            Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2} IpDirectAccess 42 False$", lines[lines.Length - 1]);
        }
    }
}
