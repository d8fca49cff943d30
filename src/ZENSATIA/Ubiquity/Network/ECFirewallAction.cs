using System;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Firewall Action
	/// </summary>
	internal enum ECFirewallAction
	{
		/// <summary>
		/// Order fixes the wire values: Deny is 0, Allow is 1.
		/// </summary>
		Deny,
		Allow
	}
}
