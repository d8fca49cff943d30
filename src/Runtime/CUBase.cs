/*
 * Result codes for anonymous-ID lookup and connection-log export, as uint enums with Success at 0.
 */
namespace Runtime {
	internal enum GetAnonymousIDResult: uint
	{
		Success,
		UnableToConnectToRuntime,
		NotConnectedToServer,
		DeviceAlreadyRegistered
	};

    internal enum ExportConnectionLogResult : uint
    {
        Success,
        UnableToConnectToRuntime,
        ExportFailed
    }
}
