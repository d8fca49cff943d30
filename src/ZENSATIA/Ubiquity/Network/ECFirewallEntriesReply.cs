/*
 * Gives a default ECFirewallAction and separate incoming and outgoing ECFirewallEntry lists, keyed
 * by a byte[] PartnerGUID.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFirewallEntriesReply
	{
		[StructField(0)]
		public byte[] PartnerGUID;

		[StructField(1)]
		public ECFirewallAction DefaultAction;

		[StructField(2)]
		public List<ECFirewallEntry> IncomingEntries;

		[StructField(3)]
		public List<ECFirewallEntry> OutgoingEntries;
	}
}
