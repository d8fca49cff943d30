/*
 * Version two user edit for the account UserID; each value follows an Edit flag at the index just
 * before it, ten flags in all.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditUserRequestV2
	{
		[StructField(0)]
		public int UserID;

		[StructField(1)]
		public bool EditName;

		[StructField(2)]
		public string Name;

		/// <summary>
		/// EditPassword is the only flag followed by two values, CurrentPassword and NewPassword.
		/// </summary>
		[StructField(3)]
		public bool EditPassword;

		[StructField(4)]
		public string CurrentPassword;

		[StructField(5)]
		public string NewPassword;

		[StructField(6)]
		public bool EditExpirationDate;

		/// <summary>
		/// ExpirationDate is a DateTime, whose default is DateTime.MinValue when it is left unset.
		/// </summary>
		[StructField(7)]
		public DateTime ExpirationDate;

		[StructField(8)]
		public bool EditEMail;

		[StructField(9)]
		public string EMail;

		[StructField(10)]
		public bool EditFirstName;

		[StructField(11)]
		public string FirstName;

		[StructField(12)]
		public bool EditLastName;

		[StructField(13)]
		public string LastName;

		[StructField(14)]
		public bool EditPhone;

		[StructField(15)]
		public string Phone;

		/// <summary>
		/// These last three flags pair with bools that ECEditUserReplyV2 returns without flags.
		/// </summary>
		[StructField(16)]
		public bool EditMustChangePasswordNextLogin;

		[StructField(17)]
		public bool MustChangePasswordNextLogin;

		[StructField(18)]
		public bool EditForceTwoFactorActivation;

		[StructField(19)]
		public bool ForceTwoFactorActivation;

		[StructField(20)]
		public bool EditCanReceiveAssistanceRequest;

		[StructField(21)]
		public bool CanReceiveAssistanceRequest;
	}
}
