/*
 * Links a firewall policy to a folder or machine and to a user or group, each kept as an int ID
 * with an ECEntityType, along with the names and an action.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFirewallPolicyAssociation
	{
		[StructField(0)]
		public int ID;

		[StructField(1)]
		public int FirewallPolicyID;

		[StructField(2)]
		public string FirewallPolicyName;

		[StructField(3)]
		public int FolderOrMachineID;

		[StructField(4)]
		public ECEntityType FolderOrMachineType;

		[StructField(5)]
		public int UserOrGroupID;

		[StructField(6)]
		public ECEntityType UserOrGroupType;

		[StructField(7)]
		public string UserOrGroupName;

		[StructField(8)]
		public ECFirewallAction Action;
	}
}
