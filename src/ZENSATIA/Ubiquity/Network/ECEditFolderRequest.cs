/*
 * Edits a folder by FolderID; NewName has no Update flag, while each of the two firewall values
 * follows one.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFolderRequest
	{
		[StructField(0)]
		public int FolderID;

		[StructField(1)]
		public string NewName;

		[StructField(2)]
		public bool UpdateDontInheritFirewallPolicies;

		[StructField(3)]
		public bool DontInheritFirewallPolicies;

		[StructField(4)]
		public bool UpdateDefaultFirewallAction;

		[StructField(5)]
		public ECFirewallAction DefaultFirewallAction;
	}
}
