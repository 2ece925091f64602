using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ProjectExplorer.FCP;
using Xunit;

namespace ProjectExplorer.Tests
{
    /// <summary>
    /// The simulated stick of stubs/canstick.py (node 5 holds 0x3020.0 = 4660), the stick
    /// connection opened on its port name, and a ConnectionControl holding it as Start leaves it
    /// (Start itself reaches C513, which needs WPF).
    /// </summary>
    public sealed class StickFixture : IDisposable
    {
        private readonly Process _stick;
        public Connection_miCanStick_USB Conn { get; }
        public ConnectionControl Control { get; } = new ConnectionControl();

        public StickFixture()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            _stick = Process.Start(new ProcessStartInfo("python3", "stubs/canstick.py 5:0x3020.0=4660")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            Conn = new Connection_miCanStick_USB(1, 1, "", _stick.StandardOutput.ReadLine(), null);
            typeof(ConnectionControl).GetProperty("ConnObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Control, Conn);
            Control.ConnStatus = (int)ConnectionControl.ConnectionStatus.Connected;
        }

        /// <summary>Stops the stick process, so it reads and answers nothing more.</summary>
        public void Silence()
        {
            Process.Start("kill", "-STOP " + _stick.Id).WaitForExit();
        }

        public void Dispose()
        {
            _stick.Kill();
        }
    }

    public class CanStickTests : IClassFixture<StickFixture>
    {
        private readonly StickFixture _stick;
        private readonly Connection_miCanStick_USB _conn;

        public CanStickTests(StickFixture stick)
        {
            _stick = stick;
            _conn = stick.Conn;
        }

        [Fact]
        public void ParserReadsEachReplyForm()
        {
            // Lines come as ReadLine gives them: the "\n" is gone, the "\r" is left.
            Assert.True(_conn.AnalyseCanMessage("[3] OK\r", DateTime.Now, out EnumCanMessageType type, out object o, out int id));
            Assert.Equal(EnumCanMessageType.SdoType, type);
            Assert.Equal(3, ((SdoRes)o).SeqId);
            Assert.Equal(0, ((SdoRes)o).Error);

            _conn.AnalyseCanMessage("[4] Error: -501\r", DateTime.Now, out type, out o, out id);
            Assert.Equal(4, ((SdoRes)o).SeqId);
            Assert.Equal(-501, ((SdoRes)o).Error);

            _conn.AnalyseCanMessage("[5] -1234\r", DateTime.Now, out type, out o, out id);
            Assert.Equal(EnumCanMessageType.SdoType, type);
            Assert.Equal(0, ((SdoRes)o).Error);
            Assert.Equal(-1234L, ((SdoRes)o).Value);

            Assert.True(_conn.AnalyseCanMessage("[0] MSG 0x181 2 0x0A 0x00\r", DateTime.Now, out type, out o, out id));
            Assert.Equal(EnumCanMessageType.PdoType, type);
            Assert.Equal(0x181, ((PdoRes)o).CobId);
            Assert.Equal(new byte[] { 10, 0 }, ((PdoRes)o).Data);

            Assert.False(_conn.AnalyseCanMessage("[6] twelve\r", DateTime.Now, out type, out o, out id));
            Assert.Null(o);
        }

        [Fact]
        public void StartIsAnswered()
        {
            // What ConnectionControl.ChangeBaudrate sends for 125 kbaud.
            SdoRes res = _conn.RequestCmd("[1] init 125");
            Assert.Equal(0, res.Error);
            Assert.Equal(1, res.SeqId);
        }

        [Fact]
        public void ReadReturnsTheNodesValueAndWriteIsReadBack()
        {
            SdoRes read = _stick.Control.SdoRd(new SdoRdReq(5, 0x3020, 0, 10));
            Assert.Equal(0, read.Error);
            Assert.Equal(0x3020, read.SeqId);
            Assert.Equal(4660L, read.Value);

            SdoRes write = _stick.Control.SdoWr(new SdoWrReq(5, 0x3a04, 1, -77));
            Assert.Equal(0, write.Error);
            Assert.Equal(-77L, _stick.Control.SdoRd(new SdoRdReq(5, 0x3a04, 1)).Value);
        }

        [Fact]
        public void AbsentNodeGivesItsErrorCode()
        {
            SdoRes res = _stick.Control.SdoRd(new SdoRdReq(9, 0x3020, 0, 10));
            Assert.Equal(-501, res.Error);
        }

        [Fact]
        public void OtherReplyAndLiveLineAreSkippedBeforeTheMatchingReply()
        {
            // The NMT start is written with no reply read; node 5 then sends a live line before
            // each reply. A reply for sequence id 7 is left unread on the line as well.
            Assert.True(_stick.Control.PdoWr("w m 0x000 2 0x01 0x00"));
            Assert.True(_conn.RequestPdoWr("[7] 1 5 r 0x1000 0 i32"));
            try
            {
                SdoRes res = _conn.RequestSdo("[12320] 1 5 r 0x3020 0 i32", 200, 200, 12320);
                Assert.Equal(12320, res.SeqId);
                Assert.Equal(4660L, res.Value);
                Assert.Equal("MSG 0x185 0", _conn.Response);
            }
            finally
            {
                _stick.Control.PdoWr("w m 0x000 2 0x80 0x00");
            }
        }

        [Fact]
        public void NoReplyWithinTheTimeoutGivesErrorMinusOne()
        {
            // The stick answers no NMT line, so the read for a reply times out.
            SdoRes res = _conn.RequestCmd("w m 0x000 2 0x80 0x00");
            Assert.Equal(-1, res.Error);
        }
    }

    public class SilentStickTests
    {
        [Fact]
        public void FailedSdoTimeoutIsNoSuccess()
        {
            using (var stick = new StickFixture())
            {
                stick.Silence();
                // "set sdo_timeout 10" goes unanswered: the read must not report a node.
                SdoRes res = stick.Control.SdoRd(new SdoRdReq(5, 0x3020, 0, 10));
                Assert.Equal(-1, res.Error);
            }
        }
    }
}
