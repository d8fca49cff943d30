/*
 * Maps X11 cursor names to MouseCursor values stored as ints, and lets several X11 names share one
 * value; for example, "xterm" and "ibeam" both give IBeam.
 */
using System;
using System.Collections.Generic;

namespace Runtime
{
	/// <summary>
	/// The lookup table is static, so every instance shares it and the constructor has nothing to
	/// set up.
	/// </summary>
	public class LinuxCursorMap : ICursorMap
	{
        // Standard X11 cursors
		private static Dictionary<string, int> StandardCursorsMap = new Dictionary<string, int> 
			{
				{ string.Empty, (int)MouseCursor.DefaultArrow },
				{ "left_ptr", (int)MouseCursor.DefaultArrow },
				{ "watch", (int)MouseCursor.Busy },
				{ "cross", (int)MouseCursor.Cross },
				{ "cross_reverse", (int)MouseCursor.Cross },
				{ "cross_hair", (int)MouseCursor.Cross },
				{ "diamond_cross", (int)MouseCursor.Cross },
				{ "iron_cross", (int)MouseCursor.Cross },
				{ "xterm", (int)MouseCursor.IBeam },
				{ "ibeam", (int)MouseCursor.IBeam },
				{ "pencil", (int)MouseCursor.Pencil},
				{ "tcross", (int)MouseCursor.Tcross},
				{ "size_ver", (int)MouseCursor.ResizeVertical},
				{ "sb_v_double_arrow", (int)MouseCursor.ResizeVertical},
				{ "size_hor", (int)MouseCursor.ResizeHorizontal},
				{ "sb_h_double_arrow", (int)MouseCursor.ResizeHorizontal},
				{ "size_fdiag", (int)MouseCursor.ResizeDiagonalFw},
				{ "size_bdiag", (int)MouseCursor.ResizeDiagonalBw},
				{ "fleur", (int)MouseCursor.Move},
				{ "hand1", (int)MouseCursor.Link},
				{ "hand2", (int)MouseCursor.Link},
			};
		
		public LinuxCursorMap ()
		{}

		public int Get( IntPtr hCursor )
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// An unknown name leaves cId at its default, so Get returns 0. An unnamed cursor, which
		/// LinuxCursorHandler passes as string.Empty, matches the empty-string entry and resolves
		/// to DefaultArrow.
		/// </summary>
		public int Get( string cursorName )
		{
			int cId;
			StandardCursorsMap.TryGetValue( cursorName, out cId );
			return cId;
		}
	}
}
