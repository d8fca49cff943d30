/*
 * Declares two sender-and-arguments delegates, one carrying connection event data and one carrying
 * network error data.
 */
using System;
using System.Net.Sockets;

namespace ZENSATIA.Network
{
    #region Delegates

    #region EventArgs

    internal delegate void NetworkConnectionEventHandler(object sender, NetworkConnectionEventArgs e);

    internal delegate void NetworkErrorEventHandler(object sender, NetworkErrorEventArgs e);

    #endregion EventArgs

    #endregion Delegates

}
