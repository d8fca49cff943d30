using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// GenericError is 0, so an unset value reads as an error.
    /// </summary>
    internal enum ECActivateTwoFactorAuthenticationResult
    {
        GenericError = 0,
        Success = 1,
        Unauthorized = 2,
        EmailAddressMustBeValidated = 3
    }

    /// <summary>
    /// Besides the result, returns the OTP link and the base32 key used to set up an authenticator.
    /// The two-factor secret and link are returned only alongside the result; fields 1 and 2 can be
    /// empty when the result is not Success.
    /// </summary>
    [ProtocolStruct]
    internal struct ECActivateTwoFactorAuthenticationReply
    {
        [StructField(0)]
        public ECActivateTwoFactorAuthenticationResult Result;
        [StructField(1)]
        public string OTPAuthenticationLink;
        [StructField(2)]
        public string OTPBase32Key;
        
    }
}
