/*
 * Targets a folder or machine by int ID with an ECEntityType.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPoliciesInGlobalDomainRequest
	{
		[StructField(0)]
		public int FolderOrMachineID;

		[StructField(1)]
		public ECEntityType FolderOrMachineType;
	}
}
