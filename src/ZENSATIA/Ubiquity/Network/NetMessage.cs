/*
 * Pairs a MessageHeader with a raw payload array and provides constructors that keep the two
 * consistent. Every constructor stamps the same constant MagicWord. The payload constructors set
 * payloadSize from the array length, with 0 for a null payload, and the addressed form also marks
 * the message as part 1 of 1. The copy constructor allocates fresh ID and payload arrays, so
 * changing the copy's bytes leaves the source untouched.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
    internal class NetMessage
    {
        public MessageHeader header;

        public byte[] payload;

        public NetMessage()
        {
            header = default(MessageHeader);
            header.MagicWord = 636490665;
        }

        public NetMessage(NetMessage src)
        {
            header = default(MessageHeader);
            if (src.header.IDFrom != null)
            {
                header.IDFrom = new byte[src.header.IDFrom.Length];
                Array.Copy(src.header.IDFrom, header.IDFrom, src.header.IDFrom.Length);
            }
            if (src.header.IDTo != null)
            {
                header.IDTo = new byte[src.header.IDTo.Length];
                Array.Copy(src.header.IDTo, header.IDTo, src.header.IDTo.Length);
            }
            header.payloadSize = src.header.payloadSize;
            header.messageCode = src.header.messageCode;
            header.Part = src.header.Part;
            header.Parts = src.header.Parts;
            header.MagicWord = 636490665;
            if (src.header.payloadSize > 0)
            {
                payload = new byte[src.header.payloadSize];
                // Copies payloadSize bytes rather than src.payload.Length, so the copy's payload
                // is exactly the size its header declares.
                Array.Copy(src.payload, payload, src.header.payloadSize);
            }
            else
            {
                payload = null;
            }
        }

        public NetMessage(MessageType msgCode, byte[] payload_)
        {
            // The caller's array is stored by reference, so later changes to it show in this
            // message's payload.
            payload = payload_;
            header = default(MessageHeader);
            header.messageCode = msgCode;
            header.MagicWord = 636490665;
            header.payloadSize = ((payload != null) ? payload.Length : 0);
        }

        public NetMessage(byte[] sourceID, byte[] destID, MessageType msgCode, byte[] payload_)
        {
            payload = payload_;
            header = default(MessageHeader);
            header.IDFrom = sourceID;
            header.IDTo = destID;
            header.messageCode = msgCode;
            header.MagicWord = 636490665;
            header.payloadSize = ((payload != null) ? payload.Length : 0);
            header.Part = 1;
            header.Parts = 1;
        }
    }
}
