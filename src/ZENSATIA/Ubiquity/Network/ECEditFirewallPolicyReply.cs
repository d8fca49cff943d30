/*
 * Holds an ECEditFirewallPolicyRequest struct beside an int Result.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallPolicyReply
	{
		[StructField(0)]
		public ECEditFirewallPolicyRequest Request;

		[StructField(1)]
		public int Result;
	}
}
