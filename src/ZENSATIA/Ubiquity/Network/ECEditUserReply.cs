/*
 * Carries a typed ECEditUserResult rather than an int, and its zero value is GenericError, so an
 * unset reply reads as an error.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditUserReply
	{
		[StructField(0)]
		public int UserID;

		[StructField(1)]
		public string NewName;

		[StructField(2)]
		public string NewPassword;

		[StructField(3)]
		public ECEditUserResult Result;

		[StructField(4)]
		public DateTime newExpirationTime;
	}
}
