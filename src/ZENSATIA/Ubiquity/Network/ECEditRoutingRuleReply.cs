/*
 * Repeats the routing rule's strings after Result and RoutingRuleID, and adds an int DeviceID that
 * the request lacks.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditRoutingRuleReply
	{
		[StructField(0)]
		public int Result;

		[StructField(1)]
		public int RoutingRuleID;

		[StructField(2)]
		public int DeviceID;

		[StructField(3)]
		public string SubnetIP;

		[StructField(4)]
		public string SubnetMask;

		[StructField(5)]
		public string GatewayIP;
	}
}
