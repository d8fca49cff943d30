using System;

using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Network
{
    /// <summary>
    /// A transport that sends and receives framed NetMessage objects with source and destination
    /// IDs.
    /// </summary>
    internal interface IUbiquityTransport : ITransport, IDisposable
    {
        event NetMessageEventHandler MessageReceived;

        bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload);
        /// <summary>
        /// The overload that also takes a PayloadCompression setting.
        /// </summary>
        bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload, PayloadCompression compression);
        bool Send(NetMessage message);
    }
}
