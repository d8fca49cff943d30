using System;
using System.Net.Sockets;
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Network
{
    internal class NetMessageEventArgs : EventArgs
    {

        public NetMessage Message;
    }
	
	internal class SocketAcceptEventArgs : EventArgs
	{
		public Socket Socket;
	}

	/// <summary>
	/// Offset and Length delimit the valid bytes within Payload.
	/// </summary>
	internal class BinaryContentEventArgs : EventArgs
	{
		public byte[] Payload;
		public int Offset;
		public int Length;
	}

	internal class SocketReceiveEventArgs : EventArgs
	{
		public byte[] Payload;
		public int Offset;
		public int Length;
	}

    internal class NetworkErrorEventArgs : EventArgs
    {

        public string Error;
    }

    internal class NetworkConnectionEventArgs : EventArgs
    {

        public string Address;
    }

	// This class represents the state of any single pending asynchronous
	// transfer operation, including whether the operation was completed
	// synchronously and the user-defined state provided by the caller.
	internal class AsyncResult : IAsyncResult
	{
		public AsyncResult()
		{
		}

		public object AsyncState { get; set; }

		public System.Threading.WaitHandle AsyncWaitHandle { get; set; }

		public bool CompletedSynchronously { get; set; }

		public bool IsCompleted { get; set; }
	}
}
