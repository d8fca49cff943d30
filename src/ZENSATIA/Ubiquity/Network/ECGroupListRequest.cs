/*
 * Asks for a group list by int UserID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupListRequest
	{
		[StructField(0)]
		public int UserID;
	}
}
