/*
 * Turns an asynchronous socket connect into a blocking call with a millisecond timeout. Connect
 * starts BeginConnect and waits on an event that the completion callback sets, then either
 * completes the connect or closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZENSATIA.Network
{
    class SyncSocketConnectWithTimeout
    {
        // Signal state of synchronous operation
        private ManualResetEvent connectCompleted = new ManualResetEvent(false);
        private Socket socket;
        private IPEndPoint endpoint;
        private int timeout;

        public SyncSocketConnectWithTimeout(Socket socket_, IPEndPoint endpoint_, int timeout_)
        {
            socket = socket_;
            endpoint = endpoint_;
            timeout = timeout_;
        }

        public void Connect()
        {
            IAsyncResult result = socket.BeginConnect(endpoint, new AsyncCallback(ConnectCallback), null);
            bool success = connectCompleted.WaitOne(timeout, false);
            if (success)
            {
                // EndConnect rethrows any connect failure to the caller.
                socket.EndConnect(result);
            }
            else
            {
                // On timeout the socket is closed and no exception is raised here.
                socket.Close();
            }
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            // Signal that the request is complete unblocking the waiting thread
            connectCompleted.Set();
        }
    }
}
