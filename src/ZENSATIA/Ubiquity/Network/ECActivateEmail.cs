/*
 * A reply with one result code. GenericError is 0, so a default-initialized reply reads as an
 * error.
 */
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    internal enum ECActivateEmailResult
    {
        GenericError = 0,
        Success = 1,
        EmailAlreadyActivated = 2,
        ArgumentsError = 3
    }

    [ProtocolStruct]
    internal struct ECActivateEmailReply
    {
        [StructField(0)]
        public ECActivateEmailResult Result;
    }
}
