/*
 * Value type holding a window message's handle, id, parameters and result.
 */
using System;

namespace System.Windows.Forms
{
	public struct Message
	{
		public IntPtr HWnd { get; set; }
		public IntPtr LParam { get; set; }
		public Int32 Msg { get; set; }
		public IntPtr Result { get; set; }
		public IntPtr WParam { get; set; }
	}
}
