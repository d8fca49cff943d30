using System;
using System.IO;
using System.Threading;

using Mono.Unix;

using ZENSATIA.Common;

namespace Runtime
{	
    /// <description>
    /// Base class for providing high level IPC comunication between the Runtime and the plugin (Ubiquity and drivers)
    /// </description> 
	abstract class IPCPeerBase : IDisposable
	{
        /// <summary>
        /// Size of temporal byte buffer used in read/write operations over the pipe
        /// </summary>
        protected const int BUFFER_SIZE = 65536;

        #region Events
        /// <summary>
        /// Handler for message recived events
        /// </summary>
        /// <param name="message"></param>
        public delegate void MessageReceivedHandler(IPCMessage message);
        /// <summary>
        /// Handler for connect and disconnect events
        /// </summary>
        public delegate void ConnectionHandler();
        /// <summary>
        /// Fired when a IPC message arrives
        /// </summary>
        public event MessageReceivedHandler MessageReceived;
        /// <summary>
        /// Fired when the connection is established
        /// </summary>
        public event ConnectionHandler OnConnect;
        /// <summary>
        /// Fired when the connection goes down
        /// </summary>
        public event ConnectionHandler OnDisconnect;
        #endregion
 
        /// <summary>
        /// true if the connection is active, false if not.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }
        /// <summary>
        /// Name of the pipe used for communication
        /// </summary>
        public string PipeName
        {
            get { return pipeName; }
            set { pipeName = value; }
        }

        /// <summary>
        /// Name of the pipe used for communication
        /// </summary>
		protected string pipeName;
        /// <summary>
        /// Listening and receiving thread.
        /// </summary>
		Thread readThread;
        /// <summary>
        /// IO Stream (pipe server or client depending of subclass)
        /// </summary>
        protected Stream stream;

        /// <summary>
        /// True if the object is destroyed
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// True if the class is connected.
        /// </summary>
        bool connected = false;

        /// <summary>
        /// Lock object
        /// </summary>
        protected object sync = new object ();

        /// <summary>
        /// Constructor.
        /// </summary>
        protected IPCPeerBase ()
		{
		}

		/// <summary>
		/// Will be called by our reading thread; reads each message
		/// from the stream and fires the MessageReceived event.
		/// </summary>
		virtual protected void Read ()
		{
			// One buffer serves both header and payload reads; the header is parsed before the
			// payload reads overwrite it.
			byte [] buff = new byte [BUFFER_SIZE];
			while (true) {
				int size = 0;
				int readed = 0;
				bool closed = false;
				try {
					// Stream.Read may return fewer bytes than asked, so the header is gathered
					// across as many reads as needed until it is complete.
					while (size < IPCProtocol.MessageHeaderSize) {
						readed = Math.Min (IPCProtocol.MessageHeaderSize - size, BUFFER_SIZE);
						readed = stream.Read (buff, size, readed);
                        // A zero-byte read means the other side closed the stream; a partly read
                        // header is dropped and the loop ends.
                        if (readed == 0)    //when the pipe client is closed the API assumes an empty message
                        {
                            closed = true;
                            break;
                        }
						size += readed;
					}
                }
                catch (Exception e)
                {
                    Logger.Error("Error reading data from pipe");
                    Logger.Error(e);
                    break;                    
                }
                if (closed)
                    break;
                IPCMessage m = new IPCMessage();
                m.header = IPCProtocol.GetMessageHeader (buff);
                // A negative size cannot be framed, so the connection is treated as broken instead
                // of trying to resynchronise.
                if (m.header.payloadSize < 0)
                {
                    Logger.Error("Invalid payload size received from pipe");
                    break;
                }
				// A zero-size payload leaves payload null, so handlers must accept a message with
				// no payload array.
				if (m.header.payloadSize != 0) {
					using (MemoryStream payload = new MemoryStream ()) {
						size = 0;
						// Large payloads arrive in chunks of at most BUFFER_SIZE bytes; for a
						// payload of 150000 bytes that is at least three reads (65536, 65536,
						// 18864).
						while (size < m.header.payloadSize) {
							readed = Math.Min (m.header.payloadSize - size, BUFFER_SIZE);
							try {
								readed = stream.Read (buff, 0, readed);
							} catch (Exception e) {
								// A stream closed by Dispose or failing mid-payload ends the loop like
								// a failed header read.
								Logger.Error ("Error reading data from pipe");
								Logger.Error (e);
								readed = 0;
							}
	                        if (readed == 0)    //when the pipe client is closed the API assumes an empty message
	                        {
	                            closed = true;
	                            break;
	                        }
							payload.Write (buff, 0, readed);
							size += readed;
						}
						// A payload cut short by a closed stream is never delivered as a message.
						if (!closed)
							m.payload = payload.ToArray ();
					}
                    if (closed)
                        break;
				}
				// Handlers run on the reading thread, so a slow or throwing handler stops further
				// reads.
				FireMessageReceived (m);
			}
            // Reached on every exit from the loop, so OnDisconnect fires once per reading thread,
            // even when the peer was disposed locally.
            Connected = false;
            FireOnDisconnect();
            Logger.Info("IPCPeer Read end");
		}


