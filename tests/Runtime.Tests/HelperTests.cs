using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Runtime.Tests
{
    /// <summary>
    /// The Runtime Helper's jobs: the helper program runs on an Xvfb display, driven by the
    /// commands typed into the Runtime service stand-in.
    /// </summary>
    public class HelperTests
    {
        private sealed class Session : IDisposable
        {
            public readonly XDisplay X;
            public readonly StandIn Service;
            public readonly Process Helper;
            /// <summary>
            /// A unique path for each session, so sessions do not overwrite each other's image.
            /// </summary>
            public readonly string Image = Path.Combine(Path.GetTempPath(), "helper-test-" + Guid.NewGuid() + ".ppm");

            public Session(int width = 640, int height = 480, Action<XDisplay> prepare = null)
            {
                X = new XDisplay(width, height);
                // Runs before the helper starts, so the first frame already shows what this step
                // set up.
                prepare?.Invoke(X);
                Service = new StandIn("--image", Image);
                string dll = Path.Combine(StandIn.RepositoryRoot, "build/RuntimeHelper/bin", StandIn.Configuration, "net10.0/runtime-helper.dll");
                var info = new ProcessStartInfo("dotnet", dll) { UseShellExecute = false, RedirectStandardOutput = true };
                info.Environment["DISPLAY"] = X.Name;
                Helper = Process.Start(info);
                Assert.True(Service.WaitFor("<- RuntimeHelperStarted"), Service.Output);
            }

            /// <summary>Types a command and waits for what the stand-in then prints.</summary>
            public void Expect(string command, string printed)
            {
                // Only output printed after this point is searched, so earlier text, such as a
                // reply to a previous command, cannot satisfy the wait.
                int before = Service.Output.Length;
                Service.Command(command);
                var watch = Stopwatch.StartNew();
                while (!Service.Output.Substring(before).Contains(printed))
                {
                    Assert.True(watch.ElapsedMilliseconds < 10000, "no '" + printed + "' after '" + command + "':\n" + Service.Output);
                    Thread.Sleep(50);
                }
            }

            /// <summary>
            /// The number of frame markers already consumed; NextFrame returns only once a marker
            /// beyond this count appears.
            /// </summary>
            private int framesSeen;

            /// <summary>Waits for a frame not seen yet, and returns the image the stand-in assembled.</summary>
            public (int Width, int Height, byte[] Rgb) NextFrame()
            {
                Assert.True(SpinWait.SpinUntil(() => Regex.Matches(Service.Output, "ScreenBulkRefresh #").Count > framesSeen, 10000), Service.Output);
                framesSeen = Regex.Matches(Service.Output, "ScreenBulkRefresh #").Count;
                byte[] ppm = File.ReadAllBytes(Image);
                string[] header = System.Text.Encoding.ASCII.GetString(ppm, 0, 20).Split('\n');
                string[] size = header[1].Split(' ');
                // A PPM header is three newline-terminated lines. Header lines of 2, 7 and 3
                // characters, the middle one such as 640 480, plus three newlines give an offset
                // of 15. Only the first 20 bytes are parsed, which is enough for headers of this
                // size.
                int offset = header[0].Length + header[1].Length + header[2].Length + 3;
                return (int.Parse(size[0]), int.Parse(size[1]), ppm[offset..]);
            }

            /// <summary>
            /// True only if the helper exits within 10 s with code 0.
            /// </summary>
            public bool HelperExits() => Helper.WaitForExit(10000) && Helper.ExitCode == 0;

            public void Dispose()
            {
                // The helper is killed only if it is still running; teardown then runs in the
                // reverse order of creation.
                if (!Helper.HasExited)
                    Helper.Kill();
                Helper.Dispose();
                Service.Dispose();
                X.Dispose();
                File.Delete(Image);
            }
        }

        [Fact]
        public void QuitRuntimeHelperEndsTheHelper()
        {
            using (var s = new Session())
            {
                s.Service.Command("quit");
                Assert.True(s.HelperExits());
            }
        }

        [Fact]
        public void TheQuitEventEndsTheHelper()
        {
            using (var s = new Session())
            {
                s.Service.Command("event");
                Assert.True(s.HelperExits());
            }
        }

        [Fact]
        public void TheServiceGoingAwayEndsTheHelper()
        {
            using (var s = new Session())
            {
                s.Service.Dispose();
                Assert.True(s.HelperExits());
            }
        }

        [Fact]
        public void RefreshSendsTheScreenAndItsChanges()
        {
            using (var s = new Session(prepare: x => x.Tool("xsetroot", "-solid #3366cc")))
            {
                s.Expect("run", "<- StartScreenRefreshReply: result True, 640x480, 4 bytes a pixel, encoding 0, display 0 of 1, primary 0");
                var frame = s.NextFrame();
                Assert.Equal((640, 480), (frame.Width, frame.Height));
                // The first and last pixels both match the root colour, in RGB byte order, so the
                // whole frame arrived.
                Assert.Equal(new byte[] { 0x33, 0x66, 0xcc }, frame.Rgb[..3]);
                Assert.Equal(new byte[] { 0x33, 0x66, 0xcc }, frame.Rgb[^3..]);

                s.X.Tool("xsetroot", "-solid #cc3300");
                frame = s.NextFrame();
                Assert.Equal(new byte[] { 0xcc, 0x33, 0x00 }, frame.Rgb[^3..]);

                // This reply text already appeared after run; Expect searches only new output, so
                // a fresh reply is needed.
                s.Expect("pause", "<- StartScreenRefreshReply: result True");
                s.X.Tool("xsetroot", "-solid #00ff00");
                Thread.Sleep(500);
                // Two frames have been seen; no #3: within half a second of the colour change
                // shows that no further frame followed the pause.
                Assert.DoesNotContain("#3:", s.Service.Output);
            }
        }

        /// <summary>Two monitors side by side: 640x480 at 0,0 and 320x240 at 640,0.</summary>
        private static void TwoMonitors(XDisplay x)
        {
            // xrandr geometry reads width/mm x height/mm + x + y, so monitor B starts at x 640 on
            // the 960-wide screen.
            x.Tool("xrandr", "--setmonitor A 640/0x480/0+0+0 none");
            x.Tool("xrandr", "--setmonitor B 320/0x240/0+640+0 none");
        }

        [Fact]
        public void SelectDisplayChangesTheSharedView()
        {
            using (var s = new Session(960, 480, TwoMonitors))
            {
                s.Expect("run", "640x480, 4 bytes a pixel, encoding 0, display 0 of 3");
                s.NextFrame();
                s.Expect("display 1", "320x240, 4 bytes a pixel, encoding 0, display 1 of 3");
                Assert.Equal(320, s.NextFrame().Width);
                s.Expect("move 10 20", "<- MouseInputSync: 10,20");
                // Coordinates are relative to the selected display, so 10,20 on display 1 lands at
                // 640+10 and 20 on the screen.
                Assert.Equal((650, 20), (s.X.Pointer.X, s.X.Pointer.Y));
                // Display -1 shares the whole 960x480 screen.
                s.Expect("display -1", "960x480, 4 bytes a pixel, encoding 0, display -1 of 3");
                Assert.Equal(960, s.NextFrame().Width);
            }
        }

        [Fact]
        public void MouseButtonsActOnTheDisplay()
        {
            using (var s = new Session())
            {
                s.Expect("run", "<- StartScreenRefreshReply");
                s.Expect("down left 100 50", "-> down left");
                // 0x100 is the X Button1 mask bit. Polling covers the time between the echo and
                // the server seeing the press.
                Assert.True(SpinWait.SpinUntil(() => (s.X.Pointer.Mask & 0x100) != 0, 5000));
                Assert.Equal((100, 50), (s.X.Pointer.X, s.X.Pointer.Y));
                s.Expect("up left 100 50", "-> up left");
                Assert.True(SpinWait.SpinUntil(() => (s.X.Pointer.Mask & 0x100) == 0, 5000));
                s.Expect("down right 120 60", "-> down right");
                // 0x400 is the X Button3 mask bit, the right button.
                Assert.True(SpinWait.SpinUntil(() => (s.X.Pointer.Mask & 0x400) != 0, 5000));
            }
        }

        [Fact]
        public void KeysArePressedAndReleased()
        {
            using (var s = new Session())
            {
                s.Expect("run", "<- StartScreenRefreshReply");
                s.Expect("key 65 down", "-> key 65 down");
                Assert.True(SpinWait.SpinUntil(() => s.X.KeyDown('a'), 5000));
                s.Expect("key 65 up", "-> key 65 up");
                Assert.True(SpinWait.SpinUntil(() => !s.X.KeyDown('a'), 5000));
                s.Expect("key 38 down", "-> key 38 down");
                Assert.True(SpinWait.SpinUntil(() => s.X.KeyDown(0xff52), 5000)); // VK_UP is the X Up key
            }
        }

        [Fact]
        public void CtrlAltDelIsSentToTheDisplay()
        {
            using (var s = new Session())
            {
                // The test grabs the keyboard itself so that it can record the key presses the
                // helper injects.
                Assert.True(s.X.GrabKeyboard());
                s.Expect("cad", "-> cad");
                // The expected value is the keycodes for the keysyms Control_L, Alt_L and Delete,
                // in that order, joined with spaces.
                string expected = s.X.Keycode(0xffe3) + " " + s.X.Keycode(0xffe9) + " " + s.X.Keycode(0xffff);
                Assert.True(SpinWait.SpinUntil(() => s.X.KeyPresses() == expected, 5000));
            }
        }

        [Fact]
        public void TheFilterHoldsTheKeyboardButLetsInjectedKeysThrough()
        {
            using (var s = new Session())
            {
                s.Expect("run", "<- StartScreenRefreshReply");
                s.Expect("filter on", "-> filter on");
                // While the filter is on, the helper holds the keyboard, so the test's own grab
                // fails.
                Assert.True(SpinWait.SpinUntil(() => !s.X.GrabKeyboard(), 5000));
                s.Expect("key 66 down", "-> key 66 down");
                Assert.True(SpinWait.SpinUntil(() => s.X.KeyDown('b'), 5000));
                s.Expect("filter off", "-> filter off");
                // Turning the filter off releases the helper's grab, so the test can grab the
                // keyboard again.
                Assert.True(SpinWait.SpinUntil(() => s.X.GrabKeyboard(), 5000));
            }
        }
    }
}
