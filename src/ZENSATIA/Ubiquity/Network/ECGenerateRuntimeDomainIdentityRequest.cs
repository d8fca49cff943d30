/*
 * Asks by int FolderID alone; the six fields after it keep the same types and order as in the
 * reply.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGenerateRuntimeDomainIdentityRequest
	{
		[StructField(0)]
		public int FolderID;

		[StructField(1)]
		public byte[] Unused1;

		[StructField(2)]
		public byte[] Unused2;

		[StructField(3)]
		public int Unused3;

		[StructField(4)]
		public int Unused4;

		[StructField(5)]
		public string Unused5;

		[StructField(6)]
		public string Unused6;
	}
}
