/*
 * Abstract base for cursor handlers: it keeps the cursor map a subclass passes in and returns it
 * through GetCursorMap.
 */
using System.Drawing;

using ZENSATIA.Common;

namespace Runtime
{
	//
	// CursorHandlerBase
	//
	internal abstract class CursorHandlerBase : ICursorHandler
	{
		public abstract bool GetCursorPos(ref System.Drawing.Point lpPoint);
		public abstract int GetResourceID();

		protected CursorHandlerBase(ICursorMap cursorMap_)
		{
			cursorMap = cursorMap_;
		}

		protected ICursorMap GetCursorMap()
		{
			return cursorMap;
		}

		private ICursorMap cursorMap = null;
	}
}
