/*
 * Holds the request, an int Result, and separate ECUserInfoV2 and ECGroupInfo lists, each null
 * unless assigned.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetUsersAndGroupsPlusAncestorsReply
	{
		[StructField(0)]
		public ECGetUsersAndGroupsPlusAncestorsRequest Request;

		[StructField(1)]
		public int Result;

		[StructField(2)]
		public List<ECUserInfoV2> Users;

		[StructField(3)]
		public List<ECGroupInfo> Groups;
	}
}
