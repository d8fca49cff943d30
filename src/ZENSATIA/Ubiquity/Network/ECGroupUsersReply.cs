/*
 * Returns the GroupID with its users as ECUserInfoV2 items.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupUsersReply
	{
		[StructField(0)]
		public int GroupID;

		[StructField(1)]
		public List<ECUserInfoV2> Users;
	}
}
