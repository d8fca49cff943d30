/*
 * Reuses ECPHMILogResultCode for its Result, followed by a list of ECWebPageInfo.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetWebPagesListReply
	{
		[StructField(0)]
		public ECPHMILogResultCode Result;

		[StructField(1)]
		public List<ECWebPageInfo> PagesList;
	}
}