		/// <summary>
		/// Send a given IPC message.
		/// </summary>
		/// <param name="message"></param>
		virtual public void SendMessage (IPCMessage message)
		{
			// Messages sent while disconnected are silently dropped, without any exception.
			if (!Connected)
				return;
            
			// Writes are not locked, so concurrent senders could interleave bytes of different
			// frames on the stream.
			byte [] buffer = IPCProtocol.GetRawMessage (message);
			stream.Write (buffer, 0, buffer.Length);
			stream.Flush ();
		}
        /// <summary>
        /// Send a given IPC Message. It automatically takes care of the serialization of the message.
        /// </summary>
        /// <param name="msgCode">message code</param>
        /// <param name="payload">The payload to transmit</param>
        public void SendMessage (IPCMessageType msgCode, object payload)
        {
            if (!Connected)
                return;

            IPCMessage response = new IPCMessage();
            response.header.messageCode = msgCode;
            // A null payload is sent as a header only, with payloadSize left at its default.
            if (payload != null)
            {
                response.payload = IPCProtocol.WritePayload(payload);

                response.header.payloadSize = response.payload.Length;
            }
            SendMessage(response);
            
        }

        /// <summary>
        /// Marks the peer as connected and starts the reading thread.
        /// </summary>
        public virtual void Connect ()
        {
			// Connected is set before the thread starts so a reply sent from an OnConnect handler
			// is not dropped.
			Connected = true;
			readThread = new Thread (this.Read);
			readThread.IsBackground = true;
			readThread.Start ();
			// The short pause gives the reading thread time to start before OnConnect handlers
			// begin sending.
			Thread.Sleep (100);
            FireOnConnect();
        }

        #region Event Firing Member Functions
        /// <summary>
        /// Fires the MessageReceived event
        /// </summary>
        /// <param name="msg"></param>
		protected void FireMessageReceived (IPCMessage msg)
		{
			if (MessageReceived != null)
				MessageReceived(msg);
        }
        /// <summary>
        /// Fires the OnDisconnect event
        /// </summary>
        protected void FireOnDisconnect()
        {
            if (OnDisconnect != null)
                OnDisconnect();
        }
        /// <summary>
        /// Fires the OnConnect event
        /// </summary>
        protected void FireOnConnect()
        {
            if (OnConnect != null)
                OnConnect();
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Closes the stream and waits for the reading thread to end.
        /// </summary>
        public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
        }
        /// <summary>
        /// Closes the stream and waits for the reading thread to end.
        /// </summary>
        /// <param name="disposing">True when the method is called from the Dispose() method.</param>
        virtual protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Set first so that a second Dispose call does nothing.
                disposed = true;
                if (disposing)
                {
                    Connected = false;
                    // Closing the stream makes the blocked Read fail or return zero, which lets
                    // the reading thread leave its loop.
                    if (stream != null)
                        stream.Close ();
                    if (readThread != null) {
						// Waits at most five seconds; if the thread is still running, the stream
						// reference is cleared anyway.
						readThread.Join (5000);
						readThread = null;
					}
					stream = null;
                }
            }
        }
        #endregion
    }
}
