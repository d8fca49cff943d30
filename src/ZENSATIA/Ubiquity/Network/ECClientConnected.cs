/*
 * A message wrapping one ECClientInfo record as its only field.
 */
using ZENSATIA.Network;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECClientConnected
    {
        [StructField(0)]
        public ECClientInfo client;
    }
}
