/*
 * A message whose only field is a byte array.
 */
namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECByteArray
    {
        [StructField(0)]
        public byte[] Param;
    }
}
