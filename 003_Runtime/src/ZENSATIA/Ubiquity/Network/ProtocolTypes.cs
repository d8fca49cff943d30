using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Protocol values are sent as numbers, so existing members must keep their values.
	/// </summary>
	internal enum ARAppSceneMode
	{
		Live	= 0,
		Freezed	= 1,
	}

	internal enum ARDrawingTool
	{
		Arrow		= 0,
		Freehand	= 1,
		Text		= 2,
	}

	internal enum AuthBlobType
	{
		Default		= 0,
		NewDeviceID	= 1,
		NewDomainID	= 2,
	}

	/// <summary>
	/// Codes start at 1; 0 is not a defined reply.
	/// </summary>
	internal enum ConnectReplyCode
	{
		Ok										= 1,
		AlreadyControlled						= 2,
		GenericRefused							= 3,
		AnonymousNotFound						= 4,
		Unlicensed								= 5,
		DomainConnectionsExceeded				= 6,
		DomainUnlicensed						= 7,
		DeviceNotFound							= 8,
		VersionMismatch							= 9,
		RuntimeUserAuthorizationNotSupported	= 10,
	}

	/// <summary>
	/// NoValue (-1) and All (0) are filter values, not logged operations.
	/// </summary>
	internal enum ConnectionLogsOperation
	{
		NoValue					= -1,
		All						= 0,
		KillProcess				= 1,
		StartProcess			= 2,
		ChatMessage				= 3,
		RemoteDesktopStart		= 4,
		RemoteDesktopEnd		= 5,
		FileSend				= 6,
		FileDelete				= 7,
		FileCopy				= 8,
		FileRename				= 9,
		DeviceReboot			= 10,
		VPNConnectionStart		= 11,
		VPNConnectionEnd		= 12,
		VPNCommunication		= 13,
		SerialConnectionStart	= 14,
		SerialConnectionStop	= 15,
		OperationLimitExceeded	= 16,
	}

	internal enum DeregisterDeviceLicenseSNResult
	{
		GenericError				= -1,
		Success						= 1,
		LicenseNotSupportedByClient	= 2,
	}

	/// <summary>
	/// Expired is -1, so ordering by value does not follow license rank.
	/// </summary>
	internal enum DomainLicenseStatus
	{
		Expired				= -1,
		Demo				= 0,
		Old					= 1,
		NeverUsed			= 2,
		UbiquityXLite		= 3,
		UbiquityXService	= 4,
	}

	/// <summary>
	/// New operations are appended at the end so stored and transmitted numbers keep their meaning.
	/// </summary>
	internal enum DomainOperationLogsOperation
	{
		NoValue									= -1,
		All										= 0,
		Login									= 1,
		Logout									= 2,
		AddPermission							= 3,
		AddDevice								= 4,
		AddGroup								= 5,
		AddFolder								= 6,
		AddUser									= 7,
		AddUserToGroup							= 8,
		AddFirewallPolicy						= 9,
		AddFirewallPolicyAssociation			= 10,
		AddFirewallRule							= 11,
		EditPermission							= 12,
		EditDomain								= 13,
		EditUserPassword						= 14,
		EditUserExpirationDate					= 15,
		EditFirewallRule						= 16,
		EditFirewallPolicyAssociation			= 17,
		EditFirewallDefaultAction				= 18,
		RenameUser								= 19,
		RenameDevice							= 20,
		RenameFolder							= 21,
		RenameGroup								= 22,
		RenameFirewallPolicy					= 23,
		MoveDevice								= 24,
		MoveUser								= 25,
		MoveGroup								= 26,
		MoveFolder								= 27,
		MoveFirewallPolicy						= 28,
		RemovePermission						= 29,
		RemoveDevice							= 30,
		RemoveUser								= 31,
		RemoveUserFromGroup						= 32,
		RemoveGroup								= 33,
		RemoveFolder							= 34,
		RemoveFirewallPolicy					= 35,
		RemoveFirewallRule						= 36,
		RemoveFirewallPolicyAssociation			= 37,
		RegisterDomainLicense					= 38,
		RegisterDeviceLicense					= 39,
		UnregisterDomainLicense					= 40,
		UnregisterDeviceLicense					= 41,
		ImportFirewallPolicy					= 42,
		EditDeviceNotes							= 43,
		EditDomainOptions						= 44,
		ScheduleUpdate							= 45,
		AbortUpdate								= 46,
		EditDeviceGeolocation					= 47,
		ResetDeviceGeolocation					= 48,
		AddRoutingRule							= 49,
		EditRoutingRule							= 50,
		RemoveRoutingRule						= 51,
		EditUser								= 52,
		ActivateUserEmail						= 53,
		EditUserMustChangePasswordNextLogin		= 54,
		ActivateTwoFactorAuthentication			= 55,
		DeactivateTwoFactorAuthentication		= 56,
		ResetTwoFactorAuthentication			= 57,
		EditUserForceTwoFactorActivation		= 58,
		EditRuntimeRequireUserAuthorization		= 59,
		EditDeviceCanRequestAssistance			= 60,
		CloseRequestAssistance					= 61,
		EditUserCanReceiveAssistanceRequest		= 62,
		AssistanceRequest						= 63,
		UserJoinToDomain						= 64,
	}

	internal enum DomainOperationLogsResult
	{
		NoValue			= -1,
		All				= 0,
		Failure			= 1,
		Success			= 2,
		Unauthorized	= 3,
	}

	internal enum DomainOperationLogsTargetType
	{
		NoValue			= -1,
		All				= 0,
		FirewallRule	= 1,
		FirewallPolicy	= 2,
		Folder			= 3,
		Group			= 4,
		Machine			= 5,
		User			= 6,
		Domain			= 7,
		RoutingRule		= 8,
	}

	/// <summary>
	/// StructField indexes fix the wire order of fields, not their declaration order; existing
	/// indexes must not change.
	/// </summary>
	[ProtocolStruct]
	internal struct ECARAppNotification
	{
		[StructField(0)]
		public ECARAppNotificationMessage Notification;
	}

	internal enum ECARAppNotificationMessage
	{
		SurfaceNotDetected = 1,
	}

	internal enum ECAbortScheduleUpdateResultCode
	{
		Success	= 0,
		Error	= 1,
	}

	[ProtocolStruct]
	internal struct ECAbortScheduledUpdate
	{
		/// <summary>
		/// A null list and an empty list may serialise differently; the shown code does not say
		/// which is sent.
		/// </summary>
		[StructField(0)]
		public List<int> Devices;
	}

	[ProtocolStruct]
	internal struct ECAbortScheduledUpdateReply
	{
		[StructField(0)]
		public ECAbortScheduleUpdateResultCode Result;
	}

	[ProtocolStruct]
	internal struct ECActivateEmailReply
	{
		[StructField(0)]
		public ECActivateEmailResult Result;
	}

	internal enum ECActivateEmailResult
	{
		GenericError			= 0,
		Success					= 1,
		EmailAlreadyActivated	= 2,
		ArgumentsError			= 3,
	}

	[ProtocolStruct]
	internal struct ECActivateTwoFactorAuthenticationConfirmationReply
	{
		[StructField(0)]
		public ECActivateTwoFactorAuthenticationConfirmationResult Result;
	}

	[ProtocolStruct]
	internal struct ECActivateTwoFactorAuthenticationConfirmationRequest
	{
		[StructField(0)]
		public string SecurityCode;
	}

	internal enum ECActivateTwoFactorAuthenticationConfirmationResult
	{
		GenericError			= 0,
		Success					= 1,
		Unauthorized			= 2,
		TwoFactorKeyNotFound	= 3,
		InvalidCode				= 4,
	}

	/// <summary>
	/// The two-factor secret and link are returned only alongside the result; fields 1 and 2 can be
	/// empty when the result is not Success.
	/// </summary>
	[ProtocolStruct]
	internal struct ECActivateTwoFactorAuthenticationReply
	{
		[StructField(0)]
		public ECActivateTwoFactorAuthenticationResult Result;
		[StructField(1)]
		public string OTPAuthenticationLink;
		[StructField(2)]
		public string OTPBase32Key;
	}

	internal enum ECActivateTwoFactorAuthenticationResult
	{
		GenericError				= 0,
		Success						= 1,
		Unauthorized				= 2,
		EmailAddressMustBeValidated	= 3,
	}

	[ProtocolStruct]
	internal struct ECActiveDesktopSessionsChanged
	{
		[StructField(0)]
		public List<ECDesktopSession> Sessions;
	}

	[ProtocolStruct]
	internal struct ECAddDeviceSessionCommentRequest
	{
		[StructField(0)]
		public byte[] DeviceID;
		[StructField(1)]
		public string Comment;
		[StructField(2)]
		public int ConnectionID;
	}

	/// <summary>
	/// The reply repeats request fields 0 to 5 at the same indexes and appends result, lock mask,
	/// id and name.
	/// </summary>
	[ProtocolStruct]
	internal struct ECAddPermissionReply
	{
		[StructField(0)]
		public int FolderID;
		[StructField(1)]
		public int DeviceID;
		[StructField(2)]
		public int UserID;
		[StructField(3)]
		public int GroupID;
		[StructField(4)]
		public ECPermissionFlag AllowMask;
		[StructField(5)]
		public ECPermissionFlag DenyMask;
		[StructField(6)]
		public int Result;
		[StructField(7)]
		public ECPermissionFlag LockedMask;
		[StructField(8)]
		public int ID;
		[StructField(9)]
		public string Name;
	}

	[ProtocolStruct]
	internal struct ECAddPermissionRequest
	{
		[StructField(0)]
		public int FolderID;
		[StructField(1)]
		public int DeviceID;
		[StructField(2)]
		public int UserID;
		[StructField(3)]
		public int GroupID;
		[StructField(4)]
		public ECPermissionFlag AllowMask;
		[StructField(5)]
		public ECPermissionFlag DenyMask;
	}

	[ProtocolStruct]
	internal struct ECAdditionalConnectionInfoReply
	{
		[StructField(0)]
		public int RequestID;
		[StructField(1)]
		public int ConnectionID;
		[StructField(2)]
		public string Comment;
	}

	[ProtocolStruct]
	internal struct ECAdditionalConnectionInfoRequest
	{
		[StructField(0)]
		public int RequestID;
		[StructField(1)]
		public int ConnectionID;
	}

	[ProtocolStruct]
	internal struct ECAllUserGroupsReply
	{
		/// <summary>
		/// An untyped ArrayList holds users and/or groups, depending on the flags in the request.
		/// </summary>
		[StructField(0)]
		public ArrayList List;
	}

	[ProtocolStruct]
	internal struct ECAllUserGroupsRequest
	{
		[StructField(0)]
		public bool Users;
		[StructField(1)]
		public bool Groups;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationChangeConfigurationReply
	{
		[StructField(0)]
		public int Result;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationChangeConfigurationRequest
	{
		[StructField(0)]
		public string ServerAddress;
		[StructField(1)]
		public string SerialNumber;
		[StructField(2)]
		public List<string> Certificates;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationConfigureDeviceReply
	{
		[StructField(0)]
		public int Result;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationConfigureDeviceRequest
	{
		[StructField(0)]
		public string AnonymousID;
		[StructField(1)]
		public string AnonymousPassword;
		[StructField(2)]
		public string ServerAddress;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationGetSerialNumberReply
	{
		[StructField(0)]
		public int Result;
		[StructField(1)]
		public string ServerAddress;
		[StructField(2)]
		public string SerialNumber;
	}

	[ProtocolStruct]
	internal struct ECAnonymousMigrationGetSerialNumberRequest
	{
		[StructField(0)]
		public string ServerAddress;
	}

	[ProtocolStruct]
	internal struct ECAnonymousPasswordChangeReply
	{
		[StructField(0)]
		public string AnonymousID;
		[StructField(1)]
		public string AnonymousPassword;
	}

	[ProtocolStruct]
	internal struct ECByteArray
	{
		[StructField(0)]
		public byte[] Param;
	}

	[ProtocolStruct]
	internal struct ECChangePasswordReply
	{
		[StructField(0)]
		public ECChangePasswordResult Result;
	}

	[ProtocolStruct]
	internal struct ECChangePasswordRequest
	{
		[StructField(0)]
		public string NewPassword;
		[StructField(1)]
		public string CurrentPassword;
	}

	internal enum ECChangePasswordResult
	{
		GenericError					= 0,
		Success							= 1,
		NotCompliantWithStrengthPolicy	= 2,
		WrongCurrentPassword			= 3,
	}

	[ProtocolStruct]
	internal struct ECChatMessage
	{
		[StructField(0)]
		public string Message;
		[StructField(1)]
		public string Username;
	}

	[ProtocolStruct]
	internal struct ECChatParticipants
	{
		[StructField(0)]
		public List<string> Participants;
	}

	[ProtocolStruct]
	internal struct ECClientConnected
	{
		[StructField(0)]
		public ECClientInfo client;
	}

	[ProtocolStruct]
	internal struct ECClientDisconnected
	{
		/// <summary>
		/// Matches the GUID in ECClientInfo field 0, which identifies the client that left.
		/// </summary>
		[StructField(0)]
		public byte[] GUID;
	}

	[ProtocolStruct]
	internal struct ECClientInfo
	{
		[StructField(0)]
		public byte[] GUID;
		[StructField(1)]
		public int DomainID;
		[StructField(2)]
		public string AnonymousID;
		[StructField(3)]
		public string AnonymousPassword;
		/// <summary>
		/// TimeZone is an int whose unit is not fixed by this struct.
		/// </summary>
		[StructField(4)]
		public int TimeZone;
		[StructField(5)]
		public uint Version;
		[StructField(6)]
		public int UserID;
	}

	[ProtocolStruct]
	internal struct ECCloseRequestedAssistanceReply
	{
		[StructField(0)]
		public byte[] DeviceGUID;
		[StructField(1)]
		public ECCloseRequestedAssistanceResult Result;
	}

	[ProtocolStruct]
	internal struct ECCloseRequestedAssistanceRequest
	{
		[StructField(0)]
		public byte[] DeviceGUID;
		[StructField(1)]
		public string Comment;
	}

	/// <summary>
	/// Here Success is 0 and GenericError is 1, the reverse of several other result enums.
	/// </summary>
	internal enum ECCloseRequestedAssistanceResult
	{
		Success			= 0,
		GenericError	= 1,
		Unauthorized	= 2,
	}

	/// <summary>
	/// Either DeviceID or the anonymous id and password name the target; supervisor fields describe
	/// the caller.
	/// </summary>
	[ProtocolStruct]
	internal struct ECConnect
	{
		[StructField(0)]
		public byte[] DeviceID;
		[StructField(1)]
		public string AnonymousID;
		[StructField(2)]
		public string AnonymousPassword;
		[StructField(3)]
		public byte[] SupervisorID;
		[StructField(4)]
		public string SupervisorName;
		[StructField(5)]
		public string SupervisorPublicIP;
		[StructField(6)]
		public bool IsOwn;
		[StructField(7)]
		public int ConnectionID;
		/// <summary>
		/// Field 8 was added last; readers that know only fields 0 to 7 must still accept the
		/// message.
		/// </summary>
		[StructField(8)]
		public bool RuntimeRequireUserAuthorization;
	}
}
