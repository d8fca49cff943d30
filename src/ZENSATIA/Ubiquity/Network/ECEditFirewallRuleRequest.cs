/*
 * Edits rule FirewallRuleID within FirewallPolicyID; every field after those two is an Update flag
 * followed by its value, eight pairs in all.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallRuleRequest
	{
		[StructField(0)]
		public int FirewallRuleID;

		[StructField(1)]
		public int FirewallPolicyID;

		[StructField(2)]
		public bool UpdateMACAddress;

		[StructField(3)]
		public byte[] MACAddress;

		[StructField(4)]
		public bool UpdateEthernetType;

		[StructField(5)]
		public ECFirewallEthernetType EthernetType;

		[StructField(6)]
		public bool UpdateIPAddress1;

		/// <summary>
		/// A uint holds 32 bits, one IPv4 address; its byte order is not fixed by this declaration.
		/// </summary>
		[StructField(7)]
		public uint IPAddress1;

		[StructField(8)]
		public bool UpdateIPAddress2;

		[StructField(9)]
		public uint IPAddress2;

		[StructField(10)]
		public bool UpdateIPAddress2Type;

		/// <summary>
		/// ECFirewallIPType counts from zero, so an unset IPAddress2Type reads as Range.
		/// </summary>
		[StructField(11)]
		public ECFirewallIPType IPAddress2Type;

		[StructField(12)]
		public bool UpdateProtocolType;

		[StructField(13)]
		public ECFirewallProtocolType ProtocolType;

		[StructField(14)]
		public bool UpdateIPPort1;

		[StructField(15)]
		public ushort IPPort1;

		[StructField(16)]
		public bool UpdateIPPort2;

		[StructField(17)]
		public ushort IPPort2;
	}
}
