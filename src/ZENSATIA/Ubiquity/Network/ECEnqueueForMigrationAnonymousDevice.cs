/*
 * Carries a device GUID as raw bytes and a server address string.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEnqueueForMigrationAnonymousDevice
	{
		[StructField(0)]
		public byte[] GUID;

		[StructField(1)]
		public string PrivateServerAddress;
	}
}
