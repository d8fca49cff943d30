namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// NoValue is -1 and All is 0. Real operations start at 1, and the order of members fixes their
    /// values.
    /// NoValue (-1) and All (0) are filter values, not logged operations.
    /// </summary>
    internal enum ConnectionLogsOperation
    {
        NoValue = -1,
        All = 0,
        KillProcess,
        StartProcess,
        ChatMessage,
        RemoteDesktopStart,
        RemoteDesktopEnd,
        FileSend,
        FileDelete,
        FileCopy,
        FileRename,
        DeviceReboot,
        VPNConnectionStart,
        VPNConnectionEnd,
        VPNCommunication,
        SerialConnectionStart,
        SerialConnectionStop,
        OperationLimitExceeded
    }
}
