/*
 * Mirrors ECEditFolderRequest but puts Result at index 2, after NewName, so each firewall field
 * sits one index higher than in the request.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditFolderReply
	{
		[StructField(0)]
		public int FolderID;

		[StructField(1)]
		public string NewName;

		[StructField(2)]
		public int Result;

		[StructField(3)]
		public bool UpdateDontInheritFirewallPolicies;

		[StructField(4)]
		public bool DontInheritFirewallPolicies;

		[StructField(5)]
		public bool UpdateDefaultFirewallAction;

		[StructField(6)]
		public ECFirewallAction DefaultFirewallAction;
	}
}
