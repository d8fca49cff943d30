using System;
using System.Net;

namespace ZENSATIA.Network
{
	internal delegate void BinaryContentEventHandler(object sender, BinaryContentEventArgs e);

	internal delegate void NetMessageEventHandler(object sender, NetMessageEventArgs e);

	internal delegate void NetworkConnectionEventHandler(object sender, NetworkConnectionEventArgs e);

	internal delegate void NetworkErrorEventHandler(object sender, NetworkErrorEventArgs e);

	internal delegate void SocketAcceptEventHandler(object sender, SocketAcceptEventArgs r);

	internal delegate void SocketReceiveEventHandler(object sender, SocketReceiveEventArgs e);

	/// <summary>
	/// Values are exchanged as numbers, so they must not be renumbered.
	/// </summary>
	internal enum ConnectionStatus
	{
		Undefined				= 0,
		ConnectedAndValidated	= 1,
		Connected				= 2,
		Connecting				= 3,
		Disconnected			= 4,
		Failed					= 5,
		NoAuth					= 6,
	}

	internal struct HttpProxyOptions
	{
		public string TargetUrl;
		public string ProxyUrl;
		public int TargetPort;
		public int ProxyPort;
		public string HttpVersion;
		public string UserName;
		public string Password;
		public string NtlmUserDomain;
	}

	internal interface ITransport : IDisposable
	{
		event EventHandler Connected;
		event EventHandler Disconnected;

		string Name { get; set; }
		SSLProxy sslProxy { get; }
		SocketTransportType SocketTransportType { get; }
		SocketTransportFlags SocketTransportFlags { get; set; }

		void Connect(IPEndPoint endpoint);
		void Connect(string ip, int port);
		void Connect(string ip, int port, ProxyType proxyType);
		void Connect(string ip, int port, ProxyType proxyType, string proxyHost, int proxyPort, string proxyUserName, string proxyPassword);
		void Disconnect();
		bool Send(byte[] stuff);
		bool Send(byte[] stuff, int offset, int length);
	}

	internal interface IUbiquityTransport : ITransport, IDisposable
	{
		event NetMessageEventHandler MessageReceived;

		/// <summary>
		/// IDs are raw byte arrays; the overload without compression leaves the compression choice
		/// to the implementation.
		/// </summary>
		bool Send(byte[] sourceID, byte[] destID, ZENSATIA.Ubiquity.Network.MessageType msgID, object payload);
		bool Send(byte[] sourceID, byte[] destID, ZENSATIA.Ubiquity.Network.MessageType msgID, object payload, ZENSATIA.Ubiquity.Network.PayloadCompression compression);
		bool Send(ZENSATIA.Ubiquity.Network.NetMessage message);
	}

	internal enum ProxyType
	{
		Auto		= 0,
		None		= 1,
		SOCKS5		= 2,
		HTTP		= 3,
		Undefined	= 4,
	}

	internal enum ResponseCodes
	{
		OK						= 200,
		RESOURCE_NOT_FOUND		= 404,
		AUTHENTICATION_REQUIRED	= 407,
		SERVICE_UNAVAILABLE		= 503,
	}

	internal enum RuntimeStatus
	{
		Undefined						= -1,
		NoConnection					= 0,
		Connecting						= 1,
		Connected						= 2,
		NoDomainRegistration			= 3,
		RegisteredToAnotherDomain		= 4,
		AnonymousConnected				= 5,
		ErrorRefusedProtocol			= 6,
		ErrorNewerClientRequired		= 7,
		ErrorUnsupportedVersion			= 8,
		ErrorBlobDecodeException		= 9,
		ErrorBlobAndPassedHWMismatch	= 10,
		ErrorBlobAndServerMismatch		= 11,
		ErrorMachineInBlobNotFound		= 12,
	}

	/// <summary>
	/// Several success codes share 0, so a 0 result cannot tell which operation succeeded.
	/// </summary>
	internal enum SSLErrorCode
	{
		NOT_CONNECTED				= -1,
		OK							= 0,
		HANDSHAKE_OK				= 0,
		READ_OK						= 0,
		WRITE_OK					= 0,
		UNKNOWN_ERROR				= 1,
		COMMUNICATION_ERROR			= 2,
		INVALID_CERTIFICATE			= 3,
		INVALID_PEER_SUBJECT_NAME	= 4,
		NO_HANDSHAKE_PERFORMED		= 5,
		ZERO_READ					= 6,
		EXPIRED_CERTIFICATE			= 7,
		SELF_SIGNED_CERTIFICATE		= 8,
		HANDSHAKE_TO_CONTINUE		= 9,
		WRITE_TO_CONTINUE			= 10,
	}

	/// <summary>
	/// Bit values are combined with OR; each member needs its own bit.
	/// </summary>
	[Flags]
	internal enum SocketTransportFlags
	{
		None								= 0,
		SSLFakeBytes						= 1,
		SSLHandshakeOnly					= 2,
		ContinuousReceive					= 16,
		NoDelay								= 256,
		ServerRole							= 4096,
		VerboseLogs							= 8192,
		/// <summary>
		/// The member name is spelled this way and must stay as is for code that refers to it.
		/// </summary>
		DiscardPackectsOnThresholdReached	= 65536,
	}

	internal enum SocketTransportType
	{
		TCP		= 0,
		UDP		= 1,
		SSL		= 2,
		RUDP	= 3,
	}
}
