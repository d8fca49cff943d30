/*
 * Sends a List of ECPHMIExportLogItem entries, which is null unless assigned.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECExportPHMILogListRequest
	{
		[StructField(0)]
		public List<ECPHMIExportLogItem> LogList;
	}
}
