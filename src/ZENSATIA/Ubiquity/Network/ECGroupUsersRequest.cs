/*
 * Asks for the users of one group by GroupID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGroupUsersRequest
	{
		[StructField(0)]
		public int GroupID;
	}
}
