/*
 * Codes count from zero in order, so GenericError is 0, Success 1, WrongCurrentPassword 6 and
 * CantEditCanReceiveAssistanceRequest 13.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECEditUserResult
	{
		GenericError,
		Success,
		UsernameAlreadyInUse,
		PasswordNotCompliantWithStrengthPolicy,
		InvalidMail,
		ErrorActivatingEmail,
		WrongCurrentPassword,
		EmailAddressAlreadyInUse,
		CantAutoChangeExpirirationDate,
		CantAutoBlankEmailAddress,
		EmailAddressLengthError,
		CantAutoChangeMustChangePasswordNextLogin,
		CantAutoForceTwoFactorActivation,
		CantEditCanReceiveAssistanceRequest
	}
}
