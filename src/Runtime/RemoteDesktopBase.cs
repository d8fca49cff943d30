using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;

namespace Runtime
{
	/// <summary>
	/// Shares a screen with the Runtime service: the refresh state the service sets, the display
	/// it picked, and the loop that sends the changed parts of that display as ScreenBulkRefresh
	/// frames, with the pointer's position and shape. A subclass reads the displays and pixels.
	/// </summary>
	internal abstract partial class RemoteDesktopBase : IDisposable
	{
		/// <summary>
		/// The one encoding offered: raw pixels, 4 bytes each in B, G, R, unused order, rows top
		/// down, whatever the supervisor prefers.
		/// </summary>
		public const uint RawBgrxEncoding = 0;
		public const int DepthBytes = 4;

		/// <summary>
		/// Frames are cut into strips of this many rows; only the strips that changed are sent.
		/// </summary>
		private const int StripRows = 32;

		private readonly object sync = new object();
		private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
		private readonly AdaptiveScreenRefresh refreshRate = new AdaptiveScreenRefresh(new LinuxRemoteProcess(), 50.0);
		private RemoteDesktopIPCMessageHandler handler;
		private List<Display> displays = new List<Display>();
		private int selectedDisplay;
		private bool inited;
		private bool running;
		private byte[] previousFrame;
		private byte[] supervisorID;
		private int sequenceNumber;
		private Point lastCursorPos = new Point(int.MinValue, int.MinValue);
		private int lastCursorID = -1;

		/// <summary>The monitors, the primary one flagged; read again on each Run.</summary>
		protected abstract List<Display> QueryDisplays();

		/// <summary>The pixels of a rectangle of the screen, packed rows of DepthBytes per pixel.</summary>
		protected abstract byte[] Capture(Rectangle area);

		protected abstract ICursorHandler CursorHandler { get; }

		/// <summary>
		/// Reads the displays and joins the Runtime service, which then drives the loop.
		/// </summary>
		public void Init()
		{
			displays = QueryDisplays();
			selectedDisplay = PrimaryIndex;
			handler = new RemoteDesktopIPCMessageHandler(this);
		}

		/// <summary>
		/// Sends frames while refresh runs, paced by AdaptiveScreenRefresh, until StopLoop.
		/// </summary>
		public void StartLoop()
		{
			while (!stopEvent.WaitOne(refreshRate.UpdateAndGetScreenRefreshInterval()))
			{
				try
				{
					SendChanges();
				}
				catch (Exception e)
				{
					Logger.Error(e);
				}
			}
			Logger.Info("Remote desktop loop ended");
		}

		public void StopLoop()
		{
			stopEvent.Set();
		}

		public bool IsScreenRefreshInited()
		{
			lock (sync)
				return inited;
		}

		public void GetCurrentViewOffset(out int x, out int y)
		{
			Rectangle view = View;
			x = view.X;
			y = view.Y;
		}

		public void GetVirtualScreenCoordinates(out int x, out int y, out int width, out int height)
		{
			Rectangle all = VirtualScreen;
			x = all.X;
			y = all.Y;
			width = all.Width;
			height = all.Height;
		}

		public void GetPrimaryDisplaySize(out int width, out int height)
		{
			lock (sync)
			{
				Display primary = displays[PrimaryIndex];
				width = primary.Width;
				height = primary.Height;
			}
		}

		/// <summary>
		/// A monitor index, or -1 for the extended view of all monitors; the next frame is sent
		/// whole, and a running refresh is told the new size.
		/// </summary>
		public void SetSelectedDisplay(int display)
		{
			lock (sync)
			{
				if (display < -1 || display >= displays.Count)
				{
					Logger.Error("No display " + display);
					return;
				}
				selectedDisplay = display;
				previousFrame = null;
				if (inited)
					SendReply();
			}
		}

