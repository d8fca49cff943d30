/*
 * Reports a V2 user edit with Result first, then UserID, then an Is...Edited flag before each
 * changed value.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditUserReplyV2
	{
		[StructField(0)]
		public ECEditUserResult Result;

		[StructField(1)]
		public int UserID;

		[StructField(2)]
		public bool IsNameEdited;

		[StructField(3)]
		public string NewName;

		/// <summary>
		/// IsPasswordEdited has no value after it, so this reply carries no password.
		/// </summary>
		[StructField(4)]
		public bool IsPasswordEdited;

		[StructField(5)]
		public bool IsExpirationDateEdited;

		[StructField(6)]
		public DateTime NewExpirationDate;

		[StructField(7)]
		public bool IsEMailEdited;

		[StructField(8)]
		public string NewEMail;

		[StructField(9)]
		public bool IsFirstNameEdited;

		[StructField(10)]
		public string NewFirstName;

		[StructField(11)]
		public bool IsLastNameEdited;

		[StructField(12)]
		public string NewLastName;

		[StructField(13)]
		public bool IsPhoneEdited;

		[StructField(14)]
		public string NewPhone;

		/// <summary>
		/// The last three bools stand alone with no edited flag, unlike the matching Edit pairs in
		/// ECEditUserRequestV2.
		/// </summary>
		[StructField(15)]
		public bool MustChangePasswordNextLogin;

		[StructField(16)]
		public bool ForceTwoFactorActivation;

		[StructField(17)]
		public bool CanReceiveAssistanceRequest;
	}
}
