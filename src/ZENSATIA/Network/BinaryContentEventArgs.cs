/*
 * Declares a sender-and-arguments delegate for BinaryContentEventArgs data.
 */
namespace ZENSATIA.Network
{
    internal delegate void BinaryContentEventHandler(object sender, BinaryContentEventArgs e);
}
