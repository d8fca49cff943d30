/*
 * Returns an ECPHMILogResultCode and a list of ECPHMILogItem entries.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetPHMILogListReply
	{
		[StructField(0)]
		public ECPHMILogResultCode Result;

		[StructField(1)]
		public List<ECPHMILogItem> LogList;
	}
}
