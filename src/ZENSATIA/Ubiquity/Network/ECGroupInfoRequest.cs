/*
 * Asks about one group by its int GroupID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupInfoRequest
	{
		[StructField(0)]
		public int GroupID;
	}
}
