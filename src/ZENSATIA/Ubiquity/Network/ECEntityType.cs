/*
 * Values run folder 0, machine 1, group 2, user 3 and firewallPolicy 4.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECEntityType
	{
		folder,
		machine,
		group,
		user,
		firewallPolicy
	}
}