		/// <summary>
		/// Run starts (or resumes) the frames, Pause holds them, Stopped ends the refresh; each
		/// command is answered with the screen's parameters.
		/// </summary>
		public void ScreenRefreshControl(ScreenRefreshStatus command, int sentSeq, uint preferredEncoding, byte[] supervisorID_, bool fullRefresh)
		{
			lock (sync)
			{
				supervisorID = supervisorID_;
				switch (command)
				{
					case ScreenRefreshStatus.Run:
						if (!inited)
						{
							displays = QueryDisplays();
							if (selectedDisplay >= displays.Count)
								selectedDisplay = PrimaryIndex;
						}
						inited = running = true;
						if (fullRefresh)
							previousFrame = null;
						break;
					case ScreenRefreshStatus.Pause:
						running = false;
						break;
					default:
						inited = running = false;
						previousFrame = null;
						break;
				}
				SendReply();
			}
		}

		private int PrimaryIndex
		{
			get { return Math.Max(0, displays.FindIndex(d => d.IsPrimary)); }
		}

		private Rectangle VirtualScreen
		{
			get
			{
				lock (sync)
				{
					int left = displays.Min(d => d.BoundX), top = displays.Min(d => d.BoundY);
					return Rectangle.FromLTRB(left, top, displays.Max(d => d.BoundX + d.Width), displays.Max(d => d.BoundY + d.Height));
				}
			}
		}

		/// <summary>The part of the screen being shared: the selected monitor, or all of them.</summary>
		private Rectangle View
		{
			get
			{
				lock (sync)
				{
					if (selectedDisplay == -1)
						return VirtualScreen;
					Display d = displays[selectedDisplay];
					return new Rectangle(d.BoundX, d.BoundY, d.Width, d.Height);
				}
			}
		}

		private void SendReply()
		{
			Rectangle view = View;
			handler.SendMessage(IPCMessageType.StartScreenRefreshReply, new IPCReplyScreenRefresh
			{
				SupervisorID = supervisorID,
				Result = true,
				ScreenWidth = view.Width,
				ScreenHeight = view.Height,
				ScreenDepthBytes = DepthBytes,
				AgreedEncoding = RawBgrxEncoding,
				SelectedDisplay = selectedDisplay,
				DisplayCount = displays.Count,
				PrimaryDisplay = PrimaryIndex
			});
		}

		/// <summary>
		/// Captures the view and sends the strips that differ from the last frame sent, then the
		/// pointer if it moved or changed shape.
		/// </summary>
		private void SendChanges()
		{
			Rectangle view;
			byte[] previous;
			lock (sync)
			{
				if (!running)
					return;
				view = View;
				previous = previousFrame;
			}
			byte[] frame = Capture(view);
			int stride = view.Width * DepthBytes;
			var chunks = new List<ECScreenRefreshChunk>();
			for (int row = 0; row < view.Height; row += StripRows)
			{
				int rows = Math.Min(StripRows, view.Height - row);
				var strip = new ArraySegment<byte>(frame, row * stride, rows * stride);
				if (previous != null && previous.Length == frame.Length && strip.AsSpan().SequenceEqual(new ArraySegment<byte>(previous, row * stride, rows * stride)))
					continue;
				chunks.Add(new ECScreenRefreshChunk { X = 0, Y = row, Width = view.Width, Height = rows, Payload = strip.ToArray() });
			}
			lock (sync)
			{
				// A display change while capturing makes this frame stale; the next one is sent whole.
				if (View != view || !running)
					return;
				previousFrame = frame;
				if (chunks.Count > 0)
					handler.SendScreenMessage(new ECScreenBulkRefresh { ScreenChunks = chunks, SequenceNumber = ++sequenceNumber, Encoding = RawBgrxEncoding });
			}
			SyncCursor(view);
		}

		/// <summary>
		/// Sends MouseInputSync, in view coordinates, when the pointer moved or changed shape.
		/// </summary>
		private void SyncCursor(Rectangle view)
		{
			Point pos = new Point();
			int id;
			lock (XLock)
			{
				if (!CursorHandler.GetCursorPos(ref pos))
					return;
				id = CursorHandler.GetResourceID();
			}
			if (pos == lastCursorPos && id == lastCursorID)
				return;
			lastCursorPos = pos;
			lastCursorID = id;
			handler.SendMouseInputSyncMessage(new ECMouseSync { MsgCode = MouseMessageCode.Move, X = pos.X - view.X, Y = pos.Y - view.Y, Cursor = id });
		}

		public virtual void Dispose()
		{
			handler?.Dispose();
			stopEvent.Dispose();
		}
	}
}
