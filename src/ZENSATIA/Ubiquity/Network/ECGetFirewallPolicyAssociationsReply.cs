/*
 * Holds the request, an int Result, a list of ECFirewallPolicyAssociation items and one
 * DefaultFirewallAction, which is Deny when unset.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPolicyAssociationsReply
	{
		[StructField(0)]
		public ECGetFirewallPolicyAssociationsRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public List<ECFirewallPolicyAssociation> FirewallPolicyAssociations;

		[StructField(3)]
		public ECFirewallAction DefaultFirewallAction;
	}
}
