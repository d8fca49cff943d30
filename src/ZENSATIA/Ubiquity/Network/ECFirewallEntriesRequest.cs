/*
 * Asks by byte[] DeviceGUID, while ECFirewallEntriesReply names its key PartnerGUID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFirewallEntriesRequest
	{
		[StructField(0)]
		public byte[] DeviceGUID;
	}
}
