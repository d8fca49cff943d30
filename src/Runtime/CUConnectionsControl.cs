/*
 * Result codes for assistance requests and remote-session counts; each enum is uint-based, Success
 * is 0 and later members count up by declaration order.
 */
using ZENSATIA.Ubiquity.Network;

namespace Runtime {
	internal enum CanRequestAssistanceResult : uint
	{
		Success,
		UnableToConnectToRuntime,
		NotConnectedToServer
	};

	internal enum CloseAssistanceResult : uint
	{
		Success,
		UnableToConnectToRuntime,
		NotConnectedToServer,
		CannotCloseAssistance
	};

	internal enum GetRemoteAccessSessionCountResult : uint
	{
		Success,
		UnableToConnectToRuntime
	};

	internal enum GetRequestAssistanceStatusResult : uint
	{
		Success,
		UnableToConnectToRuntime,
		NotConnectedToServer
	};
}
