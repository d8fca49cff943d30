/*
 * Checks the two binary payload encoders, IPCProtocol and Payload2, as well as IPC message framing
 * and IPCPeer's disconnect handling. StructField indexes set the wire order whatever the
 * declaration order. IPCProtocol reads lists into an ArrayList, so it takes the element type as a
 * second type argument, while Payload2 fills typed List fields. The byte-level asserts fix the
 * layout: a one-byte tag per field, little-endian 4-byte lengths and ints, and for Payload2 a
 * leading compression flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Runtime;
using Xunit;
using ZENSATIA.Ubiquity.Network;

namespace Runtime.Tests
{
    /// <summary>
    /// Element type for the list fields in both encoders.
    /// </summary>
    [ProtocolStruct]
    internal struct Item
    {
        [StructField(0)] public int Number;
        [StructField(1)] public string Text;
    }

    // Declared out of index order on purpose: the wire order is the StructField index.
    [ProtocolStruct]
    internal struct Sample
    {
        [StructField(5)] public byte[] Data;
        [StructField(0)] public string Name;
        [StructField(2)] public ECConnectionLogsExportResult Result;
        [StructField(1)] public int Count;
        [StructField(4)] public DateTime When;
        [StructField(3)] public bool Flag;
        [StructField(6)] public List<Item> Items;
    }

    /// <summary>
    /// Same fields as Sample, but with an ArrayList, the list type IPCProtocol reads into.
    /// </summary>
    [ProtocolStruct]
    internal struct IPCSample
    {
        [StructField(5)] public byte[] Data;
        [StructField(0)] public string Name;
        [StructField(2)] public ECConnectionLogsExportResult Result;
        [StructField(1)] public int Count;
        [StructField(4)] public DateTime When;
        [StructField(3)] public bool Flag;
        [StructField(6)] public ArrayList Items;
    }

    /// <summary>
    /// Blob and BlobList give a list whose elements each hold one byte array, for the
    /// malformed-length test.
    /// </summary>
    [ProtocolStruct]
    internal struct Blob
    {
        [StructField(0)] public byte[] Data;
    }

    [ProtocolStruct]
    internal struct BlobList
    {
        [StructField(0)] public ArrayList Items;
    }

    public class ProtocolTests
    {
        static readonly DateTime When = new DateTime(2026, 3, 7, 10, 20, 30);

        [Fact]
        public void IPCProtocolWritesInIndexOrderAndReadsBack()
        {
            var sent = new IPCSample { Data = new byte[] { 1, 2, 3 }, Name = "ab", Result = ECConnectionLogsExportResult.LogAmountExceeded, Count = 42, When = When, Flag = true,
                Items = new ArrayList { new Item { Number = 7, Text = "x" }, new Item { Number = 8, Text = "yz" } } };
            // IPCProtocol's string length counts characters: ab gives 2, then 4 bytes of UTF-16.
            // Payload2 instead writes 2 for the single character a, because it counts bytes.
            byte[] bin = IPCProtocol.WritePayload(sent);

            // Name (index 0) comes first: tag 2, length 2, "ab" in UTF-16; then Count (index 1).
            Assert.Equal(new byte[] { 2, 2, 0, 0, 0, (byte)'a', 0, (byte)'b', 0, 1, 42, 0, 0, 0 }, bin[..14]);

            // Item is the type the reader builds for each ArrayList entry.
            var got = IPCProtocol.ReadPayload<IPCSample, Item>(bin);
            Assert.Equal("ab", got.Name);
            Assert.Equal(42, got.Count);
            Assert.Equal(ECConnectionLogsExportResult.LogAmountExceeded, got.Result);
            Assert.True(got.Flag);
            Assert.Equal(When, got.When);
            Assert.Equal(new byte[] { 1, 2, 3 }, got.Data);
            Assert.Equal(new[] { 7, 8 }, new[] { ((Item)got.Items[0]).Number, ((Item)got.Items[1]).Number });
            Assert.Equal("yz", ((Item)got.Items[1]).Text);
        }

        [Fact]
        public void IPCProtocolGivesUnsetDateWhenThePayloadEndsEarly()
        {
            byte[] bin = IPCProtocol.WritePayload(new IPCMessageString { param = "only" });
            // The payload holds only one string, so the reader fills OutputFile and, instead of
            // failing, leaves both dates at Protocol.UnsetDate.
            var got = IPCProtocol.ReadPayload<IPCConnectionLogsExportUIRequest>(bin);
            Assert.Equal("only", got.OutputFile);
            Assert.Equal(Protocol.UnsetDate, got.FromDate);
            Assert.Equal(Protocol.UnsetDate, got.ToDate);
        }

        [Fact]
        public void IPCProtocolStopsAtTheEndOfAListWithNegativeByteLengths()
        {
            // A count of a million records, but data for one: a byte array of length -5.
            byte[] bin = { 6, 0x40, 0x42, 0x0F, 0, 3, 0xFB, 0xFF, 0xFF, 0xFF };
            // Reading must stop where the bytes end instead of trusting the count, and the
            // negative array length leaves Data null.
            var got = IPCProtocol.ReadPayload<BlobList, Blob>(bin);
            Assert.Null(((Blob)Assert.Single(got.Items)).Data);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Payload2RoundTrips(bool compress)
        {
            var sent = new Sample { Data = new byte[] { 9, 8 }, Name = "name", Result = ECConnectionLogsExportResult.Success, Count = -5, When = When, Flag = true,
                Items = new List<Item> { new Item { Number = 1, Text = "one" }, new Item { Number = 2, Text = "two" } } };
            byte[] bin = Payload2.Write(sent, compress);
            // The first byte is the compression flag, 1 when compressed and 0 otherwise; the
            // fields must read back the same either way.
            Assert.Equal(compress ? 1 : 0, bin[0]);

            var got = Payload2.Read<Sample>(bin);
            Assert.Equal("name", got.Name);
            // A negative count checks that signed ints survive the round trip.
            Assert.Equal(-5, got.Count);
            Assert.Equal(ECConnectionLogsExportResult.Success, got.Result);
            Assert.True(got.Flag);
            Assert.Equal(When, got.When);
            Assert.Equal(new byte[] { 9, 8 }, got.Data);
            Assert.Equal(2, got.Items.Count);
            Assert.Equal("two", got.Items[1].Text);
        }

        [Fact]
        public void Payload2WritesANullListAsAnEmptyOne()
        {
            // A null list is written as an empty one, so the reader returns an empty list, not
            // null.
            var got = Payload2.Read<Sample>(Payload2.Write(new Sample { Name = "n", Items = null }, false));
            Assert.Equal("n", got.Name);
            Assert.Empty(got.Items);
        }

        [Fact]
        public void Payload2WritesFieldsInIndexOrder()
        {
            byte[] bin = Payload2.Write(new Sample { Name = "a", Count = 3, Items = new List<Item>() }, false);
            // Compression flag, then Name (string tag 2, byte length 2, "a"), then Count (int tag 1).
            Assert.Equal(new byte[] { 0, 2, 2, 0, 0, 0, (byte)'a', 0, 1, 3, 0, 0, 0 }, bin[..13]);
        }

        [Fact]
        public void AConnectionLostInThePayloadEndsThePeerWithDisconnect()
        {
            var peer = new IPCPeer { PipeName = "\\ipc-peer-test" };
            string path = peer.UnixSocketName;
            // The socket path's directory may not exist yet, and a leftover socket file would make
            // Bind fail, so both are dealt with first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            using (var listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified))
            {
                listener.Bind(new UnixDomainSocketEndPoint(path));
                listener.Listen(1);
                var disconnected = new ManualResetEventSlim();
                // Subscribed before Connect so that no disconnect can be missed.
                peer.OnDisconnect += disconnected.Set;
                peer.Connect();
                using (Socket service = listener.Accept())
                {
                    var msg = new IPCMessage { payload = new byte[100] };
                    // The header promises 100 payload bytes but only 10 are sent, so the peer is
                    // left in the middle of a payload when the service socket closes at the end of
                    // the using block.
                    msg.header.payloadSize = 100;
                    service.Send(IPCProtocol.GetRawMessage(msg), 0, IPCProtocol.MessageHeaderSize + 10, SocketFlags.None);
                    // The service goes away with the peer's message unread, so the peer's read fails.
                    peer.SendMessage(IPCMessageType.SelectDisplay, null);
                    // A short pause lets the send and the partial read take place before the
                    // service socket closes.
                    Thread.Sleep(200);
                }
                Assert.True(disconnected.Wait(5000));
                Assert.False(peer.Connected);
            }
            peer.Dispose();
            File.Delete(path);
        }

        [Fact]
        public void HeaderFramingKeepsCodeExtraAndPayload()
        {
            var msg = new IPCMessage { payload = new byte[] { 5, 6, 7 } };
            msg.header.messageCode = IPCMessageType.SelectDisplay;
            msg.header.Extra = 99;
            msg.header.payloadSize = 3;

            byte[] raw = IPCProtocol.GetRawMessage(msg);
            // The raw message is the fixed-size header followed directly by the payload.
            Assert.Equal(IPCProtocol.MessageHeaderSize + 3, raw.Length);
            IPCMessageHeader header = IPCProtocol.GetMessageHeader(raw);
            Assert.Equal(IPCMessageType.SelectDisplay, header.messageCode);
            // Extra travels in the header along with the code and the payload size.
            Assert.Equal(99, header.Extra);
            Assert.Equal(3, header.payloadSize);
            Assert.Equal(new byte[] { 5, 6, 7 }, raw[IPCProtocol.MessageHeaderSize..]);
        }
    }
}
