using System;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Ethernet Type
	/// </summary>
	internal enum ECFirewallEthernetType
	{
		/// <summary>
		/// Values are the EtherType codes in the comments; Any is -1, outside the 16-bit range, so
		/// it matches every frame.
		/// </summary>
		Any = -1,
		Unknown = 0, // 0x0000
		IPv4 = 2048, // 0x0800
		ARP = 2054, // 0x0806
		SNMP = 33100, // 0x814C
		/// <summary>
		/// Entries are not in numeric order; the value, not the position, goes on the wire.
		/// </summary>
		WOL = 2114, // 0x0842
		TRILL = 8947, // 0x22F3
		DECnet_Phase_IV = 24579, // 0x6003
		Reverse_ARP = 32821, // 0x8035
		AppleTalk = 32923, // 0x809B
		AppleTalk_ARP = 33011, // 0x80F3
		IEEE_802_1Q_AND_802_1AQ = 33024, // 0x8100
		IPX_0x8137 = 33079, // 0x8137
		IPX_0x8138 = 33080, // 0x8138
		QNX_Qnet = 33284, // 0x8204
		IPv6 = 34525, // 0x86DD
		Ethernet_flow_control = 34824, // 0x8808
		IEEE_802_3 = 34825, // 0x8809
		CobraNet = 34841, // 0x8819
		MPLS_unicast = 34887, // 0x8847
		MPLS_multicast = 34888, // 0x8848
		PPPoE_Discovery_Stage = 34915, // 0x8863
		PPPoE_Session_Stage = 34916, // 0x8864
		Jumbo_Frames = 34928, // 0x8870
		HomePlug_1_0_MME = 34939, // 0x887B
		IEEE_802_1X = 34958, // 0x888E
		PROFINET = 34962, // 0x8892
		HyperSCSI = 34970, // 0x889A
		AoE = 34978, // 0x88A2
		EtherCAT = 34980, // 0x88A4
		IEEE_802_1ad_AND_802_1aq = 34984, // 0x88A8
		Ethernet_Powerlink = 34987, // 0x88AB
		LLDP = 35020, // 0x88CC
		SERCOS_III = 35021, // 0x88CD
		HomePlug_AVMME = 35041, // 0x88E1
		Media_Redundancy_Protocol_IEC62439_2 = 35043, // 0x88E3
		MAC_security_IEEE_802_1AE = 35045, // 0x88E5
		Precision_Time_Protocol_IEEE_1588 = 35063, // 0x88F7
		IEEE_802_1ag_CFM_Protocol = 35074, // 0x8902
		FCoE = 35078, // 0x8906
		FCoE_Initialization_Protocol = 35092, // 0x8914
		RoCE = 35093, // 0x8915
		HSR = 35119, // 0x892F
		Ethernet_Configuration_Testing_Protocol = 36864, // 0x9000
		Q_in_Q = 37120, // 0x9100
		/// <summary>
		/// The largest member value is 0xCAFE, so every member except Any fits in an unsigned
		/// 16-bit field.
		/// </summary>
		Veritas_LLT = 51966 // 0xCAFE
	}
}
