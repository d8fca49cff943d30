/*
 * Sends the protocol version, the flags and the client version as uint, and the brand as int.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetCloudInfoRequest
	{
		[StructField(0)]
		public uint ProtocolVersion;

		[StructField(1)]
		public uint ProtocolFlags;

		[StructField(2)]
		public uint ClientVersion;

		[StructField(3)]
		public int ClientBrandID;
	}
}
