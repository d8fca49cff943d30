/*
 * Tests shared library pieces in place: Config reloading its file when the file changes,
 * HttpIOHelper reading lines from a socket, and the managed sockaddr_in layout. The config test
 * rewrites the real file at Config.Instance.Path, then restores it or deletes it afterwards. Each
 * socket test builds a real loopback TCP pair of its own.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;
using ZENSATIA.Common;
using ZENSATIA.Network;
using ZENSATIA.Ubiquity.Network;

namespace Runtime.Tests
{
    /// <summary>
    /// The shared library code under the programs: the configuration file, the line reader over a
    /// socket and the native socket address layout.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void AConfigFileThatCannotBeReadKeepsTheParamsLoadedBefore()
        {
            Config config = Config.Instance;
            // A null means no file existed, so cleanup deletes the file instead of restoring it.
            string saved = File.Exists(config.Path) ? File.ReadAllText(config.Path) : null;
            var reloaded = new AutoResetEvent(false);
            Config.ConfigFileChangedHandler onChange = () => reloaded.Set();
            config.ConfigFileChanged += onChange;
            try
            {
                File.WriteAllText(config.Path, "<Config><Version>1.0</Version><Params><Param Name=\"Sample\" Value=\"kept\" /></Params></Config>");
                // The reload is triggered by the file change, so the test polls for up to 5 s
                // until the new value shows.
                Assert.True(SpinWait.SpinUntil(() => config.GetParam("Sample", null) == "kept", 5000));
                // The pause lets any further change events from the first write go by before the
                // event is reset, so the wait below only sees the broken write.
                Thread.Sleep(500);
                reloaded.Reset();

                File.WriteAllText(config.Path, "<Config><Params>");
                Assert.True(reloaded.WaitOne(5000));
                // Gives the reload started by the broken XML time to finish before the test checks
                // that the earlier value survived.
                Thread.Sleep(1000);
                Assert.Equal("kept", config.GetParam("Sample", null));
            }
            finally
            {
                config.ConfigFileChanged -= onChange;
                if (saved == null)
                    File.Delete(config.Path);
                else
                    File.WriteAllText(config.Path, saved);
            }
        }

        /// <summary>A connected pair of loopback sockets: the helper's side and the peer's.</summary>
        private static (Socket Mine, Socket Peer) Pair()
        {
            using (var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Port 0 lets the system choose a free port. Connect can finish before Accept
                // because the backlog holds the pending connection. The listener is disposed
                // afterwards, but the accepted socket stays open.
                listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                listener.Listen(1);
                var mine = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                mine.Connect(listener.LocalEndPoint);
                return (mine, listener.Accept());
            }
        }

        [Fact]
        public void ReadLineReturnsALineThatArrivedBeforeTheRead()
        {
            var (mine, peer) = Pair();
            using (mine)
            using (peer)
            {
                peer.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n"));
                // The delay puts the line in the receive buffer before ReadLine starts.
                Thread.Sleep(200);
                Assert.Equal("HTTP/1.1 200 Connection established", new HttpIOHelper(mine).ReadLine());
            }
        }

        [Fact]
        public void ReadLineGivesUpOnASilentPeerAndKeepsWhatComesLater()
        {
            var (mine, peer) = Pair();
            using (mine)
            using (peer)
            {
                var helper = new HttpIOHelper(mine);
                string first = "not read";
                var reader = new Thread(() => first = helper.ReadLine());
                reader.Start();
                // ReadLine runs on its own thread so the test can time out instead of hanging;
                // with nothing sent, it must return within 6 s.
                bool gaveUp = reader.Join(6000);
                // The line is sent before the asserts so that a reader that is still blocked can
                // finish. The next ReadLine must return this whole line, which shows the timed-out
                // read consumed nothing.
                peer.Send(Encoding.ASCII.GetBytes("Proxy-Connection: close\r\n"));
                Assert.True(gaveUp, "ReadLine did not return on a silent peer");
                Assert.Null(first);
                Assert.Equal("Proxy-Connection: close", helper.ReadLine());
            }
        }

        [Fact]
        public void SockaddrInHasTheNativeIPv4Layout()
        {
            // The struct must be 16 bytes: a 2-byte family at offset 0, the port at 2, the IPv4
            // address at 4, then padding, as in the C layout.
            Assert.Equal(16, Marshal.SizeOf<sockaddr_in>());
            Assert.Equal(2, (int)Marshal.OffsetOf<sockaddr_in>("sin_port"));
            Assert.Equal(4, (int)Marshal.OffsetOf<sockaddr_in>("sin_addr"));
        }
    }
}
