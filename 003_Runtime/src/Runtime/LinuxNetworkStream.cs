namespace Runtime {
    using System.Net.Sockets;
    using ZENSATIA.Network;
    using Mono.Unix.Native;

    public class LinuxNetworkStream : NetworkStream {

		public LinuxNetworkStream(Socket socket) 
			: base(socket, true) { }
	
		/// <summary>
		/// Shutdown runs only while connected, then the socket and stream close; any exception is
		/// swallowed so Close never throws.
		/// </summary>
		public override void Close () {
			try
			{
				if (this.Socket.Connected)
				{
					this.Socket.Shutdown(SocketShutdown.Both);
				}
				this.Socket.Close();
				base.Close ();
			} catch { }
		}
    }
}
