/*
 * Same layout as the domain identity reply, with an AuthBlob byte[] after the int Result and six
 * more fields at indexes 2 to 7.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGenerateRuntimeIndentityReply
	{
		[StructField(0)]
		public int Result;

		[StructField(1)]
		public byte[] AuthBlob;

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
