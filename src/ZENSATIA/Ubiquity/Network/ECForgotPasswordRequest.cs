/*
 * Sends the protocol version and client brand first, then the Domain and Username strings.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECForgotPasswordRequest
	{
		[StructField(0)]
		public uint ProtocolVersion;

		[StructField(1)]
		public int ClientBrandID;

		[StructField(2)]
		public string Domain;

		[StructField(3)]
		public string Username;
	}
}
