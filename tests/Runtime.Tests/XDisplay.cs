/*
 * Starts a private Xvfb server on a fresh display number, opens one Xlib connection to it and lets
 * a test read pointer position, key state and received key presses, or grab the keyboard. The
 * constructor must return before any member is used, because every query goes through the single
 * connection handle it opens. Dispose closes that connection and then stops the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Runtime.Tests
{
    /// <summary>
    /// An Xvfb display for one test, and what the test reads of it through libX11.
    /// </summary>
    internal sealed class XDisplay : IDisposable
    {
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] private static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child, out int rootX, out int rootY, out int winX, out int winY, out uint mask);
        [DllImport("libX11.so.6")] private static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XGrabKeyboard(IntPtr display, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XUngrabKeyboard(IntPtr display, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern int XPending(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XNextEvent(IntPtr display, byte[] ev);

        /// <summary>
        /// Interlocked.Increment gives each instance its own number, even when tests run in
        /// parallel, so the first display is ":91".
        /// </summary>
        private static int nextNumber = 90;
        private readonly Process xvfb;
        private readonly IntPtr display;

        public string Name { get; }

        /// <summary>Starts Xvfb with one screen of the given size.</summary>
        public XDisplay(int width = 640, int height = 480)
        {
            Name = ":" + Interlocked.Increment(ref nextNumber);
            // A leftover socket file for this display number is removed before the server starts;
            // File.Delete does nothing if it is absent.
            if (Directory.Exists("/tmp/.X11-unix"))
                File.Delete("/tmp/.X11-unix/X" + Name.Substring(1));
            // -noreset keeps the server from resetting when its last client disconnects; the
            // screen has 24-bit depth.
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", Name + " -noreset -screen 0 " + width + "x" + height + "x24") { UseShellExecute = false, RedirectStandardError = true });
            // Polls up to 100 times at 100 ms, so about 10 seconds, until XOpenDisplay returns a
            // non-zero handle.
            for (int i = 0; i < 100 && display == IntPtr.Zero; i++)
            {
                Thread.Sleep(100);
                display = XOpenDisplay(Name);
            }
            if (display == IntPtr.Zero)
                throw new InvalidOperationException("Xvfb " + Name + " did not start");
        }

        /// <summary>Runs an X tool (xsetroot, xrandr) on this display.</summary>
        public void Tool(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
            // DISPLAY points the tool at this server, and waiting for exit means its change is in
            // place before the test continues.
            info.Environment["DISPLAY"] = Name;
            using (Process p = Process.Start(info))
                p.WaitForExit();
        }

        public (int X, int Y, uint Mask) Pointer
        {
            get
            {
                // Querying against the root window makes X and Y screen coordinates; mask carries
                // the button and modifier bits.
                XQueryPointer(display, XDefaultRootWindow(display), out _, out _, out int x, out int y, out _, out _, out uint mask);
                return (x, y, mask);
            }
        }

        /// <summary>Whether the key of an X key symbol is down.</summary>
        public bool KeyDown(int keysym)
        {
            // The keymap is 256 bits, one per keycode.
            var keys = new byte[32];
            XQueryKeymap(display, keys);
            int code = XKeysymToKeycode(display, new IntPtr(keysym));
            // Keycode 38 reads byte 4, bit 6; an unmapped keysym gives keycode 0 and reads bit 0
            // of byte 0.
            return (keys[code / 8] & (1 << (code % 8))) != 0;
        }

        /// <summary>Grabs the keyboard for this connection; false when another client holds it.</summary>
        public bool GrabKeyboard()
        {
            // Both modes 1 are GrabModeAsync, and 0 is GrabSuccess.
            bool grabbed = XGrabKeyboard(display, XDefaultRootWindow(display), false, 1, 1, IntPtr.Zero) == 0;
            // XSync makes sure the server has handled the request before the caller relies on it.
            XSync(display, false);
            return grabbed;
        }

        public void UngrabKeyboard()
        {
            XUngrabKeyboard(display, IntPtr.Zero);
            XSync(display, false);
        }

        /// <summary>The keycodes of the KeyPress events (type 2) this connection received.</summary>
        public string KeyPresses()
        {
            // Syncing first pulls events the server has already generated into the local queue, so
            // the loop sees them.
            XSync(display, false);
            // 192 bytes holds one XEvent; the offsets below follow the 64-bit XKeyEvent layout,
            // where the keycode sits at byte 84.
            var ev = new byte[192];
            string codes = "";
            while (XPending(display) > 0)
            {
                XNextEvent(display, ev);
                if (BitConverter.ToInt32(ev, 0) == 2)
                    codes += BitConverter.ToInt32(ev, 84) + " ";
            }
            // Codes come back space-separated, such as "38 40", or empty when none arrived.
            return codes.Trim();
        }

        /// <summary>
        /// Returns 0 when the keysym has no keycode on this display.
        /// </summary>
        public int Keycode(int keysym) => XKeysymToKeycode(display, new IntPtr(keysym));

        public void Dispose()
        {
            // The connection is closed before the server is killed, and the process is waited on
            // before it is disposed.
            XCloseDisplay(display);
            xvfb.Kill();
            xvfb.WaitForExit();
            xvfb.Dispose();
        }
    }
}
