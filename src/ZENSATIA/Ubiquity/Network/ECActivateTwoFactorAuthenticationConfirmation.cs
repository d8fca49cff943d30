/*
 * A request carrying one security code string, and a reply carrying one result. GenericError is 0,
 * so an unset reply reads as a generic error; Success is 1.
 */
using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    internal enum ECActivateTwoFactorAuthenticationConfirmationResult
    {
        GenericError = 0,
        Success = 1,
        Unauthorized = 2,
        TwoFactorKeyNotFound = 3,
        InvalidCode = 4
    }

    [ProtocolStruct]
    internal struct ECActivateTwoFactorAuthenticationConfirmationRequest
    {
        [StructField(0)]
        public string SecurityCode;
    }

    [ProtocolStruct]
    internal struct ECActivateTwoFactorAuthenticationConfirmationReply
    {
        [StructField(0)]
        public ECActivateTwoFactorAuthenticationConfirmationResult Result;
    }
}
