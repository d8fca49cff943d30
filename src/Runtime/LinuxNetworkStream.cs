/*
 * A NetworkStream that owns its socket. On close it shuts down both directions if the socket is
 * still connected, then closes it, ignoring any error.
 */
using System.Net.Sockets;

namespace Runtime
{
    public class LinuxNetworkStream : NetworkStream
    {
        public LinuxNetworkStream(Socket socket)
            : base(socket, true)
        {

        }

        public override void Close()
        {
            try
            {
                if (Socket.Connected)
                {
                    Socket.Shutdown(SocketShutdown.Both);
                }

                Socket.Close();

                base.Close();
            }
            catch
            {
            }
        }
    }
}
