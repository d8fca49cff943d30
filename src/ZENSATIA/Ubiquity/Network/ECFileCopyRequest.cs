/*
 * Declares a protocol record whose only field, at index 0, is an untyped ArrayList.
 */
using System.Collections;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal class ECFileCopyRequest
    {
        [StructField(0)]
        public ArrayList list;
    }
}
