/*
 * Carries Ubiquity NetMessages over the buffered socket base in both directions. Send serializes a
 * payload as raw bytes, with Payload2 for newer message IDs, or with Protocol.WritePayload. It
 * splits anything larger than Protocol.MaxMessagePayload into numbered parts and writes each part
 * as a raw message. On receive, OnReceive removes an optional 3DES frame layer, and
 * ProcessReceivedMessage then rebuilds headers and payloads across receive calls, checking the
 * magic word and payload size before queuing each message. DispatchMessage joins multi-part
 * messages in multipleMessage and raises MessageReceived for each whole message.
 */
using System;
using System.Net.Sockets;
using System.Net;
using ZENSATIA.Common;
using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Socket transport implementation for Ubiquity NetProtocol
    /// </summary>
    internal class UbiquitySocketTransport : BufferedSocketTransport, IUbiquityTransport
    {
        public UbiquitySocketTransport(string name, SocketTransportType type, SocketTransportFlags flags)
            : base(name, type, flags)
        {
            ReceiveMessageRead = 0;
            rawHeader          = new byte[Protocol.MessageHeaderSize];
            // The encrypted buffer is Protocol.MaxMessageSize + 16 bytes; OnReceive disconnects on
            // any frame whose length plus its 2-byte prefix exceeds it.
            EncryptedRawMessage= new byte[Protocol.MaxMessageSize + 16];
        }

        public UbiquitySocketTransport(string name, SocketTransport socketTransport, bool isConnected, SocketTransportType type, SocketTransportFlags flags)
            : base(name, socketTransport, isConnected, type, flags)
        {
            ReceiveMessageRead = 0;
            rawHeader          = new byte[Protocol.MessageHeaderSize];
            EncryptedRawMessage= new byte[Protocol.MaxMessageSize + 16];
        }
        /// <summary>
        /// Raised for single messages and for multi-part messages once their last part has arrived.
        /// </summary>
        public event NetMessageEventHandler MessageReceived;
        public bool IsActive { get; set; }

        #region Utilities

        /// <summary>
        /// Same as the overload below, with no compression.
        /// </summary>
        public bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload)
        {
            return Send(sourceID, destID, msgID, payload, PayloadCompression.Uncompressed);
        }
        /// <summary>
        /// Compression is used only on the Payload2 path; byte arrays and older message IDs ignore
        /// it.
        /// </summary>
        public bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload, PayloadCompression compression)
        {
            byte[] buffer;
            /* If is a byte array - raw bytes are sent in order to allow other programs receive & decode msg */
            if (payload is byte[])
            {
                buffer = (byte[])payload;
            }
            // New way of writing messages
            else if ((int)msgID >= 195)
            {
                // Message IDs of 195 and above use Payload2.
                buffer = Payload2.Write(payload, compression == PayloadCompression.Compressed );
            }
            else
            { 
                buffer = Protocol.WritePayload(payload);
            }
            // The serialized bytes become the payload of a new message, which goes through
            // fragmentation in Send(NetMessage).
            NetMessage message = new NetMessage(sourceID, destID, msgID, buffer);
            return Send(message);
        }

        public override string ToString()
		{
			return "(UbiquitySocketTransport) " + base.ToString();
		}
        #endregion
        #region BinOSocket Sending & Receiving

        /// <summary>
        /// Returns false only when the transport is not connected; otherwise it returns true
        /// without checking the results of the lower-level Send calls.
        /// </summary>
        public bool Send(NetMessage message)
        {
            if (!IsConnected)
            {
                return false;
            }
            if (message.header.payloadSize > Protocol.MaxMessagePayload)
            {
                // If payload is greater than MaxMessagePayload => message is fragmented into parts of MaxMessagePayload 
                /// Compute number of parts
                int nParts = (int)Math.Ceiling((double)message.header.payloadSize / (double)Protocol.MaxMessagePayload);
                // When payloadSize is 2.5 times MaxMessagePayload, nParts is 3: parts 1 and 2
                // carry MaxMessagePayload bytes each, and part 3 carries the remaining half.
                int offset = 0;
                for (int n = 0; n < nParts; n++)
                {
                    /// Build message part
                    NetMessage msgPart = new NetMessage();
                    // Copy header
                    msgPart.header.IDFrom = message.header.IDFrom;
                    msgPart.header.IDTo = message.header.IDTo;
                    msgPart.header.messageCode = message.header.messageCode;
                    // Part numbers start at 1, which matches the Part == 1 check in
                    // DispatchMessage.
                    msgPart.header.Part = n + 1;
                    msgPart.header.Parts = nParts;
                    // compute payload size
                    msgPart.header.payloadSize = (n < nParts - 1) ? Protocol.MaxMessagePayload : message.header.payloadSize - offset;
                    // Every part but the last is full size, and the last part takes whatever is
                    // left after offset.
                    msgPart.payload = new byte[msgPart.header.payloadSize];
                    Buffer.BlockCopy(message.payload, offset, msgPart.payload, 0, msgPart.header.payloadSize);
                    offset += msgPart.header.payloadSize;
                    // Send message
                    byte[] raw = Protocol.GetRawMessage(msgPart);
                    // Each part is written as its own raw message with a full header.
                    Send(raw, 0, raw.Length);
                }
            
            }
            else
            {
                // Standard message transmission
                if (message.header.Part == 0)
                {
                    // Part and Parts of 0 are set to 1, so a single message goes out as part 1 of
                    // 1.
                    message.header.Part = 1;
                }
                if (message.header.Parts == 0)
                {
                    message.header.Parts = 1;
                }
                byte[] rawMessage = Protocol.GetRawMessage(message);
                Send(rawMessage, 0, rawMessage.Length);
            }
            return true;
        }
        /// <summary>
        /// Clears the header progress so a new connection starts reading at a message boundary.
        /// </summary>
        protected override void OnConnect()
        {
            ReceiveMessageRead = 0;
            rawHeader          = new byte[Protocol.MessageHeaderSize];
            base.OnConnect();
        }

        /// <summary>
        /// Expects the parts of one message in order, from 1 to Parts. A part 1 always starts a new
        /// assembly and replaces any unfinished one, and later parts are ignored when no assembly
        /// exists.
        /// </summary>
        protected override void DispatchMessage(object message)
        {
            NetMessage msg = (NetMessage)message;

            if (msg.header.Parts > 1)
            {
                // Message is fragmented in parts - process parts
                if (msg.header.Part == 1)
                {
                    multipleMessage = new NetMessage(msg);
                }
                else if (multipleMessage != null)
                {
                    // Increase payload length
                    byte[] payload = new byte[multipleMessage.payload.Length + msg.header.payloadSize];
                    // Each part after the first copies the assembled bytes and the new part's
                    // payloadSize bytes into a new, larger array.
                    Buffer.BlockCopy(multipleMessage.payload, 0, payload, 0, multipleMessage.payload.Length);
                    Buffer.BlockCopy(msg.payload, 0, payload, multipleMessage.payload.Length, msg.header.payloadSize);
                    multipleMessage.payload = payload;
                    // If is the last part raise message received
                    if (msg.header.Part == msg.header.Parts)
                    {
                        // The finished message is presented as part 1 of 1, with payloadSize equal
                        // to the joined length.
                        multipleMessage.header.Part = 1;
                        multipleMessage.header.Parts = 1;
                        multipleMessage.header.payloadSize = multipleMessage.payload.Length;
                        // Raise event
                        RaiseMessageReceivedEvent(multipleMessage);
                    }
                }
            }
            else
            {
                RaiseMessageReceivedEvent((NetMessage)message);
            }
        }
        /// <summary>
        /// Exceptions from handlers are logged and swallowed, so dispatch goes on for later
        /// messages.
        /// </summary>
        private void RaiseMessageReceivedEvent(NetMessage message)
        {
            try
            {
                // Raise event
                if (MessageReceived != null)
                {
                    MessageReceived(this, new NetMessageEventArgs() { Message = message });
                }
            }
            catch (Exception e)
            {
                Logger.Error( e);
            }
		}

        /// <summary>
        /// Each loop pass fills the header, then fills the payload, then queues the message when
        /// both are complete. ReceiveMessageRead counts bytes of the current message including the
        /// header. A value between MessageHeaderSize and MessageHeaderSize + payloadSize means the
        /// header is done and the payload is partly read.
        /// </summary>
        private bool ProcessReceivedMessage(byte[] Payload, int Offset, int Length)
        {
            bool enqueueReceive = true;

            int off = 0;
			while (off < Length)
            {   
                /// If read's less than header size -> copy in rawMessage 
				if (ReceiveMessageRead < Protocol.MessageHeaderSize)
                {
                    // If 3 header bytes were kept from the previous chunk, this takes the rest of
                    // the header, or fewer bytes if the chunk ends first.
                    int partialLen = Math.Min(Protocol.MessageHeaderSize - ReceiveMessageRead, Length - off);
                    // Copy data to rawheader
                    Buffer.BlockCopy(Payload, Offset + off, rawHeader, ReceiveMessageRead, partialLen);
                    ReceiveMessageRead += partialLen;
					off += partialLen;
                    // If headerSize has been read => build receiveMessage.header with rawHeader contents
                    if (ReceiveMessageRead == Protocol.MessageHeaderSize)
                    {
                        // The complete header is parsed and checked. A wrong magic word, or a
                        // payloadSize outside 0..MaxMessagePayload, disconnects and returns false,
                        // so OnReceive posts no further receive.
                        receiveMessage.header = Protocol.GetMessageHeader(rawHeader);
                        // Validate protocol magic word
                        if (receiveMessage.header.MagicWord != 636490665)
                        {
                            Logger.Error(string.Format("Failed protocol check: expected {0:X8} - read {1:X8}",
                                636490665, receiveMessage.header.MagicWord));
                            Disconnect();
                            return false;
                        }
                        // A zero payloadSize leaves payload null, and the message is complete as
                        // soon as its header is.
                        if (receiveMessage.header.payloadSize != 0)
                        {
                            // Out of connected station protocol limits -> Disconnect
                            if (receiveMessage.header.payloadSize < 0 || receiveMessage.header.payloadSize > Protocol.MaxMessagePayload)
                            {
                                Logger.Error( "PayloadSize negative or greater than MaxMessagePayload, connection info: " + ToString());
                                Disconnect();
                                return false;
                            }
                            // Reserve memory for payload
                            receiveMessage.payload = new byte[receiveMessage.header.payloadSize];
                        }
                        else
                        {
                            receiveMessage.payload = null;
                        }
                    }
                }
                /// If Payload is empty and message header has been readde -> go ahead
				if (receiveMessage.header.payloadSize > 0 &&
					ReceiveMessageRead >= Protocol.MessageHeaderSize &&
					ReceiveMessageRead < receiveMessage.header.payloadSize + Protocol.MessageHeaderSize)
                {
                    // Copy bytes to payload buffer
					int partialLen = Math.Min(receiveMessage.header.payloadSize - (ReceiveMessageRead - Protocol.MessageHeaderSize), Length - off);
                    // With payloadSize 1000, 400 bytes stored and 800 bytes left in the chunk, 600
                    // are copied here and the last 200 start the next message's header.
                    if (partialLen > 0)
                    {
                        Buffer.BlockCopy(Payload, Offset + off, receiveMessage.payload, ReceiveMessageRead - Protocol.MessageHeaderSize, partialLen);
                        ReceiveMessageRead += partialLen;
						off += partialLen;
                    }
                }
                /// If received payload size matches payload size+header size -> Dispatch received message
				if (ReceiveMessageRead == receiveMessage.header.payloadSize + Protocol.MessageHeaderSize)
                {
					// The filled object itself is queued, so a new NetMessage replaces it before
					// the next message is read.
					EnqueueDispatchMessage( receiveMessage);
					receiveMessage										= new NetMessage();
					ReceiveMessageRead									= 0;
					
					// Optimization, no need to make iteration again if received message in offset is malformed
					if (off == Length)
					{// If continuous receive enqueue a new receive immediately
						if ((SocketTransportFlags & SocketTransportFlags.ContinuousReceive) == SocketTransportFlags.ContinuousReceive)
                        {
							enqueueReceive										= true;
						}
					}
				}
			} /// End of while

            // False only after a disconnect caused by a bad header; otherwise true.
            return enqueueReceive;
		}

        /// <summary>
        /// With 3DES, the stream arrives as frames made of a 2-byte length and ciphertext, gathered
        /// across calls in EncryptedRawMessage. Each complete frame is decrypted and the plaintext
        /// passed to ProcessReceivedMessage, which keeps its own header and payload progress. One
        /// frame may therefore hold part of a message or several messages.
        /// </summary>
        protected override void OnReceive(byte[] Payload, int Offset, int Length, IPEndPoint RemoteEndPoint)
        {
            int off = 0;
			bool enqueueReceive = true;

            if (Is3DESEncrypted)
            {
                /// Process encrypted messages that probably do not arrive all in one packet (much more probable than unencrypted)
                while (off < Length)
                {   /// Process encrypted msg
                    if (Is3DESEncrypted)
                    {
                        /// If read's less than raw message length -> read from net
                        if (EncryptedReceiveMessageRead < 2)
                        {
                            int partialLen = Math.Min(2 - EncryptedReceiveMessageRead, Length - off);
                            Buffer.BlockCopy(Payload, Offset + off, EncryptedRawMessage, EncryptedReceiveMessageRead, partialLen);
                            EncryptedReceiveMessageRead += partialLen;
                            off += partialLen;
                            if (EncryptedReceiveMessageRead == 2)
                            {
                                CurrentEncryptedLen = BitConverter.ToUInt16(EncryptedRawMessage, 0);
                                // A frame longer than the receive buffer is out of protocol limits -> Disconnect
                                if (CurrentEncryptedLen + 2 > EncryptedRawMessage.Length)
                                {
                                    // The partial-frame counter is reset before disconnecting, and
                                    // no new receive is posted.
                                    Logger.Error("Encrypted frame greater than the receive buffer, connection info: " + ToString());
                                    EncryptedReceiveMessageRead = 0;
                                    Disconnect();
                                    return;
                                }
                            }
                        }
                        if (EncryptedReceiveMessageRead < CurrentEncryptedLen + 2)
                        {
                            // With CurrentEncryptedLen 48 and 20 ciphertext bytes held (counter
                            // 22), 28 more bytes are needed.
                            int partialLen = Math.Min(CurrentEncryptedLen - (EncryptedReceiveMessageRead-2), Length - off);
                            if (partialLen > 0)
                            {
                                Buffer.BlockCopy(Payload, Offset + off, EncryptedRawMessage, EncryptedReceiveMessageRead, partialLen);
                                EncryptedReceiveMessageRead += partialLen;
                                off += partialLen;
                            }
                        }
                        if (EncryptedReceiveMessageRead == CurrentEncryptedLen + 2)
                        {
                            // Decrypt message
                            byte[] rawMessage = Encryption.Decrypt(EncryptedRawMessage, 2, CurrentEncryptedLen);
                            // Process read message
                            enqueueReceive = ProcessReceivedMessage(rawMessage, 0, rawMessage.Length);
                            // Prepare to read a new encrypted message
                            EncryptedReceiveMessageRead = 0;
                        }
                    }
                }
                // enqueueReceive holds the result of the last frame processed in this chunk only.
                if (enqueueReceive)
                {
                    Receive();
                }
            }
            else
            {
                // Normal unencrypted network message
                if (ProcessReceivedMessage(Payload, Offset, Length))
                {
                    // Plain bytes go to the parser straight from the receive buffer; the parser
                    // copies what it keeps into rawHeader and the payload array.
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
            catch (Exception)
            {
            }
        }

        #region Dispose
        /// <summary>
        /// A separate disposed flag makes Close run only once, and the base Dispose runs on every
        /// call.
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
                disposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion
        #region Variables
        /// <summary>
        /// The message being read from the stream; it is replaced by a new instance after each one
        /// is queued.
        /// </summary>
        private NetMessage receiveMessage = new NetMessage();
        /// <summary>
        /// The multi-part message being joined; it is set by part 1 and extended by each later
        /// part.
        /// </summary>
        private NetMessage multipleMessage;
        bool disposed;

        /// <summary>
        /// Bytes of the current message received so far, header included; reset to 0 on connect and
        /// after each complete message.
        /// </summary>
        private int ReceiveMessageRead;
        /// <summary>
        /// Header bytes gathered until MessageHeaderSize is reached, then parsed by
        /// Protocol.GetMessageHeader.
        /// </summary>
        private byte[] rawHeader;
        /// <summary>
        /// Crypto stuff ////////////////
        /// </summary>
        private int EncryptedReceiveMessageRead;
        /// <summary>
        /// One encrypted frame: the 2-byte length at offset 0, then the ciphertext.
        /// </summary>
        private byte[] EncryptedRawMessage;
        /// <summary>
        /// Ciphertext length of the current frame; it is valid once EncryptedReceiveMessageRead has
        /// reached 2.
        /// </summary>
        private ushort CurrentEncryptedLen;
 
        #endregion
    }
}
