/*
 * Holds only an ECForgotPasswordResult, whose zero value is GenericError.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECForgotPasswordReply
	{
		[StructField(0)]
		public ECForgotPasswordResult ResultCode;
	}
}
