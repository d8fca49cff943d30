/*
 * A record of seven fields: a GUID byte array, domain and user ids, an anonymous id and password,
 * an int time zone and an unsigned version.
 */
using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECClientInfo
    {
        [StructField(0)]
        public byte[] GUID;
        [StructField(1)]
        public int DomainID;
        [StructField(2)]
        public string AnonymousID;
        [StructField(3)]
        public string AnonymousPassword;
        [StructField(4)]
        public int TimeZone;
        [StructField(5)]
        public uint Version;
        [StructField(6)]
        public int UserID;
    }
}
