using System;
using System.Net;

namespace ZENSATIA.Network
{
    /// <summary>
    /// Represent a generic network transport
    /// </summary>
    internal interface ITransport : IDisposable
    {
        #region Properties and events

        /// <summary>
        /// A transport carries a name, a type, SocketTransportFlags and an sslProxy, and can
        /// connect and send. Disposing releases it.
        /// </summary>
        event EventHandler Connected;
        event EventHandler Disconnected;
        string Name { get; set; }
        SSLProxy sslProxy { get; }
        SocketTransportType SocketTransportType { get; }

        /// <summary>
        /// The flags of the current network transport
        /// </summary>
        SocketTransportFlags SocketTransportFlags { get; set; }

        #endregion Properties and events

        void Connect(IPEndPoint endpoint);
        void Connect(string ip, int port);
        void Connect(string ip, int port, ProxyType proxyType);
        /// <summary>
        /// The fullest overload, with explicit proxy host, port and credentials.
        /// </summary>
        void Connect(string ip, int port, ProxyType proxyType, string proxyHost, int proxyPort, string proxyUserName, string proxyPassword);
        void Disconnect();
        /// <summary>
        /// Returns whether the send succeeded.
        /// </summary>
        bool Send(byte[] stuff);
        /// <summary>
        /// Sends a chunk of data throught the network level transport. It uses the underlying socket Send method
        /// </summary>
        /// <param name="stuff">The data to send</param>
        /// <param name="offset">The offset in bytes to define where the data to be sent starts</param>
        /// <param name="length">The lenght in bytes of the data to send</param>
        /// <returns></returns>
        bool Send(byte[] stuff, int offset, int length);
    }
}
