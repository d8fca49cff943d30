/*
 * Holds a GroupID, an int ParentID and a Name.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupItem
	{
		[StructField(0)]
		public int GroupID;

		[StructField(1)]
		public int ParentID;

		[StructField(2)]
		public string Name;
	}
}
