/*
 * Describes a folder by ID and Name, with a second int FolderID, an int PermissionMask, a firewall
 * inheritance flag and a default firewall action.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFolderInfo
	{
		[StructField(0)]
		public int ID;

		[StructField(1)]
		public string Name;

		[StructField(2)]
		public int FolderID;

		[StructField(3)]
		public int PermissionMask;

		[StructField(4)]
		public bool DontInheritFirewall;

		[StructField(5)]
		public ECFirewallAction DefaultFirewallAction;
	}
}
