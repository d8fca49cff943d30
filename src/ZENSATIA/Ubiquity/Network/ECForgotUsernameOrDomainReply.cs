/*
 * Holds only an ECForgotUsernameOrDomainResult code, where zero means GenericError.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECForgotUsernameOrDomainReply
	{
		[StructField(0)]
		public ECForgotUsernameOrDomainResult ResultCode;
	}
}
