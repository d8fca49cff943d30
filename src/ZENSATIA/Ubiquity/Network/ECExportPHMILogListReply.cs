/*
 * Returns an ECPHMILogResultCode and a LogFolder string.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECExportPHMILogListReply
	{
		[StructField(0)]
		public ECPHMILogResultCode Result;

		[StructField(1)]
		public string LogFolder;
	}
}
