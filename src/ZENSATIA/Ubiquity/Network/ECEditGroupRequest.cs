/*
 * Carries a GroupID and a Name, with no Update flag.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditGroupRequest
	{
		[StructField(0)]
		public int GroupID;

		[StructField(1)]
		public string Name;
	}
}
