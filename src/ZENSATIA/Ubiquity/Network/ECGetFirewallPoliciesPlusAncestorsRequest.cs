/*
 * Same two fields as the global domain policy request: an int ID and an ECEntityType.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPoliciesPlusAncestorsRequest
	{
		[StructField(0)]
		public int FolderOrMachineID;

		[StructField(1)]
		public ECEntityType FolderOrMachineType;
	}
}
