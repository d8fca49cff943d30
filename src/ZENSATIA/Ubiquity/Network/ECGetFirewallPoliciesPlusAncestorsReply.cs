/*
 * Same shape as the global domain policy reply, with its own request type in front.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPoliciesPlusAncestorsReply
	{
		[StructField(0)]
		public ECGetFirewallPoliciesPlusAncestorsRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public List<ECFirewallPolicyInfo> Policies;
	}
}
