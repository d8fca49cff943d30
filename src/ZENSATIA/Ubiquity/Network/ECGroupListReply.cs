/*
 * List is an ArrayList, which holds object, so its element type is not fixed here.
 */
using System.Collections;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupListReply
	{
		[StructField(0)]
		public int UserID;

		[StructField(1)]
		public ArrayList List;
	}
}
