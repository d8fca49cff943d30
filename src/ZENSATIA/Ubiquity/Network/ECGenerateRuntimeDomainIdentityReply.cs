/*
 * Returns an int Result and a byte[] DomainAuthBlob, followed by six more fields of byte[], int
 * and string types at indexes 2 to 7.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGenerateRuntimeDomainIdentityReply
	{
		[StructField(0)]
		public int Result;

		[StructField(1)]
		public byte[] DomainAuthBlob;

		[StructField(2)]
		public byte[] Unused1;

		[StructField(3)]
		public byte[] Unused2;

		[StructField(4)]
		public int Unused3;

		[StructField(5)]
		public int Unused4;

		[StructField(6)]
		public string Unused5;

		[StructField(7)]
		public string Unused6;
	}
}
