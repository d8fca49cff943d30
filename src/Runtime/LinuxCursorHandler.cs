/*
 * Reads the X11 pointer position and the name of the current cursor through native X11 and XFixes
 * calls, then turns that name into a resource ID. GetResourceID asks XFixes for the cursor image,
 * reads only the name pointer from it, frees the image, and looks the name up in the
 * LinuxCursorMap given to the base class. The cursor image struct and the pointer query each come
 * in a 32-bit and a 64-bit form. The form is chosen at run time from Environment.Is64BitProcess,
 * because native fields sized as C long change width with the process.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Runtime
{
	internal class LinuxCursorHandler : CursorHandlerBase
	{
		private IntPtr disp;
		private uint rootWin;

		/// <summary>
		/// Matches the leading fields of the XFixes cursor image in a 32-bit process, where the
		/// serial and atom fields are 4 bytes; the name pointer is read correctly only if every
		/// field before it has the native layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct XFixesCursorImage32 
		{
			public Int16 x;
			public Int16 y;
			public UInt16 width;
			public UInt16 height;
			public UInt16 xhot;
			public UInt16 yhot;
			public UInt32 cursor_serial;
			public IntPtr pixels;
			// Don't need the rest, keeping the structure small:
			public UInt32 atom;
			public IntPtr name;
		}

		/// <summary>
		/// This is the 64-bit form: the serial and atom fields widen to 8 bytes, which moves the
		/// pixels and name pointers to other offsets.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct XFixesCursorImage64 
		{
			public Int16 x;
			public Int16 y;
			public UInt16 width;
			public UInt16 height;
			public UInt16 xhot;
			public UInt16 yhot;
			public UInt64 cursor_serial;
			public IntPtr pixels;
			// Don't need the rest, keeping the structure small:
			public UInt64 atom;
			public IntPtr name;
		}

		[DllImport("libXfixes", EntryPoint="XFixesGetCursorImage")]
		private static extern IntPtr XFixesGetCursorImage( IntPtr dpy ); 
		
		/// <summary>
		/// Both imports bind the same native XQueryPointer; this one passes window IDs as 64-bit
		/// values for a 64-bit process.
		/// </summary>
		[DllImport("libX11", EntryPoint="XQueryPointer")]
		private static extern bool XQueryPointer64( IntPtr display, 
		                                              UInt64 w, 
		                                              out ulong root_return, 
		                                              out ulong child_return,
		                                           out int root_x_return, out int root_y_return, 
		                                           out int win_x_return, out int win_y_return, 
		                                           out uint mask_return );

        [DllImport("libX11", EntryPoint="XQueryPointer")]
		private static extern bool XQueryPointer32( IntPtr display, 
		                                              UInt32 w, 
		                                              out uint root_return, 
		                                              out uint child_return,
		                                           out int root_x_return, out int root_y_return, 
		                                           out int win_x_return, out int win_y_return, 
		                                           out uint mask_return );
		
		[DllImport("libX11", EntryPoint="XFree")]
		protected static extern int XFree(IntPtr data);

        /// <summary>
        /// disp_ is the X display connection and rootWin_ the window the pointer is queried
        /// against; the constructor does not check or open either one.
        /// </summary>
        public LinuxCursorHandler( IntPtr disp_, uint rootWin_ ) : base(new LinuxCursorMap())
        {
        	disp = disp_;
        	rootWin = rootWin_;
        }
        
        /// <summary>
        /// Fills lpPoint with the pointer position relative to rootWin, taken from the win_x and
        /// win_y outputs, and returns what XQueryPointer returned. The root window, child window
        /// and button mask are discarded.
        /// </summary>
        public override bool GetCursorPos (ref Point lpPoint)
        {
        	uint root, child, mask;
			int root_x, root_y, win_x, win_y;
			
			bool ret = XQueryPointer( disp, rootWin, 
                                     out root, out child,
                                     out root_x, out root_y, 
                                     out win_x, out win_y, 
                                     out mask );
			lpPoint.X = win_x;
			lpPoint.Y = win_y;
			return ret;
        }

        public override int GetResourceID ()
        {
        	return GetCursorMap().Get( CurrentCursorName );
        }
        
        /// <summary>
        /// The name is copied into a managed string before the XFixes image is freed, so only the
        /// copy outlives the native image.
        /// </summary>
        private string CurrentCursorName
        {
        	get
        	{
        		IntPtr tc = XFixesGetCursorImage( disp );
				string name = string.Empty;
				if( Environment.Is64BitProcess )
				{
					XFixesCursorImage64 cursorImage = 
						(XFixesCursorImage64)Marshal.PtrToStructure( tc, typeof(XFixesCursorImage64) );
					name = Marshal.PtrToStringAnsi(cursorImage.name);
				}
				else
				{
					XFixesCursorImage32 cursorImage = 
						(XFixesCursorImage32)Marshal.PtrToStructure( tc, typeof(XFixesCursorImage32) );
					// A cursor with no name gives null here; it is returned as an empty string.
					name = Marshal.PtrToStringAnsi(cursorImage.name);
				}
				XFree( tc );
				return name ?? string.Empty;
        	}
        }

		/// <summary>
		/// Keeps the 32/64-bit split away from callers. On 64-bit, the window IDs come back as
		/// ulong and are cast to uint, which keeps only their low 32 bits. On 32-bit, the call
		/// passes straight through.
		/// </summary>
		private static bool XQueryPointer( IntPtr display, 
		                                  uint w, 
		                                           out uint root_return, 
		                                           out uint child_return,
		                                           out int root_x_return, out int root_y_return, 
		                                           out int win_x_return, out int win_y_return, 
		                                           out uint mask_return )
        {
        	if( Environment.Is64BitProcess )
			{
				ulong root_return64, child_return64;
				
				bool ret = XQueryPointer64( display, w, 
	                                     out root_return64, out child_return64,
	                                     out root_x_return, out root_y_return, 
	                                     out win_x_return, out win_y_return, 
	                                     out mask_return );

				root_return = (uint)root_return64;
				child_return = (uint)child_return64;

				return ret;
			}
			else
			{
				return XQueryPointer32( display, w, 
                                     out root_return, out child_return,
                                     out root_x_return, out root_y_return, 
                                     out win_x_return, out win_y_return, 
                                     out mask_return );
			}
        }
	}
}
