/*
 * Adds to the transport contract a message-received event and sends that take either IDs, a
 * message type and a payload, or a ready NetMessage.
 */
using System;

using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Network
{
    internal interface IUbiquityTransport : ITransport, IDisposable
    {
        event NetMessageEventHandler MessageReceived;

        bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload);
        bool Send(byte[] sourceID, byte[] destID, MessageType msgID, object payload, PayloadCompression compression);
        bool Send(NetMessage message);
    }
}
