/*
 * Version one user edit, in which Name, Password and ExpirationDate travel with no flags marking
 * which of them are set.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditUserRequest
	{
		[StructField(0)]
		public int UserID;

		[StructField(1)]
		public string Name;

		[StructField(2)]
		public string Password;

		[StructField(3)]
		public DateTime ExpirationDate;
	}
}
