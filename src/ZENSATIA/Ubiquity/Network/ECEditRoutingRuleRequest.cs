/*
 * Addresses here are strings, unlike the uint addresses in the firewall structs.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditRoutingRuleRequest
	{
		[StructField(0)]
		public int RoutingRuleID;

		[StructField(1)]
		public string SubnetIP;

		[StructField(2)]
		public string SubnetMask;

		[StructField(3)]
		public string GatewayIP;
	}
}
