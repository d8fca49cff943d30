/*
 * Holds the request struct, an int Result and a list of ECFirewallPolicyInfo, which is null unless
 * assigned.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPoliciesInGlobalDomainReply
	{
		[StructField(0)]
		public ECGetFirewallPoliciesInGlobalDomainRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public List<ECFirewallPolicyInfo> Policies;
	}
}
