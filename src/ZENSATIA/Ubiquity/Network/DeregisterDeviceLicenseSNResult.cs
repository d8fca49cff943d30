/*
 * No member is 0; GenericError is -1 and Success is 1.
 */
namespace ZENSATIA.Ubiquity.Network
{
    internal enum DeregisterDeviceLicenseSNResult
    {
        GenericError = -1,
        Success = 1,
        LicenseNotSupportedByClient = 2
    }
}
