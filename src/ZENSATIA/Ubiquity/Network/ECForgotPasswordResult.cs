/*
 * GenericError is 0, Success 1 and RefusedProtocolError 2.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECForgotPasswordResult
	{
		GenericError,
		Success,
		RefusedProtocolError
	}
}
