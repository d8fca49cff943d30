using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Identifies the disconnected client by its GUID.
    /// </summary>
    [ProtocolStruct]
    internal struct ECClientDisconnected
    {
        [StructField(0)]
        public byte[] GUID;
    }
}
