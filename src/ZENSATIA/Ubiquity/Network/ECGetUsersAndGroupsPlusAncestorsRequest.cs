/*
 * Picks an entity by int EntityID and its ECEntityType.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetUsersAndGroupsPlusAncestorsRequest
	{
		[StructField(0)]
		public int EntityID;

		[StructField(1)]
		public ECEntityType EntityType;
	}
}
