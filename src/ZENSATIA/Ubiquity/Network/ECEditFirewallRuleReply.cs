/*
 * Holds an ECEditFirewallRuleRequest struct beside an int Result.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallRuleReply
	{
		[StructField(0)]
		public ECEditFirewallRuleRequest Request;

		[StructField(1)]
		public int Result;
	}
}
