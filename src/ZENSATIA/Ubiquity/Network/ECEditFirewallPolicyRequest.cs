/*
 * Targets a policy by FirewallPolicyID, with the UpdateName flag placed just before Name.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallPolicyRequest
	{
		[StructField(0)]
		public int FirewallPolicyID;

		[StructField(1)]
		public bool UpdateName;

		[StructField(2)]
		public string Name;
	}
}
