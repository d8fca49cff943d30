using System;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// IP protocol of a firewall rule: the IANA protocol numbers, with Any (-1) matching every
	/// protocol, as ECFirewallEthernetType does for frames.
	/// </summary>
	internal enum ECFirewallProtocolType
	{
		Any = -1,
		ICMP = 1,
		TCP = 6,
		UDP = 17
	}
}
