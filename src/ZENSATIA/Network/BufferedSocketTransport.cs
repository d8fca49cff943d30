/*
 * Adds send and receive queuing on top of SocketTransport. Outgoing data goes straight to the base
 * send unless a send is already in progress, in which case a copy is queued and OnSend later
 * drains the queue one packet at a time. Incoming payloads are copied into a receive queue, and a
 * background thread owned by the current dispatch session swaps that queue out and raises a
 * received event for each message. The first Receive call starts the session, and Close ends it by
 * flagging it and waking its thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ZENSATIA.Common;
using System.Threading;

namespace ZENSATIA.Network
{
    class BufferedSocketTransport : SocketTransport
    {
        #region Private Data

        /// <summary>
        /// Keeps the discard warning to one log entry until Close resets it.
        /// </summary>
        private bool sendPacketsThresholdReached = false;
        private bool disposed = false;
        /// <summary>
        /// Total bytes now held in sendQueue; it is raised on enqueue and lowered on dequeue.
        /// </summary>
        private int sendQueueSize = 0;
        private Queue<byte[]> sendQueue;
        private Queue<object> receiveQueue;
        // receiveQueue is swapped by the dispatch thread, so it cannot be its own lock.
        private readonly object receiveQueueLock = new object();
        /// <summary>
        /// Identifies the live dispatch thread: once this no longer refers to a thread's session,
        /// that thread stops.
        /// </summary>
        private DispatchSession CurrentDispatchSession;

        #endregion

        #region Constructors

        public BufferedSocketTransport(String name, SocketTransportType type, SocketTransportFlags flags)
            : base(name, type, flags)
        {
            sendQueue = new Queue<byte[]>();
            receiveQueue = new Queue<object>();
        }

        public BufferedSocketTransport(String name, Socket socketTransport, Boolean isConnected, SocketTransportType type, SocketTransportFlags flags)
            : base(name, socketTransport, isConnected, type, flags)
        {
            sendQueue = new Queue<byte[]>();
            receiveQueue = new Queue<object>();
        }

        public BufferedSocketTransport(String name, SocketTransport socketTransport, Boolean isConnected, SocketTransportType type, SocketTransportFlags flags)
            : base(name, socketTransport, isConnected, type, flags)
        {
            sendQueue = new Queue<byte[]>();
            receiveQueue = new Queue<object>();

        }

        #endregion

        #region Private Methods

        private void DispatchThread()
        {
            if (CurrentDispatchSession == null)
                return;

            DispatchSession session = CurrentDispatchSession;
            while (session == CurrentDispatchSession)
            {
                // The event auto-resets and several signals can collapse into one wake-up, which
                // is enough because each pass drains the whole queue.
                session.MessageReceivedEvent.WaitOne();

                if (disposed || session.Disposed)
                    break;

                if (session != CurrentDispatchSession)
                    break;

                if (!IsConnected)
                    break;

                Queue<object> messageQueue;
                // The queue is swapped rather than read under the lock, so receives keep enqueuing
                // into a fresh queue while this batch is dispatched outside the lock.
                lock (receiveQueueLock)
                {
                    messageQueue = receiveQueue;
                    receiveQueue = new Queue<object>();
                }

                foreach (object message in messageQueue)
                {
                    DispatchMessage(message);

                    // When the session changes mid-batch, the rest of this batch is dropped.
                    if (session != CurrentDispatchSession)
                        break;
                }
                messageQueue = null;
            }

            // Cleared only if no newer session has replaced this one, so a new thread is not
            // orphaned.
            if (CurrentDispatchSession == session)
                CurrentDispatchSession = null;
        }

        /// <summary>
        /// The default expects byte[] messages, which is what OnReceive enqueues.
        /// </summary>
        protected virtual void DispatchMessage(object message)
        {
            byte[] bytes = (byte[])message;
            RaiseReceivedEvent(bytes, 0, bytes.Length);

        }	

        #endregion

        #region Implementations

        /// <summary>
        /// Each call sends at most one queued packet; Sent is raised only when the queue is already
        /// empty.
        /// </summary>
        protected override void OnSend()
        {
            lock (sendQueue)
            {
                if (sendQueue.Count > 0)
                {
                    byte[] packet = sendQueue.Dequeue();
                    sendQueueSize -= packet.Length;
                    base.Send(packet, 0, packet.Length);
                    return;
                }
            }
            if (Sent != null)
                Sent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false when disconnected or when the packet is discarded, and true when it is
        /// sent or queued.
        /// </summary>
        public override bool Send(byte[] stuff_, int offset_, int length_)
        {
            if (!IsConnected)
                return false;

            byte[] stuff;
            int offset;
            int length;
            // The encrypted frame is a two-byte ushort length in platform byte order followed by
            // the ciphertext, so a 32-byte ciphertext is sent as 34 bytes.
            if (Is3DESEncrypted)
            {
                byte[] encrypted = this.Encryption.Encrypt(stuff_, offset_, length_);
                byte[] encryptedPaket = new byte[encrypted.Length + 2];
                byte[] size = BitConverter.GetBytes((ushort)encrypted.Length);
                Buffer.BlockCopy(size, 0, encryptedPaket, 0, 2);
                Buffer.BlockCopy(encrypted, 0, encryptedPaket, 2, encrypted.Length);
                stuff = encryptedPaket;
                offset = 0;
                length = encryptedPaket.Length;
            }
            else
            {
                stuff = stuff_;
                offset = offset_;
                length = length_;
            }
            // Holding SendLock makes the IsSending check and the send or enqueue one step for
            // competing senders.
            lock (SendLock)
            {
                if (IsSending)
                {
                    lock (sendQueue)
                    {
                        // Only with this flag are new packets refused, once more than 500000 bytes
                        // are queued; without it the queue has no limit.
                        if (((SocketTransportFlags & SocketTransportFlags.DiscardPackectsOnThresholdReached) ==
                                SocketTransportFlags.DiscardPackectsOnThresholdReached)
                            && sendQueueSize > 500000) // 500k
                        {
                            if (!sendPacketsThresholdReached)
                            {
                                Common.Logger.Warning("The network transmission speed is too slow to handle the packets to send, some of them will be discarded");
                                sendPacketsThresholdReached = true;
                            }

                            return false;
                        }

                        // Copied because the caller's buffer is read later, when OnSend dequeues
                        // it.
                        byte[] packet = new byte[length];
                        Buffer.BlockCopy(stuff, offset, packet, 0, length);
                        sendQueueSize += packet.Length;
                        sendQueue.Enqueue(packet);
                    }
                }
                else
                {
                    base.Send(stuff, offset, length);

                }
            }
            return true;
        }

        protected override void OnReceive(byte[] Payload, int Offset, int Length, IPEndPoint RemoteEndPoint)
        {
            // The payload is copied because the dispatch thread reads it later.
            byte[] bytes = new byte[Length];
            Buffer.BlockCopy(Payload, Offset, bytes, 0, Length);
            EnqueueDispatchMessage(bytes);
        }

        protected void EnqueueDispatchMessage(object message)
        {
            lock (receiveQueueLock)
                receiveQueue.Enqueue(message);
            // With no session yet the message stays queued, and it is dispatched only after a
            // later signal wakes a thread.
            if (CurrentDispatchSession != null)
                CurrentDispatchSession.MessageReceivedEvent.Set();
        }

        /// <summary>
        /// Starts the dispatch session on the first call; later calls reuse it.
        /// </summary>
        public override bool Receive()
        {
            if (CurrentDispatchSession == null)
                OpenDispatch();
            return base.Receive();
        }

        private void OpenDispatch()
        {
            CurrentDispatchSession = new DispatchSession();
            CurrentDispatchSession.dispatchThread = new Thread(DispatchThread);
            CurrentDispatchSession.dispatchThread.IsBackground = true;
            CurrentDispatchSession.dispatchThread.Start();
        }

        private void CloseDispatch()
        {
            if (CurrentDispatchSession != null && !CurrentDispatchSession.Disposed)
            {
                CurrentDispatchSession.Disposed = true;
                CurrentDispatchSession.MessageReceivedEvent.Set();
            }
        }


        public override event EventHandler Sent;



        #endregion

        #region Public Methods


        /// <summary>
        /// CloseDispatch only flags and wakes the thread, and CurrentDispatchSession stays set
        /// until that thread clears it on exit. Any exception is swallowed.
        /// </summary>
        public override void Close()
        {
            try
            {
                CloseDispatch();
                sendQueue.Clear();
                lock (receiveQueueLock)
                    receiveQueue.Clear();
                sendPacketsThresholdReached = false;
                base.Close();
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Close();

                }
                // DispatchThread also reads this flag, so disposing stops dispatching even if the
                // session is still current.
                disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Per-thread state: the wake-up event, the thread and a stop flag set by CloseDispatch.
        /// </summary>
        private class DispatchSession
        {
            public AutoResetEvent MessageReceivedEvent = new AutoResetEvent(false);
            public Thread dispatchThread;
            public Boolean Disposed = false;
        }
    }
}
