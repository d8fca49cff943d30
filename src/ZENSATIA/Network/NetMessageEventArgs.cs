/*
 * Declares the sender-and-arguments delegate for NetMessageEventArgs data.
 */
namespace ZENSATIA.Network
{
    internal delegate void NetMessageEventHandler(object sender, NetMessageEventArgs e);
}
