/*
 * A request carrying the new and current password strings, with the new one first at index 0. The
 * reply's result is GenericError at 0 and Success at 1.
 */
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    internal enum ECChangePasswordResult
    {
        GenericError = 0,
        Success = 1,
        NotCompliantWithStrengthPolicy = 2,
        WrongCurrentPassword = 3
    }

    [ProtocolStruct]
    internal struct ECChangePasswordReply
    {
        [StructField(0)]
        public ECChangePasswordResult Result;
    }

    [ProtocolStruct]
    internal struct ECChangePasswordRequest
    {
        [StructField(0)]
        public string NewPassword;
        [StructField(1)]
        public string CurrentPassword;
    }
}
