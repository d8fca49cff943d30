/*
 * Turns bytes from the buffered socket base into FrameReceived events that carry byte arrays.
 * Without 3DES, each received chunk is copied and queued whole as one message, with no framing.
 * With 3DES, the stream is cut into frames made of a 2-byte length followed by that many encrypted
 * bytes. EncryptedReceiveMessageRead and CurrentEncryptedLen let a frame span several receives,
 * and each complete frame is decrypted and queued. Queued messages come back through
 * DispatchMessage, which raises the event, and another Receive is posted after each chunk.
 */
using System;
using System.Net.Sockets;
using System.Net;
using ZENSATIA.Common;
using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Ubiquity node socket transport
	/// </summary>
	internal class FrameStreamSocketTransport : BufferedSocketTransport
	{
		public FrameStreamSocketTransport(string name, SocketTransportType type, SocketTransportFlags flags)
            : base( name, type, flags)
		{
			this.rawHeader									= new byte[FrameStreamSocketTransport.HeaderLength];
			// Holds one encrypted frame: the 2-byte length prefix, then the ciphertext starting at
			// offset 2.
			this.EncryptedRawMessage						= new byte[FrameStreamSocketTransport.MaxPayloadLength];
		}

		/// <summary>
		/// Wraps an existing SocketTransport, with isConnected telling the base whether it is
		/// already connected.
		/// </summary>
		public FrameStreamSocketTransport(string name, SocketTransport socketTransport, bool isConnected, SocketTransportType type, SocketTransportFlags flags)
            : base( name, socketTransport, isConnected, type, flags)
		{
			this.rawHeader									= new byte[FrameStreamSocketTransport.HeaderLength];
			this.EncryptedRawMessage						= new byte[FrameStreamSocketTransport.MaxPayloadLength];
		}
		/// <summary>
		/// Raised from DispatchMessage with Offset 0 and Length equal to the whole array.
		/// </summary>
		public event BinaryContentEventHandler FrameReceived;
        public bool IsActive { get; set; }

		#region Utilities
        public override string ToString()
        {
            return "(FrameStreamSocketTransport) " + base.ToString();
        }
		#endregion

		#region BinOSocket Sending & Receiving
		protected override void OnConnect()
		{
            base.OnConnect();
		}

        public override bool Send(byte[] stuff_, int offset_, int length_)
        {
            return base.Send(stuff_, offset_, length_);
        }

		protected override void DispatchMessage(object message)
		{
            try
            {
                // Raise event
                if (FrameReceived != null)
                {
                    // Exceptions from handlers are logged and swallowed, so one failing subscriber
                    // does not stop the dispatch of later messages.
                    FrameReceived(this, new BinaryContentEventArgs()
                    {
                        Payload = (byte[])message, Offset = 0, Length = ((byte[])message).Length
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Error( e);
            }
		}

		/// <summary>
		/// Queues the message for dispatch and reports whether to post another receive; every path
		/// here returns true.
		/// </summary>
		private bool ProcessReceivedMessage( byte[] message)
		{
			bool enqueueReceive								= true;

            EnqueueDispatchMessage( message);

			if ((SocketTransportFlags & SocketTransportFlags.ContinuousReceive) == SocketTransportFlags.ContinuousReceive)
            {
				enqueueReceive								= true;
			}

			return enqueueReceive;
		}

        /// <summary>
        /// Offset and Length mark the new bytes in Payload, and off counts how many of them this
        /// call has used. The frame state stays in fields between calls.
        /// </summary>
        protected override void OnReceive( byte[] Payload, int Offset, int Length, IPEndPoint RemoteEndPoint)
        {
			int off											= 0;
			bool enqueueReceive								= true;

            if (Is3DESEncrypted)
            {
    		    /// Process encrypted messages that probably do not arrive all in one packet (much more probable than unencrypted)
    		    while (off < Length)
                {   /// Process encrypted msg
    				if( Is3DESEncrypted)
                    {
    					/// If read's less than raw message length -> read from net
    					if( this.EncryptedReceiveMessageRead<2)
                        {
    						// Step 1 gathers the 2-byte length, read in host byte order by
    						// BitConverter, possibly across two calls. A 1-byte chunk leaves the
    						// counter at 1, and the next call supplies the second byte.
    						int partialLen				= Math.Min( 2 - this.EncryptedReceiveMessageRead, Length-off);
    						Buffer.BlockCopy( Payload, Offset+off, this.EncryptedRawMessage, this.EncryptedReceiveMessageRead, partialLen);
    						this.EncryptedReceiveMessageRead+= partialLen;
    						off									+= partialLen;
    						if( this.EncryptedReceiveMessageRead == 2 )
                            {
    							this.CurrentEncryptedLen		= BitConverter.ToUInt16( this.EncryptedRawMessage, 0);
    						}
    					}
    					if( this.EncryptedReceiveMessageRead<(this.CurrentEncryptedLen + 2))
                        {
    						// Step 2 copies at most the ciphertext still missing, which is
    						// CurrentEncryptedLen-(EncryptedReceiveMessageRead-2). With length 100
    						// and 30 data bytes held (counter 32), a 200-byte chunk gives 70 here
    						// and leaves 130 for the next frame.
    						int partialLen				= Math.Min( (this.CurrentEncryptedLen)-(this.EncryptedReceiveMessageRead-2), Length-off);
    						if( partialLen > 0)
                            {
    							Buffer.BlockCopy( Payload, Offset+off, this.EncryptedRawMessage, this.EncryptedReceiveMessageRead, partialLen);
    							this.EncryptedReceiveMessageRead+= partialLen;
    							off								+= partialLen;
    						}
    					}
    					// Step 3 runs when the frame is complete; the ciphertext starts at offset
    					// 2 of the buffer.
    					if( this.EncryptedReceiveMessageRead == (this.CurrentEncryptedLen + 2 ))
                        {
                            try
                            {
                                // Decrypt message
                                byte[] rawMessage = this.Encryption.Decrypt(this.EncryptedRawMessage, 2, this.CurrentEncryptedLen);

    					        enqueueReceive               = ProcessReceivedMessage( rawMessage);
    					        // Prepare to read a new encrypted message
    					        this.EncryptedReceiveMessageRead	= 0;
                            }
                            catch (Exception ex)
                            {
                                // On a decryption or dispatch error the frame is dropped, and the
                                // loop goes on with any remaining bytes as the start of the next
                                // frame.
                                Logger.Error("Error handling encrypted message, connection info: " + ToString());
                                Logger.Error(ex);
                                // Skip the faulty message and read a new one
                                this.EncryptedReceiveMessageRead	= 0;
                                continue;
                            }
    					}
    				}
    			}
    			// The result of the last frame completed in this chunk decides whether to post
    			// another receive; it stays true when no frame completed.
    			if( enqueueReceive)
                {
    		        // Wait for next data
    				Receive();
    		    }
            }
            else
            {
                // Normal unencrypted network message: only the received bytes, copied because the
                // buffer is reused by the next receive
                byte[] message = new byte[Length];
                Buffer.BlockCopy( Payload, Offset, message, 0, Length);
    		    if( ProcessReceivedMessage(message))
                {
    				/// Wait for next data
    				Receive();
    			}
    		}
		}

		/// <summary>
		/// Exceptions from closing the base transport are swallowed.
		/// </summary>
		public override void Close()
		{
			try
			{
				base.Close();
			}
			catch( Exception)
			{
			}
		}

        /// <summary>
        /// A separate disposed flag makes Close run only once. The base Dispose still runs on every
        /// call with the same argument.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose all managed and unmanaged resources.
                    Close();

                }
                // Note disposing has been done.
                disposed = true;
            }
            base.Dispose(disposing);
        }
		#endregion
		#region Vars
		private byte[]				rawHeader;
		private byte[]				receiveMessage										= new byte[FrameStreamSocketTransport.MaxPayloadLength];
        private bool                disposed;
        /// <summary>
        /// Crypto stuff ////////////////
        /// </summary>
        private int EncryptedReceiveMessageRead;
        /// <summary>
        /// Filled from offset 0 with the length prefix and then the ciphertext; reused for each
        /// frame once the counter is reset to 0.
        /// </summary>
        private byte[] EncryptedRawMessage;
        /// <summary>
        /// Length taken from the first two bytes of the current frame; it is valid only once
        /// EncryptedReceiveMessageRead has reached 2.
        /// </summary>
        private ushort CurrentEncryptedLen;

        /// <summary>
        /// Size of the length prefix in bytes.
        /// </summary>
        private const int			HeaderLength									= 2;
		/// <summary>
		/// Size of the encrypted frame buffer in bytes.
		/// </summary>
		private const int			MaxPayloadLength								= 65536;
        #endregion
    }
}
