/*
 * Declares a sender-and-arguments delegate for SocketAcceptEventArgs data.
 */
namespace ZENSATIA.Network
{
    internal delegate void SocketAcceptEventHandler(object sender, SocketAcceptEventArgs r);
}
