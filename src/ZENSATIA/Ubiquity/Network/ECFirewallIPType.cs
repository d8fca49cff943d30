/*
 * Range is 0 and Subnet 1, so an unset field of this type reads as Range.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECFirewallIPType
	{
		Range,
		Subnet
	}
}
