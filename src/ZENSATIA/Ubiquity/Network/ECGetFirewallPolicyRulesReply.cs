/*
 * Holds the request, an int Result and an ECFirewallRuleInfo list.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPolicyRulesReply
	{
		[StructField(0)]
		public ECGetFirewallPolicyRulesRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public List<ECFirewallRuleInfo> FirewallRules;
	}
}
