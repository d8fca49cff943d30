/*
 * Declares a sender-and-arguments delegate for SocketReceiveEventArgs data.
 */
namespace ZENSATIA.Network
{
    internal delegate void SocketReceiveEventHandler(object sender, SocketReceiveEventArgs e);
}
