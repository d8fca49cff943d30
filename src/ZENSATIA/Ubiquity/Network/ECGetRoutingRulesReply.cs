/*
 * Returns an int Result, a DeviceID and an ECRoutingRuleInfo list.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetRoutingRulesReply
	{
		[StructField(0)]
		public int Result;

		[StructField(1)]
		public int DeviceID;

		[StructField(2)]
		public List<ECRoutingRuleInfo> RoutingRules;
	}
}
