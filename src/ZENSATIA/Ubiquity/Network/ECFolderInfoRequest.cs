/*
 * Asks for a single folder by its int FolderID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECFolderInfoRequest
	{
		[StructField(0)]
		public int FolderID;
	}
}
