/*
 * Holds just a GroupID and a Name, without the ParentID that ECGroupItem has.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGrupItem
	{
		[StructField(0)]
		public int GroupID;

		[StructField(1)]
		public string Name;
	}
}
