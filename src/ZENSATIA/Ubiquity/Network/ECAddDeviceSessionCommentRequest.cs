/*
 * A request pairing a device id byte array and an int connection id with a comment string.
 */
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECAddDeviceSessionCommentRequest
    {
        [StructField(0)]
        public byte[] DeviceID;
        [StructField(1)]
        public string Comment;
        [StructField(2)] 
        public int ConnectionID;
    }
}
