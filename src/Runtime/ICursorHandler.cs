using System;

namespace Runtime
{
	/// <summary>
	/// Where the pointer is and which shape it has.
	/// </summary>
	internal interface ICursorHandler
	{
		bool GetCursorPos(ref System.Drawing.Point lpPoint);

		/// <summary>
		/// The shape as a MouseCursor id.
		/// </summary>
		int GetResourceID();
	}

	/// <summary>
	/// Maps a platform cursor, by handle or by name, to a MouseCursor id.
	/// </summary>
	public interface ICursorMap
	{
		int Get(IntPtr hCursor);
		int Get(string cursorName);
	}

	/// <summary>
	/// The pointer shapes the supervisor side can show; the id travels in ECMouseSync.Cursor.
	/// DefaultArrow is 0, so an unknown shape shows as the arrow.
	/// </summary>
	public enum MouseCursor
	{
		DefaultArrow = 0,
		Busy,
		Cross,
		IBeam,
		Pencil,
		Tcross,
		ResizeVertical,
		ResizeHorizontal,
		ResizeDiagonalFw,
		ResizeDiagonalBw,
		Move,
		Link
	}
}
