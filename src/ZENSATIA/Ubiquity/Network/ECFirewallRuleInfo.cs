/*
 * Holds a rule's values in the same types that ECEditFirewallRuleRequest edits, but in a different
 * field order and without Update flags.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFirewallRuleInfo
	{
		[StructField(0)]
		public int ID;

		[StructField(1)]
		public int PolicyID;

		[StructField(2)]
		public byte[] MACAddress;

		[StructField(3)]
		public uint IPAddress1;

		[StructField(4)]
		public uint IPAddress2;

		[StructField(5)]
		public ECFirewallIPType IPAddress2Type;

		[StructField(6)]
		public ushort IPPort1;

		[StructField(7)]
		public ushort IPPort2;

		[StructField(8)]
		public ECFirewallEthernetType EthernetType;

		[StructField(9)]
		public ECFirewallProtocolType ProtocolType;
	}
}
