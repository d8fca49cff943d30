using System;
using ZENSATIA.Common;
using LocalizationResources;
using System.IO;
using Mono.Unix;
using System.Net.Sockets;

namespace Runtime
{
	class IPCPeer : IPCPeerBase
	{
		bool disposed = false;
		/// <summary>
		/// Constructor, calls the base implementation constructor.
		/// </summary>
		public IPCPeer () : base ()
		{
		}

		/// <summary>
		/// Reconstruct a Unux Domain Socket name from the relevant parameters.
		/// </summary>
		/// <value>The name of the unix socket.</value>
        public string UnixSocketName
        {
            get
            {
                // Only the text after the last backslash is kept; a name without a backslash gives
                // an index of -1, so the whole name is used.
                int index = pipeName.LastIndexOf('\\');
                // For example, a pipe name of a\b gives b.socket.
                String fileName = pipeName.Substring(index + 1) + ".socket";
                return Path.Combine("/var/volatile", Utils.ToPlatformSpecificPath(AppResources.RelativeApplicationDataPath), fileName);
            }
        }

        /// <summary>
        /// Intiate the Unix domain socket connection
        /// </summary>
        public override void Connect ()
        {
			// The lock keeps two Connect calls from racing to replace the stream and start two
			// reading threads.
			lock (sync) {
				Socket sock = new Socket (AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
				try {
					UnixEndPoint endPoint = new UnixEndPoint (UnixSocketName);
					sock.Connect (endPoint);
				} catch (Exception) {
					FireOnDisconnect ();
					return;
				}
				// The stream is set before base.Connect starts the reading thread, which reads
				// from it right away.
				stream = new LinuxNetworkStream (sock);
				base.Connect ();
			}
		}
        #region IDisposable Members
        /// <summary>
        /// Overrides the implementation of IDispose of the base class
        /// </summary>
        /// <param name="disposing"></param>
		protected override void Dispose (bool disposing)
		{
			// This class keeps its own disposed flag, so repeated calls do not reach base.Dispose.
			if (!disposed) {
				disposed = true;
				base.Dispose (disposing);
			}
        }
		#endregion
    }
}
