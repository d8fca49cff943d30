/*
 * Describes one firewall match: an action, an ethernet type and a protocol type, source and
 * destination MAC arrays, two IP values plus a type for each side, and start and end ports for
 * each side.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Firewall entry
	/// </summary>
	[ProtocolStruct]
	internal struct ECFirewallEntry
	{
		[StructField(0)]
		public ECFirewallAction Action;

		[StructField(1)]
		public ECFirewallEthernetType EthernetType;

		[StructField(2)]
		public ECFirewallProtocolType ProtocolType;

		[StructField(3)]
		public byte[] SourceMACAddress;

		[StructField(4)]
		public byte[] DestinationMACAddress;

		[StructField(5)]
		public uint SourceIP1;

		[StructField(6)]
		public uint SourceIP2;

		/// <summary>
		/// SourceIPType, like DestinationIPType, reads as Range (0) when unset.
		/// </summary>
		[StructField(7)]
		public ECFirewallIPType SourceIPType;

		[StructField(8)]
		public uint DestinationIP1;

		[StructField(9)]
		public uint DestinationIP2;

		[StructField(10)]
		public ECFirewallIPType DestinationIPType;

		/// <summary>
		/// Ports are ushort, so each bound lies from 0 to 65535.
		/// </summary>
		[StructField(11)]
		public ushort SourcePortStartNumber;

		[StructField(12)]
		public ushort SourcePortEndNumber;

		[StructField(13)]
		public ushort DestinationPortStartNumber;

		[StructField(14)]
		public ushort DestinationPortEndNumber;
	}
}
