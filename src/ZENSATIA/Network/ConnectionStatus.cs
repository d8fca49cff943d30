namespace ZENSATIA.Network
{
    /// <summary>
    /// ConnectedAndValidated is 1 and Connected is 2, so the values do not grow with connection
    /// progress.
    /// Values are exchanged as numbers, so they must not be renumbered.
    /// </summary>
    internal enum ConnectionStatus : int
    {
        Undefined = 0,
        ConnectedAndValidated,
        Connected,
        Connecting,
        Disconnected,
        Failed,
        NoAuth
    }
}
