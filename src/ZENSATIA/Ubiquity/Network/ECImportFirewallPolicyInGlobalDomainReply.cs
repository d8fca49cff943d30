/*
 * Holds the import request, an int Result and an ECFirewallPolicyInfo struct.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECImportFirewallPolicyInGlobalDomainReply
	{
		[StructField(0)]
		public ECImportFirewallPolicyInGlobalDomainRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public ECFirewallPolicyInfo FirewallPolicy;
	}
}
