/*
 * Returns four lists for FolderID: ECFolderInfo directories, ECMachineInfo machines, ECUserInfoV2
 * users and ECGroupInfo groups, each null unless assigned.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFolderInfoReply
	{
		[StructField(0)]
		public int FolderID;

		[StructField(1)]
		public List<ECFolderInfo> Directories;

		[StructField(2)]
		public List<ECMachineInfo> Machines;

		[StructField(3)]
		public List<ECUserInfoV2> Users;

		[StructField(4)]
		public List<ECGroupInfo> Groups;
	}
}
