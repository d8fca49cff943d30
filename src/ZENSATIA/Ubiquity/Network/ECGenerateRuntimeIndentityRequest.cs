/*
 * Describes a device by HWID and MACAddress byte arrays, a DeviceName, an int FolderID and an int
 * SystemFamily, then six more fields laid out as in the domain identity request.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGenerateRuntimeIndentityRequest
	{
		[StructField(0)]
		public byte[] HWID;

		[StructField(1)]
		public string DeviceName;

		[StructField(2)]
		public int FolderID;

		[StructField(3)]
		public byte[] MACAddress;

		[StructField(4)]
		public int SystemFamily;

		[StructField(5)]
		public byte[] Unused1;

		[StructField(6)]
		public byte[] Unused2;

		[StructField(7)]
		public int Unused3;

		[StructField(8)]
		public int Unused4;

		[StructField(9)]
		public string Unused5;

		[StructField(10)]
		public string Unused6;
	}
}
