/*
 * Declares the message bodies and result codes of the network protocol: supervisor registration
 * and token renewal, file and folder transfer, screen refresh, clipboard, serial, USB and VPN
 * events, and user, group and permission management. It also declares the MessageHeader that
 * carries a message type and payload size. Each ProtocolStruct tags its fields with StructField
 * indices that start at 0 and rise by one in declaration order. Several messages have a plain and
 * a V2 form. Some V2 forms keep the earlier indices and append fields, while others insert or
 * widen fields. The enums differ in what their 0 value means, so a default-initialized reply can
 * read as success in one place and as failure in another.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network {

	/// <summary>
	/// Members without an explicit value count on from the one before. Accepted is 1,
	/// AcceptedAnonymous is 2, RefusedProtocolError is 11 after the 0x0A anchor, and
	/// NewerClientRequired ends that run at 18, which leaves 19 unnamed before the 0x14 anchor.
	/// Adding a member inside a run shifts every later implicit value in that run, so a new code
	/// belongs at the end of a run or needs an explicit value.
	/// </summary>
	internal enum ECRegisterReplyCode {
		GenericError										= 0x00,
		Accepted,
		AcceptedAnonymous,
		RefusedInvalidLogin									= 0x0A,
		RefusedProtocolError,
		RefusedAuthenticationError,
		DomainCreated,										
		TooManyAttempts,
		DeviceRegistrationErrorMachineInBlobNotFound,
		DeviceRegistrationErrorBlobAndPassedHWMismatch,		
		DeviceRegistrationErrorBlobAndServerMismatch,
		NewerClientRequired,			//Client version too old		
		ExistingHWIDAndDifferentDomainID = 0x14,
		UnsupportedVersion,
		/// <summary>
		/// The 0x1E anchor restarts the count at 30, so this run goes from ExpiredUser at 31 to
		/// CantCreateMoreDomains at 44. Values 22 to 29 have no name, because UnsupportedVersion
		/// stops the earlier run at 21.
		/// </summary>
		ExistingDomain = 0x1E,
		ExpiredUser,
		DomainInMigration,
		BlobDecodeException,
		PasswordNotCompliantWithStrengthPolicy,
		NotFoundDomainLicenseForVPNMobile,
		EmailAddressAlreadyInUse,		// Email already used by another account
		InvalidDomainCreationArguments,
		UserMustChangePassword,
		SecondFactorRequired,			//  Needs authentication with 2FA
		MustActivateSecondFactor,		//  Needs to activate 2FA and than re-request to login
		InvalidAuthenticationToken,
		InvalidJWT,
		ClientTypeNotSupported,
		CantCreateMoreDomains
	};
	[ProtocolStruct]
	internal struct ECRegisterSecondaryChannel{
		[StructField(0)]
		public byte[] SessionID;
	}
	[ProtocolStruct] 
	internal struct ECRegisterSupervisor{
		[StructField(0)]
		public uint ProtocolVersion;
		[StructField(1)]
		public uint ProtocolFlags;
		[StructField(2)]
		public uint ClientVersion;
		[StructField(3)]
		public byte[] SupervisorID;
		[StructField(4)]
		public string User;
		[StructField(5)]
		public string Password;
	}
	/// <summary>
	/// ResultCode is the ECRegisterReplyCode above, so a reply left at its default reads as
	/// GenericError (0). AuthenticationToken and AuthenticationTokenRenewInSeconds have the same
	/// types as the matching pair in ECRenewAuthenticationTokenReply.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRegisterSupervisorReply {
		[StructField(0)]
		public ECRegisterReplyCode ResultCode;
		[StructField(1)]
		public int UserID; //ID of user
		[StructField(2)]
		public int PeerToPeerKeepAliveTime;
		[StructField(3)]
		public int PeerToServerKeepAliveTime;
		[StructField(4)]
		public int ServerResponseTimeout;
		[StructField(5)]
		public int PeerResponseTimeout;
		[StructField(6)]
		public string PublicIP;
		[StructField(7)]
		public string NATDiscoveryServer1;
		[StructField(8)]
		public string NATDiscoveryServer2;
		[StructField(9)]
		public string RelayServer;
		[StructField(10)]
		public string WebAPIURL;
		[StructField(11)]
		public string OTPAuthenticationLink;
		[StructField(12)]
		public string OTPBase32Key;
		[StructField(13)]
		public byte[] AuthenticationToken;
		[StructField(14)]
		public int AuthenticationTokenRenewInSeconds;
	}

	/// <summary>
	/// Indices 0 to 5 repeat ECRegisterSupervisor exactly in name and type, and every other field
	/// is appended from index 6 on.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRegisterSupervisorV2{
		[StructField(0)]
		public uint ProtocolVersion;
		[StructField(1)]
		public uint ProtocolFlags;
		[StructField(2)]
		public uint ClientVersion;
		[StructField(3)]
		public byte[] SupervisorID;
		[StructField(4)]
		public string User;
		[StructField(5)]
		public string Password;
		[StructField(6)]
		public int OSPlatformID;
		[StructField(7)]
		public int OSMajor;
		[StructField(8)]
		public int OSMinor;
		[StructField(9)]
		public int OSBuild;
		[StructField(10)]
		public int OSServicePack;
		[StructField(11)]
		public int OSSuiteMask;
		[StructField(12)]
		public int AutomaticReconnection;
		[StructField(13)]
		public int ClientBrandID;
		[StructField(14)]
		public int ClientTimeZone;
		/// <summary>
		/// The Unused int, byte array and string slots hold indices 15 to 18, 20 to 22 and 25 to
		/// 26, which keeps the struct at 27 fields. Renaming one of them to a real field while
		/// keeping its index and type leaves every other index where it is.
		/// </summary>
		[StructField(15)]
		public int Unused4;
		[StructField(16)]
		public int Unused5;
		[StructField(17)]
		public int Unused6;
		[StructField(18)]
		public int Unused7;
		[StructField(19)]
		public byte[] AuthenticationToken;
		[StructField(20)]
		public byte[] Unused9;
		[StructField(21)]
		public byte[] Unused10;
		[StructField(22)]
		public byte[] Unused11;
		[StructField(23)]
		public string ServerAddress;
		[StructField(24)]
		public string JWT;
		[StructField(25)]
		public string Unused14;
		[StructField(26)]
		public string Unused15;
	}
	
	/// <summary>
	/// Holds one measurement per relay address. ECRelayServerMeasurementList wraps a list of these
	/// entries in its single field.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRelayServerMeasurement{
		[StructField(0)] public string Address	;
		[StructField(1)] public int PacketDrop	;
		[StructField(2)] public int Latency		;
		[StructField(3)] public int Jitter		;
 
	}
	[ProtocolStruct]
	internal struct ECRelayServerMeasurementList {
		[StructField(0)]
		public List<ECRelayServerMeasurement> List;
	}	

	[ProtocolStruct] 
	internal struct ECRemoteServerInfo{
		[StructField(0)]
		public List<ECClientInfo> connectedClientsInfo;
	}

	/// <summary>
	/// Repeats the PermissionID field of ECRemovePermissionRequest and adds FolderID and DeviceID.
	/// Result is a plain int with no enum, so this code gives no names to its values.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRemovePermissionReply {
		[StructField(0)]
		public int PermissionID;
		[StructField(1)]
		public int FolderID;
		[StructField(2)]
		public int DeviceID;
		[StructField(3)]
		public int Result;
	}

	[ProtocolStruct]
	internal struct ECRemovePermissionRequest {
		[StructField(0)]
		public int PermissionID;
	}

	/// <summary>
	/// The request and the reply share one shape. Each has one meaningful field at index 0,
	/// followed by two byte arrays, two ints and two strings named Unused at indices 1 to 6.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRemoveTemporaryDeviceIdentityReply {
		[StructField(0)] public int Result;
		[StructField(1)] public byte[] Unused1;
		[StructField(2)] public byte[] Unused2;
		[StructField(3)] public int Unused3; 
		[StructField(4)] public int Unused4;
		[StructField(5)] public string Unused5; 
		[StructField(6)] public string Unused6; 
	}

	[ProtocolStruct]
	internal struct ECRemoveTemporaryDeviceIdentityRequest {
		[StructField(0)] public byte[] AuthBlob;
		[StructField(1)] public byte[] Unused1;
		[StructField(2)] public byte[] Unused2;
		[StructField(3)] public int Unused3;
		[StructField(4)] public int Unused4;
		[StructField(5)] public string Unused5; 
		[StructField(6)] public string Unused6; 
	}
	[ProtocolStruct]
	internal struct ECRemoveUserFromGroupReply {
		[StructField(0)]
		public int UserID;		
		[StructField(1)]
		public int GroupID;
		[StructField(2)]
		public int Result;
	}

	[ProtocolStruct]
	internal struct ECRemoveUserFromGroupRequest {
		[StructField(0)]
		public int UserID;		
		[StructField(1)]
		public int GroupID;
	}

	[ProtocolStruct] 
	internal struct ECRenameFile{
		[StructField(0)]
		public string Path;
		[StructField(1)]
		public string OldName;
		[StructField(2)]
		public string NewName;
		[StructField(3)]
		public bool IsFolder;
	}

	/// <summary>
	/// Result uses ECRenewAuthenticationTokenResultCode, where 0 is GenericError, so a reply with
	/// an unset Result does not read as Success.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRenewAuthenticationTokenReply {
		[StructField(0)]
		public ECRenewAuthenticationTokenResultCode Result;		
		[StructField(1)]
		public byte[] AuthenticationToken;
		[StructField(2)]
		public int AuthenticationTokenRenewInSeconds;
	}
	
	[ProtocolStruct]
	internal struct ECRenewAuthenticationTokenRequest {
		[StructField(0)]
		public byte[] AuthenticationToken;
	}
	
	internal enum ECRenewAuthenticationTokenResultCode {
		GenericError = 0,
		Success = 1,
		InvalidToken = 2
	}

	/// <summary>
	/// List is a non-generic ArrayList, so this declaration does not fix the element type. The code
	/// that fills it and the code that reads it must agree on that type. ECUSBDeviceList,
	/// ECUserListReply and ECSupervisorServerPong have the same trait.
	/// </summary>
	[ProtocolStruct]
	internal struct ECReplyFolderContent{
		[StructField(0)]
		public string Path;
		[StructField(1)]
		public ArrayList List;		
	}

	[ProtocolStruct]
	internal struct ECReplyFolderContentItem{
		[StructField(0)]
		public string Path;
		[StructField(1)]
		public bool IsFolder;		
		[StructField(2)]
		public long Size;		
		[StructField(3)]
		public DateTime DateModified;		
	}

	[ProtocolStruct]
	internal struct ECReplyScreenRefresh {
		[StructField(0)]
		public bool Result;		
		[StructField(1)]
		public int ScreenWidth;		
		[StructField(2)]
		public int ScreenHeight;		
		[StructField(3)]
		public int ScreenDepthBytes;
	}

	/// <summary>
	/// Indices 0 to 3 match ECReplyScreenRefresh in name and type. AgreedEncoding and the three
	/// display fields are appended at indices 4 to 7.
	/// </summary>
	[ProtocolStruct]
	internal struct ECReplyScreenRefreshV2 {
		[StructField(0)]
		public bool Result;		
		[StructField(1)]
		public int ScreenWidth;		
		[StructField(2)]
		public int ScreenHeight;		
		[StructField(3)]
		public int ScreenDepthBytes;
		[StructField(4)]
		public uint AgreedEncoding;
		[StructField(5)]
		public int SelectedDisplay;
		[StructField(6)]
		public int DisplayCount;
		[StructField(7)]
		public int PrimaryDisplay;
	}

	[ProtocolStruct]
	internal struct ECRequestAssistanceNotify{
		[StructField(0)] public byte[] DeviceGUID;
		[StructField(1)] public MyDateTimeOffset OpeningDate;
		[StructField(2)] public string RequestName;
		[StructField(3)] public string RequestContactInfo;
		[StructField(4)] public string RequestDescription; 
		[StructField(5)] public bool ShowNotification;
		[StructField(6)] public string DeviceName;
	}

	/// <summary>
	/// Carries the same request text fields as ECRequestAssistanceNotify, plus DomainID and
	/// ClosureDate, but at different indices and without ShowNotification.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRequestAssistanceNotifyToRemoteSupervisors{
		[StructField(0)] public int DomainID;
		[StructField(1)] public byte[] DeviceGUID;
		[StructField(2)] public MyDateTimeOffset OpeningDate;
		[StructField(3)] public MyDateTimeOffset ClosureDate;
		[StructField(4)] public string RequestName;
		[StructField(5)] public string RequestContactInfo;
		[StructField(6)] public string RequestDescription;
		[StructField(7)] public string DeviceName;
	}

	[ProtocolStruct]
	internal struct ECRequestFolderContent{
		[StructField(0)]
		public string path;
	}

	[ProtocolStruct]
	internal struct ECRequestProcessList {
		[StructField(0)]
		public bool Reset;		
	};

	[ProtocolStruct]		
	internal struct ECRequestScreenRefresh {
		[StructField(0)]
		public bool Start;		
		[StructField(1)]
		public bool RequestFullResend;		
	};

	/// <summary>
	/// Indices 0 and 1 match ECRequestScreenRefresh. PreferredEncoding has the same UInt32 type as
	/// AgreedEncoding in ECReplyScreenRefreshV2 and as Encoding in ECScreenBulkRefresh and
	/// ECScreenRefreshV2.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRequestScreenRefreshV2 {
		[StructField(0)]
		public bool Start;		
		[StructField(1)]
		public bool RequestFullResend;
		[StructField(2)]
		public UInt32 PreferredEncoding;
		[StructField(3)]
		public int reserved0;
		[StructField(4)]
		public int reserved1;
	}

	[ProtocolStruct]
	internal struct ECResolveFolderPathReply {
		[StructField(0)]
        public string Path; //Always remote reference for i.e. C:\perhaps%20with%20spaces\1.txt
		[StructField(1)]
		public ECResolveFolderPathResult Result;//UnknownError or Success
		[StructField(2)]
		public int FolderID; //ID of remote folder to resolve
	}

	[ProtocolStruct]
	internal struct ECResolveFolderPathRequest {
		[StructField(0)]
		public string Path;
	}

	/// <summary>
	/// Success is declared first but holds 1. default(ECResolveFolderPathResult) is 0, which is
	/// UnknownError, so an unset Result reads as a failure. This enum has no access modifier, so it
	/// is internal, as namespace-level types are by default.
	/// </summary>
	enum ECResolveFolderPathResult
	{
		Success = 1,
		UnknownError = 0,
	}

	[ProtocolStruct]
	internal struct ECResolveMachinePathReply {
		[StructField(0)]
		public string Path;
		[StructField(1)]
		public ECResolveMachinePathResult Result;
		[StructField(2)]
		public byte[] DeviceGUID;
		[StructField(3)]
		public int DeviceID;
	}

	[ProtocolStruct]
	internal struct ECResolveMachinePathRequest {
		[StructField(0)]
		public string Path;
	}

	/// <summary>
	/// Uses the same numbering as ECResolveFolderPathResult, so UnknownError is again the default
	/// value.
	/// </summary>
	enum ECResolveMachinePathResult
	{
		Success = 1,
		UnknownError = 0,
	}

	/// <summary>
	/// ECRoutingRuleInfo is this entry with an ID placed at index 0, which moves the three address
	/// strings to indices 1 to 3.
	/// </summary>
	[ProtocolStruct]
	internal struct ECRoutingRuleEntry {
		[StructField(0)] public string SubnetIP;
		[StructField(1)] public string SubnetMask;
		[StructField(2)] public string GatewayIP;
	}

	[ProtocolStruct]
	internal struct ECRoutingRuleInfo {
		[StructField(0)] public int ID;
		[StructField(1)] public string SubnetIP;
		[StructField(2)] public string SubnetMask;
		[StructField(3)] public string GatewayIP;
	}

	[ProtocolStruct]
	internal struct ECRoutingRulesEntriesReply {
		[StructField(0)]
		public List<ECRoutingRuleEntry> Routes;
	}

	[ProtocolStruct]
	internal struct ECRoutingRulesEntriesRequest {
		[StructField(0)]
		public byte[] DeviceGUID;
	}

	[ProtocolStruct]
	internal struct ECRuntimeAccessAuthorization {
		[StructField(0)]
		public bool IsAuthorized;
	}

	[ProtocolStruct]
	internal struct ECScheduleUpdate{
		[StructField(0)] public int DistributionType;
		[StructField(1)] public int TimeSlotType;
		[StructField(2)] public DateTime TimeSlotFrom;
		[StructField(3)] public DateTime TimeSlotTo;  
		[StructField(4)] public List<int> Devices;
	}

	[ProtocolStruct]
	internal struct ECScheduleUpdateReply{
		[StructField(0)] public ECScheduleUpdateResultCode Result;
	}

	/// <summary>
	/// Each non-zero member is a distinct power of two from 1 to 32. A combined value such as
	/// SomeUpdatesAlreadyScheduled plus SomeUnauthorizedUpdates, which is 12, can still be split
	/// bit by bit. The enum has no Flags attribute, so ToString on 12 prints "12" rather than the
	/// member names. Success is 0, which is also the default.
	/// </summary>
	internal enum ECScheduleUpdateResultCode{
		Success	= 0,
		WrongParameters = 1,
		UnavailableUpdateForAllDevices = 2,
		SomeUpdatesAlreadyScheduled = 4,
		SomeUnauthorizedUpdates = 8,
		SomeExpiredTimeSlot	= 16,
		GenericError = 32
	}

	/// <summary>
	/// One Encoding covers every chunk in ScreenChunks, while ECScreenRefreshV2 carries an Encoding
	/// with each rectangle. Each ECScreenRefreshChunk gives its rectangle as X, Y, Width and
	/// Height, with its own Payload.
	/// </summary>
	[ProtocolStruct]
	internal struct ECScreenBulkRefresh {
		[StructField(0)]
		public List<ECScreenRefreshChunk> ScreenChunks;
		[StructField(1)]
		public int SequenceNumber;
		[StructField(2)]
		public UInt32 Encoding;
	}

	[ProtocolStruct]
	internal struct ECScreenRefresh {
		[StructField(0)]
		public int X;
		[StructField(1)]
		public int Y;
		[StructField(2)]
		public int Width;
		[StructField(3)]
		public int Height;		
		[StructField(4)]
		public int Count;
		[StructField(5)]
		public byte[] Stuff;
	};

	[ProtocolStruct]
	internal struct ECScreenRefreshChunk {
		[StructField(0)]
		public int X;
		[StructField(1)]
		public int Y;
		[StructField(2)]
		public int Width;
		[StructField(3)]
		public int Height;
		[StructField(4)]
		public byte[] Payload;
	}

	[ProtocolStruct]
	internal struct ECScreenRefreshReply {
		[StructField(0)]
		public int CountReceived;		
	}

	/// <summary>
	/// Encoding is inserted at index 5, which moves Stuff from index 5 in ECScreenRefresh to index
	/// 6. The two structs therefore agree only on indices 0 to 4.
	/// </summary>
	[ProtocolStruct]
	internal struct ECScreenRefreshV2 {
		[StructField(0)]
		public int X;
		[StructField(1)]
		public int Y;
		[StructField(2)]
		public int Width;
		[StructField(3)]
		public int Height;		
		[StructField(4)]
		public int Count;
		[StructField(5)]
		public UInt32 Encoding;
		[StructField(6)]
		public byte[] Stuff;
	};

	[ProtocolStruct]
	internal struct ECSelectDisplay {
		[StructField(0)]
		public int SelectedDisplay;
	}

	[ProtocolStruct]
	internal struct ECSendClipboardText {
		[StructField(0)]
		public string text;
	}

	/// <summary>
	/// Position and TotalSize are int here, which caps them at 2,147,483,647. ECSendFileV2 keeps
	/// the same names and indices but widens both to Int64, and ECSendFileReply already reports
	/// FileSize as Int64.
	/// </summary>
	[ProtocolStruct] 
	internal struct ECSendFile 
	{
		[StructField(0)] public string Name;
		[StructField(1)] public string Path;
		[StructField(2)] public int Seq;
		[StructField(3)] public ECSendFileAction Action;
		[StructField(4)] public bool IsFolder;
		[StructField(5)] public int UncompressedChunkSize;
		[StructField(6)] public int Position;
		[StructField(7)] public int TotalSize;
		[StructField(8)] public byte[] Chunk;
	}
	/// <summary>
	/// Each action takes a single bit in the low byte, and the two Flag members sit at 0x100 and
	/// 0x200. An action and flags can therefore share one value: Create | FlagOverwrite is 0x101
	/// and Append | FlagResume is 0x202. No Flags attribute is applied, so such a combination
	/// prints as a number.
	/// </summary>
	internal enum ECSendFileAction{
		None	= 0x00,
		Create	= 0x01,
		Append	= 0x02,
		Close	= 0x04,
		Abort	= 0x08,
		Done	= 0x10,
		Check	= 0x20,	//Just perform file checking on remote side. It 
						//also requires Seq = -1, Path = null
		FlagOverwrite = 0x100,
		FlagResume    = 0x200
	}

	/// <summary>
	/// Codes 0 to 12 run without gaps, and None sits apart from them at 1000.
	/// default(ECSendFileError) is Success, not None.
	/// </summary>
	internal enum ECSendFileError
	{
		Success = 0,
		CannotCreateDirectory = 1,
		ExistingFile = 2,
		CannotOverwrite = 3,
		CannotWrite = 4,
		DirectoryAlreadyExists = 5,
		CannotAccessDirectory = 6,
		CannotReadFile = 7,
		SkipCopy = 8,
		DirectoryDoesNotExist	= 9,
		CannotDeleteFile = 10,
		CannotDeleteDirectory = 11,
		FileDoesntExist = 12,
		None = 1000
	}

	[ProtocolStruct]
	internal struct ECSendFileNotify
	{
		[StructField(0)]
		public int Seq;
		[StructField(1)]
		public ECSendFileNotifyCode NotificationCode;
		[StructField(2)]
		public ECSendFileError ErrorCode;
		[StructField(3)]
		public string Name;
		[StructField(4)]
		public string Path;
	}

	/// <summary>
	/// Unknown is 0, so a notification with an unset NotificationCode reads as Unknown.
	/// </summary>
	internal enum ECSendFileNotifyCode {
		Unknown = 0,
		Aborted = 1,
		Error = 2,
		Transferring = 3,
		DeletedFile = 4,
		DeletedFolder = 5,
	}	

	[ProtocolStruct]
	internal struct ECSendFileReply
	{
		[StructField(0)]
		public string Name;
		[StructField(1)]
		public string Path;
		[StructField(2)]
		public int Seq;
		[StructField(3)]
		public ECSendFileError ErrorCode;
		[StructField(4)]
		public Int64 FileSize;
	}

	[ProtocolStruct]
	internal struct ECSendFileV2 {
		[StructField(0)] public string Name;
		[StructField(1)] public string Path;
		[StructField(2)] public int Seq;
		[StructField(3)] public ECSendFileAction Action;
		[StructField(4)] public bool IsFolder;
		[StructField(5)] public int UncompressedChunkSize;
		[StructField(6)] public Int64 Position;
		[StructField(7)] public Int64 TotalSize;
		[StructField(8)]
		public byte[] Chunk;
	}

	[ProtocolStruct]
	internal struct ECSerialEvent
	{
		[StructField(0)]
		public SerialEventCode Code;
		[StructField(1)]
		public string Port;
	}

	/// <summary>
	/// Indices 0 and 1 match ECSerialEvent. The port settings are appended as plain ints at 2 to 9,
	/// followed by four int and four string Unused slots at 10 to 17.
	/// </summary>
	[ProtocolStruct]
	internal struct ECSerialEventV2 {
		[StructField(0)] public SerialEventCode Code;
		[StructField(1)] public string Port;
		[StructField(2)] public int Encapsulation;
		[StructField(3)] public int NagleAlgorithm;
		[StructField(4)] public int StrictedBaudRate;
		[StructField(5)] public int BaudRate;
		[StructField(6)] public int DataBits;
		[StructField(7)] public int Parity;
		[StructField(8)] public int StopBits;
		[StructField(9)] public int FlowControl;
		[StructField(10)] public int Unused1;
		[StructField(11)] public int Unused2;
		[StructField(12)] public int Unused3;
		[StructField(13)] public int Unused4;
		[StructField(14)] public string Unused5;
		[StructField(15)] public string Unused6;
		[StructField(16)] public string Unused7;
		[StructField(17)] public string Unused8;
	}

	[ProtocolStruct]
	internal struct ECSerialPortListReply
	{
		[StructField(0)]
		public List<string> ports;
	}

	[ProtocolStruct]
	internal struct ECServerMessage
	{
		[StructField(0)] public int MessageType;
		[StructField(1)] public string Message;
	}

	/// <summary>
	/// Value 2 is skipped, so casting 2 to this enum gives a value that matches none of the
	/// members.
	/// </summary>
	internal enum ECServerMessage2Buttons
	{
		OK = 0,
		OKCancel = 1,
		YesNoCancel = 3,
		YesNo = 4,
	}

	internal enum ECServerMessage2Image
	{
		None = 0,
		Error = 1,
		Hand = 2,
		Stop = 3,
		Question = 4,
		Exclamation = 5,
		Warning = 6,
		Information = 7,
		Asterisk = 8,
	}

	/// <summary>
	/// The reply embeds the whole ECServerMessage2Request, including its messageGUID, next to
	/// Result. A receiver with several open requests can use it to tell which one was answered.
	/// </summary>
	[ProtocolStruct]
	internal struct ECServerMessage2Reply
	{
		[StructField(0)] public ECServerMessage2Request Request;
		[StructField(1)] public ECServerMessage2Result Result;
	}

	[ProtocolStruct]
	internal struct ECServerMessage2Request
	{
		[StructField(0)] public byte[] messageGUID;
		[StructField(1)] public string title;
		[StructField(2)] public string message;
		[StructField(3)] public ECServerMessage2Image Image;
		[StructField(4)] public ECServerMessage2Buttons Buttons;
	}

	/// <summary>
	/// Only 0, 1, 2, 6 and 7 are named. None at 0 is what an unset Result holds.
	/// </summary>
	internal enum ECServerMessage2Result
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		Yes = 6,
		No = 7,
	}

	[ProtocolStruct]
	internal struct ECSetARAppSceneMode
	{
		[StructField(0)]
		public ARAppSceneMode SceneMode;
	}

	[ProtocolStruct]
	internal struct ECSetActiveDesktopSessionRequest
	{
		[StructField(0)]
		public int SessionID;
	}

	[ProtocolStruct]
	internal struct ECSetFileMetadata {
		[StructField(0)]
		public string Path;
		[StructField(1)]
		public DateTime Created;
		[StructField(2)]
		public DateTime Modified;
		[StructField(3)]
		public DateTime Accessed;		
	}

	[ProtocolStruct]
	internal struct ECSetupLog
	{
		[StructField(0)]
		public string Log;
		[StructField(1)]
		public DateTime Timestamp;
	}

	[ProtocolStruct]
	internal struct ECString {
		[StructField(0)]
		public string Param;
	};

	/// <summary>
	/// Values rise from None to SuperUser, and None is the default.
	/// </summary>
	enum ECSupervisorAccessLevel
	{
		None = 0,
		Standard = 1,
		SuperUser = 2
	}

	[ProtocolStruct]
	internal struct ECSupervisorServerPong {
		[StructField(0)]
		public ArrayList ConnectionList;
	}		


	[ProtocolStruct]
	internal struct ECSupervisorUpdateAvailable{
		[StructField(0)]
		public string url;
		[StructField(1)]
		public string newVersion;
	}

	[ProtocolStruct]
	internal struct ECSystemInfo {
		[StructField(0)]
		public string CPUName;
		[StructField(1)]
		public string ComputerName;
		[StructField(2)]
		public string OSInfo;
	}

	[ProtocolStruct]
	internal struct ECSystemTemporaryDirectoryReply {
		[StructField(0)]
		public string TempDirectory;
	}

	/// <summary>
	/// DeviceID is a byte array here and in the ECUnregisterDeviceAccount pair. It is an int in
	/// ECRemovePermissionReply and ECResolveMachinePathReply, so the same field name does not mean
	/// the same type across structs.
	/// </summary>
	[ProtocolStruct]
	internal struct ECTransfer{
		[StructField(0)]
		public byte[] DeviceID;
		[StructField(1)]
		public string Target;
		[StructField(2)]
		public int Port;
		[StructField(3)]
		public PortType portType;
		[StructField(4)]
		public byte[] Chunk;
	}

	[ProtocolStruct]
	internal struct ECTwoFactorActivationInformationReply {
		[StructField(0)]
		public string OTPAuthenticationLink;
		[StructField(1)]
		public string OTPKey;
	};

	[ProtocolStruct]
	internal struct ECUSBDeviceInfo {
		[StructField(0)]
		public string DeviceName;
		[StructField(1)]
		public byte[] DeviceHandle;
	}

	[ProtocolStruct]
	internal struct ECUSBDeviceList
	{
		[StructField(0)]
		public ArrayList List;
	}

	[ProtocolStruct]
	internal struct ECUSBDeviceListReply {
		[StructField(0)]
		public List<USBDeviceWithStatus> devices;
	}

	[ProtocolStruct]
	internal struct ECUSBShareReply {
		[StructField(0)]
		public ECUSBShareResultCode Result;
		[StructField(1)]
		public USBDevice SharedDevice;
	}

	[ProtocolStruct]
	internal struct ECUSBShareRequest {
		[StructField(0)]
		public USBDevice DeviceToShare;
	}

	/// <summary>
	/// Success is 0 here and in ECUSBUnshareResultCode, so a reply built with default values reads
	/// as Success unless Result is set.
	/// </summary>
	enum ECUSBShareResultCode {
		Success,
		GenericError,
		NotAvailable
	}

	[ProtocolStruct]
	internal struct ECUSBUnshareReply {
		[StructField(0)]
		public ECUSBUnshareResultCode Result;
		[StructField(1)]
		public USBDevice UnsharedDevice;
	}

	[ProtocolStruct]
	internal struct ECUSBUnshareRequest {
		[StructField(0)]
		public USBDevice DeviceToUnshare;
	}

	enum ECUSBUnshareResultCode {
		Success,
		GenericError,
		Unauthorized
	}

	[ProtocolStruct]
	internal struct ECUnregisterDeviceAccountReply {
		[StructField(0)]
		public byte[] DeviceID;
		[StructField(1)]
		public int Result;
	}

	[ProtocolStruct]
	internal struct ECUnregisterDeviceAccountRequest {
		[StructField(0)]
		public byte[] DeviceID;
	}

	[ProtocolStruct]
	internal struct ECUpdateIP{
		[StructField(0)]
		public string PrivateIP;
		[StructField(1)]
		public string PrivateBridgeIP;
		[StructField(2)]
		public string PrivateWANIP;
	}

	/// <summary>
	/// Indices 0 to 2 match ECUpdateIP, and TAP is appended at index 3.
	/// </summary>
	[ProtocolStruct]
	internal struct ECUpdateIPV2{
		[StructField(0)]
		public string PrivateIP;
		[StructField(1)]
		public string PrivateBridgeIP;
		[StructField(2)]
		public string PrivateWANIP;
		[StructField(3)]
		public int TAP;
	}

	[ProtocolStruct]
	internal struct ECUpdatePeerToPeerConnections {
		[StructField(0)]
		public List<ECConnectionItemV2> ConnectionList;
	};

	/// <summary>
	/// Shares EMail through Phone and CanReceiveAssistanceRequest with ECUserInfoV2, but at
	/// different indices. For example, EMail is at index 0 here and at index 4 there.
	/// </summary>
	[ProtocolStruct]
	internal struct ECUserAccountInfo {
		[StructField(0)] public string EMail;
		[StructField(1)] public bool IsEMailActivated;
		[StructField(2)] public string FirstName;
		[StructField(3)] public string LastName;
		[StructField(4)] public string Phone;
		[StructField(5)] public TwoFactorStatus TwoFactorStatus;
		[StructField(6)] public bool TwoFactorForced;
		[StructField(7)] public bool CanReceiveAssistanceRequest;
	}

	[ProtocolStruct]
	internal struct ECUserGroupInfo {
		[StructField(0)]
		public int UserID;
		[StructField(1)]
		public int GroupID;
		[StructField(2)]
		public string Name;
	}

	[ProtocolStruct]
	internal struct ECUserGroupsReply {
		[StructField(0)]
		public int UserID;
		[StructField(1)]
		public List<ECGroupInfo> Groups;
	}

	[ProtocolStruct]
	internal struct ECUserGroupsRequest {
		[StructField(0)]
		public int UserID;
	}

	[ProtocolStruct]
	internal struct ECUserInfo {
		[StructField(0)]
		public int ID;
		[StructField(1)]
		public string Name;
		[StructField(2)]
		public DateTime ExpirationTime;
	}

	[ProtocolStruct]
	internal struct ECUserInfoRequest {
		[StructField(0)]
		public int UserID;
	}

	/// <summary>
	/// FolderID is inserted at index 1, which moves Name and ExpirationTime from indices 1 and 2 in
	/// ECUserInfo to 2 and 3. The two structs agree only on ID at index 0.
	/// </summary>
	[ProtocolStruct]
	internal struct ECUserInfoV2 {
		[StructField(0)] public int ID;
		[StructField(1)] public int FolderID;
		[StructField(2)] public string Name;
		[StructField(3)] public DateTime ExpirationTime;

		[StructField(4)] public string EMail;
		[StructField(5)] public bool IsEMailActivated;		
		[StructField(6)] public string FirstName;
		[StructField(7)] public string LastName;
		[StructField(8)] public string Phone;

		[StructField(9)] public bool MustChangePasswordNextLogin;
		[StructField(10)] public bool ForceTwoFactorActivation;
		[StructField(11)] public bool CanReceiveAssistanceRequest;
  	}

	[ProtocolStruct]
	internal struct ECUserItem {
		[StructField(0)]
		public int UserID;
		[StructField(1)]
		public string Name;
	}

	[ProtocolStruct]
	internal struct ECUserListReply {
		[StructField(0)]
		public int GroupID;
		[StructField(1)]
		public ArrayList List;
	}

	[ProtocolStruct]
	internal struct ECUserListRequest {
		[StructField(0)]
		public int GroupID;		
	}

	[ProtocolStruct] 
	internal struct ECVPNEvent{
		[StructField(0)] public VPNEventCode Code;
		[StructField(1)] public byte[] param1;
		[StructField(2)] public byte[] param2;
		[StructField(3)] public int MessageID;
		[StructField(4)] public string Address;
		[StructField(5)] public int Port;
		[StructField(6)] public int BindPort;
		[StructField(7)] public PortType PortType;
		[StructField(8)] public EndPointCandidateType CandidateType;
		[StructField(9)] public int Flags;
	};

	[ProtocolStruct]
	internal struct ECWebPageInfo{
		[StructField(0)]
		public string PageName;
	}

	/// <summary>
	/// Numbering starts at 1, so 0, which an unset CandidateType in ECVPNEvent holds, matches no
	/// member.
	/// </summary>
	internal enum EndPointCandidateType
	{
		OpenInternet = 1,
		Blocked = 2,
		FullCone = 3,
		PortRestrictedCone = 4,
		RestrictedCone = 5,
		Symmetric = 6,
		Failed = 7
	}

	/// <summary>
	/// Static is 0, so an unset IPType reads as Static.
	/// </summary>
	internal enum IPType
	{
		Static = 0,
		Automatic = 1,
		NotAvailable = 2
	}

	[ProtocolStruct] 
	internal struct LBClientConnect{
		[StructField(0)]
		public string PublicEndpoint;// "IP":"Port"
	}

	/// <summary>
	/// Success is 0, so a default result reads as Success.
	/// </summary>
	internal enum MachinesGeolocationReplyResultCode {
		Success					= 0x00,
		GenericError			= 0x01,
		MissingLicense			= 0x02
	}

	/// <summary>
	/// The MarshalAs ByValArray attributes fix IDFrom and IDTo at 16 bytes each when the struct
	/// goes through interop marshalling, such as Marshal.StructureToPtr. They do not size the
	/// managed arrays, and an array of another length does not fit that layout.
	/// </summary>
	[ProtocolStruct]
	internal struct MessageHeader {
		[StructField(0)]
		public int MagicWord;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		[StructField(1)]
		public byte[] IDFrom;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		[StructField(2)]
		public byte[] IDTo;
		[StructField(3)]
		public int Part;
		[StructField(4)]
		public int Parts;
		[StructField(5)]
		public MessageType messageCode;
		[StructField(6)]
		public int payloadSize;
	}

	/// <summary>
	/// Server is 0 and is the default.
	/// </summary>
	internal enum MessageRouting{
		Server = 0,
		Peer = 1
	}
	
}
