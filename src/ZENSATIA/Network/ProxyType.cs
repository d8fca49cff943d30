/*
 * Proxy choices stored as ints; Auto is zero, so it is the default.
 */
namespace ZENSATIA.Network
{
    internal enum ProxyType : int
    {
        Auto = 0,
        None,
        SOCKS5,
        HTTP,
        Undefined
    }
}
