using System;
using System.Collections.Generic;
using ZENSATIA.Ubiquity.Network;
using System.Runtime.InteropServices;

using ZENSATIA.Common;

namespace Runtime
{
	/// <summary>
	/// The X display connection, shared by capture, pointer and input, and the input injected into
	/// it through the XTest extension.
	/// </summary>
	internal abstract partial class RemoteDesktopBase
	{
		/// <summary>
		/// The sonames of the X libraries that the DllImports name without a version.
		/// </summary>
		private static readonly Dictionary<string, string> X11Libraries = new Dictionary<string, string>
		{
			{ "libX11", "libX11.so.6" }, { "libXfixes", "libXfixes.so.3" }, { "libXtst", "libXtst.so.6" }, { "libXinerama", "libXinerama.so.1" }
		};

		[DllImport("libX11")]
		private static extern int XInitThreads();

		[DllImport("libX11")]
		private static extern IntPtr XOpenDisplay(string name);

		[DllImport("libX11")]
		private static extern int XFlush(IntPtr display);

		[DllImport("libX11")]
		private static extern IntPtr XDefaultRootWindow(IntPtr display);

		[DllImport("libX11")]
		private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

		[DllImport("libX11")]
		private static extern int XGrabPointer(IntPtr display, IntPtr window, bool ownerEvents, uint eventMask, int pointerMode, int keyboardMode, IntPtr confineTo, IntPtr cursor, IntPtr time);

		[DllImport("libX11")]
		private static extern int XGrabKeyboard(IntPtr display, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode, IntPtr time);

		[DllImport("libX11")]
		private static extern int XUngrabPointer(IntPtr display, IntPtr time);

		[DllImport("libX11")]
		private static extern int XUngrabKeyboard(IntPtr display, IntPtr time);

		[DllImport("libXtst")]
		private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);

		[DllImport("libXtst")]
		private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, IntPtr delay);

		[DllImport("libXtst")]
		private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, IntPtr delay);

		private const int GrabModeAsync = 1;
		private const uint PointerEvents = 0x4 | 0x8 | 0x40; // ButtonPress, ButtonRelease, PointerMotion
		private const int XK_Control_L = 0xffe3, XK_Alt_L = 0xffe9, XK_Delete = 0xffff;

		/// <summary>
		/// Whether local input is held back: while it is, this connection grabs the pointer and
		/// the keyboard, so no application gets their events.
		/// </summary>
		private static bool inputFiltered;

		/// <summary>Every X call goes through this lock: one display connection serves all threads.</summary>
		protected static readonly object XLock = new object();

		/// <summary>The connection to the X display of DISPLAY; zero when it cannot be opened.</summary>
		protected static readonly IntPtr Display;

		/// <summary>The display's root window, which capture, pointer queries and grabs use.</summary>
		protected static readonly IntPtr Root;

		static RemoteDesktopBase()
		{
			NativeLibrary.SetDllImportResolver(typeof(RemoteDesktopBase).Assembly, (name, assembly, path) =>
				X11Libraries.TryGetValue(name, out string soname) && NativeLibrary.TryLoad(soname, out IntPtr handle) ? handle : IntPtr.Zero);
			XInitThreads();
			Display = XOpenDisplay(null);
			if (Display != IntPtr.Zero)
				Root = XDefaultRootWindow(Display);
		}

		/// <summary>
		/// Injects input. While the filter is on, the grabs are let go for that moment, so the
		/// injected events reach the applications and the local ones still do not.
		/// </summary>
		private static void Inject(Action fake)
		{
			lock (XLock)
			{
				if (inputFiltered)
					Grab(false);
				fake();
				if (inputFiltered)
					Grab(true);
				XFlush(Display);
			}
		}

		private static void Grab(bool grab)
		{
			if (grab)
			{
				XGrabPointer(Display, Root, false, PointerEvents, GrabModeAsync, GrabModeAsync, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				XGrabKeyboard(Display, Root, false, GrabModeAsync, GrabModeAsync, IntPtr.Zero);
			}
			else
			{
				XUngrabPointer(Display, IntPtr.Zero);
				XUngrabKeyboard(Display, IntPtr.Zero);
			}
		}

		/// <summary>Moves the pointer to a point of the X screen.</summary>
		public static void UpdateMousePosition(int x, int y)
		{
			Inject(() => XTestFakeMotionEvent(Display, -1, x, y, IntPtr.Zero));
		}

		/// <summary>
		/// Acts a MouseMessageCode at a point of the X screen (root coordinates; width and height
		/// give the area the point was measured in, which X does not need): the pointer goes
		/// there, then the left or right button (X buttons 1 and 3) is pressed or released, or
		/// the wheel turns one notch down (button 5), as the message carries no direction.
		/// </summary>
		public static void SendMouseInput(int code, int x, int width, int y, int height)
		{
			Inject(() =>
			{
				XTestFakeMotionEvent(Display, -1, x, y, IntPtr.Zero);
				switch ((MouseMessageCode)code)
				{
					case MouseMessageCode.LBDown: XTestFakeButtonEvent(Display, 1, true, IntPtr.Zero); break;
					case MouseMessageCode.LBUp: XTestFakeButtonEvent(Display, 1, false, IntPtr.Zero); break;
					case MouseMessageCode.RBDown: XTestFakeButtonEvent(Display, 3, true, IntPtr.Zero); break;
					case MouseMessageCode.RBUp: XTestFakeButtonEvent(Display, 3, false, IntPtr.Zero); break;
					case MouseMessageCode.Wheel:
						XTestFakeButtonEvent(Display, 5, true, IntPtr.Zero);
						XTestFakeButtonEvent(Display, 5, false, IntPtr.Zero);
						break;
				}
			});
		}

		/// <summary>
		/// Presses (down != 0) or releases a key given as a Windows virtual-key code, the one byte
		/// the supervisor's side sends; flags is not used on X.
		/// </summary>
		public static void SendKeyInput(byte key, int down, int flags)
		{
			int keysym = VirtualKeys.ToKeysym(key);
			if (keysym == 0)
			{
				Logger.Info("No X key for virtual key " + key);
				return;
			}
			Inject(() => FakeKey(keysym, down != 0));
		}

		private static void FakeKey(int keysym, bool down)
		{
			byte keycode = XKeysymToKeycode(Display, new IntPtr(keysym));
			if (keycode != 0)
				XTestFakeKeyEvent(Display, keycode, down, IntPtr.Zero);
		}

		/// <summary>Ctrl+Alt+Del: the three keys pressed, then released in reverse.</summary>
		public static void Cad()
		{
			Inject(() =>
			{
				FakeKey(XK_Control_L, true);
				FakeKey(XK_Alt_L, true);
				FakeKey(XK_Delete, true);
				FakeKey(XK_Delete, false);
				FakeKey(XK_Alt_L, false);
				FakeKey(XK_Control_L, false);
			});
		}

		/// <summary>
		/// On: the display's own keyboard and mouse reach no application (injected input still
		/// does); off: they do again.
		/// </summary>
		public static void SetInputFilter(bool on)
		{
			lock (XLock)
			{
				if (on == inputFiltered)
					return;
				inputFiltered = on;
				Grab(on);
				XFlush(Display);
			}
		}
	}
}
