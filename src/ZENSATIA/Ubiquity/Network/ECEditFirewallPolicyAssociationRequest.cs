/*
 * Edits the association picked by ID; FolderOrMachineID and UserOrGroupID are plain ints read with
 * their ECEntityType fields, and three Update flags go with the policy, the user or group, and the
 * action.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFirewallPolicyAssociationRequest
	{
		[StructField(0)]
		public int ID;

		[StructField(1)]
		public int FolderOrMachineID;

		[StructField(2)]
		public ECEntityType FolderOrMachineType;

		[StructField(3)]
		public bool UpdateFirewallPolicyID;

		[StructField(4)]
		public int FirewallPolicyID;

		[StructField(5)]
		public bool UpdateUserOrGroup;

		[StructField(6)]
		public int UserOrGroupID;

		[StructField(7)]
		public ECEntityType UserOrGroupType;

		[StructField(8)]
		public bool UpdateAction;

		[StructField(9)]
		public ECFirewallAction Action;
	}
}
