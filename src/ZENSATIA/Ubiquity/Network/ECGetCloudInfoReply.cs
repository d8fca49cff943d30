/*
 * Returns a result code and four int timing values, with no unit set here, then five strings for
 * the public IP, two NAT discovery servers, a relay server and a web API URL.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetCloudInfoReply
	{
		[StructField(0)]
		public ECGetCloudInfoCode ResultCode;

		[StructField(1)]
		public int PeerToPeerKeepAliveTime;

		[StructField(2)]
		public int PeerToServerKeepAliveTime;

		[StructField(3)]
		public int ServerResponseTimeout;

		[StructField(4)]
		public int PeerResponseTimeout;

		[StructField(5)]
		public string PublicIP;

		[StructField(6)]
		public string NATDiscoveryServer1;

		[StructField(7)]
		public string NATDiscoveryServer2;

		[StructField(8)]
		public string RelayServer;

		[StructField(9)]
		public string WebAPIURL;
	}
}
