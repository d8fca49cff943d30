/*
 * Echoes GroupID and NewName and adds an int Result at index 2.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditGroupReply
	{
		[StructField(0)]
		public int GroupID;

		[StructField(1)]
		public string NewName;

		[StructField(2)]
		public int Result;
	}
}
