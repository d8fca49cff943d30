/*
 * Asks for the rules of one policy by int PolicyID.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECGetFirewallPolicyRulesRequest
	{
		[StructField(0)]
		public int PolicyID;
	}
}
