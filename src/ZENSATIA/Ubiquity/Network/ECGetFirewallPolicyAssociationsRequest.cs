/*
 * Picks a folder or machine by int ID plus an ECEntityType.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPolicyAssociationsRequest
	{
		[StructField(0)]
		public int FolderOrMachineID;

		[StructField(1)]
		public ECEntityType FolderOrMachineType;
	}
}
