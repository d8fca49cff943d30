/*
 * Three blob kinds numbered 0 to 2, with Default as zero.
 */
namespace ZENSATIA.Ubiquity.Network
{
    internal enum AuthBlobType
    {
        Default = 0,
        NewDeviceID,
        NewDomainID
    }
}
