/*
 * UnsupportedVersion is 3, after GenericError 0, Success 1 and RefusedProtocolError 2.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECGetCloudInfoCode
	{
		GenericError,
		Success,
		RefusedProtocolError,
		UnsupportedVersion
	}
}
