/*
 * Names a policy by ID together with an int FolderID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFirewallPolicyInfo
	{
		[StructField(0)]
		public int ID;

		[StructField(1)]
		public int FolderID;

		[StructField(2)]
		public string Name;
	}
}
