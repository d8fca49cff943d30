/*
 * A message holding only a GUID byte array.
 */
using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECClientDisconnected
    {
        [StructField(0)]
        public byte[] GUID;
    }
}
