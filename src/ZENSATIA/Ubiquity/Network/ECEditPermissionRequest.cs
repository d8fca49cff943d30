/*
 * Targets PermissionID with an AllowMask and a DenyMask, both of type ECPermissionFlag.
 */
namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditPermissionRequest
	{
		[StructField(0)]
		public int PermissionID;

		[StructField(1)]
		public ECPermissionFlag AllowMask;

		[StructField(2)]
		public ECPermissionFlag DenyMask;
	}
}
