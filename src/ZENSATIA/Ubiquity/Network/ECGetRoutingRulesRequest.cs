/*
 * Asks for routing rules by an int DeviceID rather than a byte array.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetRoutingRulesRequest
	{
		[StructField(0)]
		public int DeviceID;
	}
}
