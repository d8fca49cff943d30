/*
 * Carries a domain's name and its company and postal fields, all as strings, with no flags marking
 * which ones change.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditDomainRequestV2
	{
		[StructField(0)]
		public string DomainName;

		[StructField(1)]
		public string CompanyName;

		[StructField(2)]
		public string Address;

		[StructField(3)]
		public string City;

		[StructField(4)]
		public string State;

		[StructField(5)]
		public string Zip;

		[StructField(6)]
		public string Country;
	}
}
