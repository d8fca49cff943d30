/*
 * Uses the same first two fields as ECForgotPasswordRequest, followed by an EMail string.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECForgotUsernameOrDomainRequest
	{
		[StructField(0)]
		public uint ProtocolVersion;

		[StructField(1)]
		public int ClientBrandID;

		[StructField(2)]
		public string EMail;
	}
}
