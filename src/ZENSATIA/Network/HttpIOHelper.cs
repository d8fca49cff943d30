using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZENSATIA.Network
{
    /// <summary>
    /// Line-based ASCII exchange over a socket; lines end in CRLF.
    /// </summary>
    class HttpIOHelper
    {
        #region Private fields

        Socket socket;
        bool socketReading;
        byte[] bRead;
        bool hasDisconnected;
        ManualResetEvent readSync = new ManualResetEvent(false);
        string stringRead = string.Empty;

        #endregion

        #region Constructors

        public HttpIOHelper(Socket s)
        {
            socket = s;
            // Receive timeout is 1 second, with a 10000-byte read buffer.
            socket.ReceiveTimeout = 1000;
            bRead = new byte[10000];
        }

        #endregion

        #region Public functions

        // Sends a message
        public void Send(string format, params object[] args)
        {
            string s = string.Format(format, args);

            byte[] b = Encoding.ASCII.GetBytes(s + "\r\n");
            socket.Send(b);
        }

        // Forces the end of the last message line
        public void RequestCompleted()
        {
            // Sending an empty string writes a bare CRLF.
            Send(string.Empty);
        }

        // Forgets the data already received so far but unused
        public void DiscardAvailableReads()
        {
            byte[] b = new byte[1];
            // Reads only what has already arrived; data still in transit is kept for later reads.
            while (socket.Available != 0)
            {
                socket.Receive(b);
            }
            stringRead = string.Empty;
        }

        #endregion

        #region Private functions

        // Appends the data written in reading buffer to the received string in case of read success
        private void SocketReadCallback(System.IAsyncResult ar)
        {
            // A read that outlived ReadLine's wait stays pending, and its data is still appended
            // here for the next ReadLine.
            try
            {
                int len = socket.EndReceive(ar);
                if (len == 0) // 0 message means that peer is disconnected
                {
                    hasDisconnected = true;
                    return;
                }
                // ASCII decoding turns bytes above 127 into '?'.
                stringRead += Encoding.ASCII.GetString(bRead, 0, len);
            }
            catch
            {
                hasDisconnected = true;
            }
            finally
            {
                // Cleared only once bRead has been used, so the next read cannot overwrite it.
                socketReading = false;
                readSync.Set();
            }
        }

        // Reads the next line contained in the received string
        // Returns null case of no full line found
        private string ReadFullLine()
        {
            // A line is returned only once its CRLF has arrived; partial data stays buffered.
            int i = stringRead.IndexOf("\r\n");
            if (i == -1)
                return null;
            string s = stringRead.Substring(0, i);
            stringRead = stringRead.Substring(i + 2);

            return s;
        }

        // Reads a line contained in the received string
        // Launch new read if needed
        // Raises SocketException if any read error (such as disconnected socket)
        public string ReadLine()
        {
            // Overall limit of 10 seconds, checked only between reads, so a call can run up to
            // about 12.5 seconds. TickCount differences stay correct across wraparound.
            int t0 = System.Environment.TickCount;
            while (true)
            {
                string s = ReadFullLine();
                if (s != null)
                    return s;

                if (!socket.Connected)
                    throw new SocketException();

                // Timeout ten seconds

                if (System.Environment.TickCount - t0 > 10000)
                    return null;

                // The flag is set first, as the callback may run before BeginReceive returns. A read
                // still pending from an earlier wait is not started again.
                if (!socketReading)
                {
                    socketReading = true;
                    socket.BeginReceive(bRead, 0, bRead.Length,
                                            SocketFlags.None,
                                            new System.AsyncCallback(SocketReadCallback),
                                            null);
                }
                // Each read waits at most 2.5 seconds; on timeout the method returns null rather
                // than throwing.
                bool done = readSync.WaitOne(2500, false);
                if (hasDisconnected)
                    throw new SocketException();

                // Timeout 2.5 seconds
                readSync.Reset();
                if (!done)
                {
                    return null;
                }

                // Loops to get next full line

            }
        }
        #endregion
    }
}
