/*
 * Gives RemoteDesktopBase an X display to share. QueryDisplays lists the monitors as Display
 * records: from Xinerama when it is active, and otherwise as one monitor the size of the root
 * window. Capture copies a rectangle of the root window's pixels into a packed byte array. Both
 * methods hold XLock around every Xlib call on the Display connection and take the pixel size from
 * DepthBytes, and Capture rejects any image whose pixel size differs from it. The constructor
 * needs an open Display and passes it, with Root, to the LinuxCursorHandler that CursorHandler
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;


namespace Runtime
{
	/// <summary>
	/// The remote desktop of an X display (the DISPLAY variable): monitors from Xinerama, pixels
	/// from XGetImage on the root window, the pointer from LinuxCursorHandler.
	/// </summary>
	internal class RemoteDesktop : RemoteDesktopBase
	{
		/// <summary>
		/// The fields follow the start of Xlib's XImage in order, up to bits_per_pixel, so
		/// PtrToStructure copies exactly those; nothing after them is read.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct XImage
		{
			public int width, height, xoffset, format;
			public IntPtr data;
			public int byte_order, bitmap_unit, bitmap_bit_order, bitmap_pad, depth, bytes_per_line, bits_per_pixel;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct XineramaScreenInfo
		{
			public int screen_number;
			/// <summary>
			/// Xinerama declares these as shorts after one int. Marshal.SizeOf of this struct is
			/// used as the step between array entries in QueryDisplays, so the layout must match
			/// the C struct.
			/// </summary>
			public short x_org, y_org, width, height;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct XWindowAttributes
		{
			public int x, y, width, height, border_width, depth;
			// The rest of the structure is not read; room is left for it.
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public long[] rest;
		}

		private const int ZPixmap = 2;

		[DllImport("libX11")]
		private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, out XWindowAttributes attributes);

		[DllImport("libX11")]
		private static extern IntPtr XGetImage(IntPtr display, IntPtr drawable, int x, int y, uint width, uint height, UIntPtr planeMask, int format);

		[DllImport("libX11")]
		private static extern int XFree(IntPtr data);

		[DllImport("libXinerama")]
		private static extern bool XineramaIsActive(IntPtr display);

		[DllImport("libXinerama")]
		private static extern IntPtr XineramaQueryScreens(IntPtr display, out int number);

		private readonly ICursorHandler cursorHandler;

		public RemoteDesktop()
		{
			if (Display == IntPtr.Zero)
				throw new InvalidOperationException("Cannot open the X display " + Environment.GetEnvironmentVariable("DISPLAY"));
			cursorHandler = new LinuxCursorHandler(Display, (uint)Root);
		}

		protected override ICursorHandler CursorHandler
		{
			get { return cursorHandler; }
		}

		protected override List<Display> QueryDisplays()
		{
			var list = new List<Display>();
			lock (XLock)
			{
				if (XineramaIsActive(Display))
				{
					IntPtr screens = XineramaQueryScreens(Display, out int count);
					for (int i = 0; i < count; i++)
					{
						var s = Marshal.PtrToStructure<XineramaScreenInfo>(screens + i * Marshal.SizeOf<XineramaScreenInfo>());
						// Only the first screen Xinerama reports is marked primary. Every monitor
						// gets the same bits per pixel, DepthBytes * 8.
						list.Add(new Display(s.width, s.height, s.x_org, s.y_org, DepthBytes * 8, i == 0));
					}
					XFree(screens);
				}
				// This branch covers Xinerama being inactive and Xinerama reporting zero screens.
				// Either way the single monitor is the whole root window at 0,0 and is primary.
				if (list.Count == 0)
				{
					XGetWindowAttributes(Display, Root, out XWindowAttributes attributes);
					list.Add(new Display(attributes.width, attributes.height, 0, 0, DepthBytes * 8, true));
				}
			}
			return list;
		}

		/// <summary>
		/// Reads the area from the root window; a 32-bit pixel of a 24-bit display is B, G, R and
		/// an unused byte.
		/// </summary>
		protected override byte[] Capture(Rectangle area)
		{
			// The output rows are packed with no padding. For example, a width of 1920 with 4
			// bytes per pixel gives a stride of 7680. X may pad its rows, so bytes_per_line can be
			// larger, which is why rows are copied one at a time.
			int stride = area.Width * DepthBytes;
			byte[] pixels = new byte[stride * area.Height];
			lock (XLock)
			{
				// An all-ones plane mask keeps every bit plane. ZPixmap returns whole pixels
				// rather than separate planes.
				IntPtr imagePtr = XGetImage(Display, Root, area.X, area.Y, (uint)area.Width, (uint)area.Height, new UIntPtr(ulong.MaxValue), ZPixmap);
				if (imagePtr == IntPtr.Zero)
					throw new InvalidOperationException("XGetImage failed");
				XImage image = Marshal.PtrToStructure<XImage>(imagePtr);
				try
				{
					// The row copy assumes DepthBytes bytes per pixel, so any other pixel size is
					// refused before copying.
					if (image.bits_per_pixel != DepthBytes * 8)
						throw new NotSupportedException("Only 32-bit pixels are shared, not " + image.bits_per_pixel);
					for (int row = 0; row < area.Height; row++)
						Marshal.Copy(image.data + row * image.bytes_per_line, pixels, row * stride, stride);
				}
				finally
				{
					// XFree releases only the block it is given, so the pixel buffer and the
					// XImage structure are freed separately. image is a managed copy, so
					// image.data can still be read here after the copy.
					XFree(image.data);
					XFree(imagePtr);
				}
			}
			return pixels;
		}
	}
}
