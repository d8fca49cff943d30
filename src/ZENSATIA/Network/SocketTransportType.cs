/*
 * Transport kinds numbered from zero by position, so TCP is the default.
 */
namespace ZENSATIA.Network
{
    internal enum SocketTransportType
    {
        TCP = 0,
        UDP,
        SSL,
        RUDP
    }
}
