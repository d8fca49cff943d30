/*
 * Holds an ECEditFirewallPolicyAssociationRequest struct beside an int Result.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallPolicyAssociationReply
	{
		[StructField(0)]
		public ECEditFirewallPolicyAssociationRequest Request;

		[StructField(1)]
		public int Result;
	}
}
