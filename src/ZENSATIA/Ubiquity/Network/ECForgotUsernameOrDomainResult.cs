/*
 * Adds InvalidEmailAddress as 3 after the three codes it shares with ECForgotPasswordResult.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECForgotUsernameOrDomainResult
	{
		GenericError,
		Success,
		RefusedProtocolError,
		InvalidEmailAddress
	}
}
