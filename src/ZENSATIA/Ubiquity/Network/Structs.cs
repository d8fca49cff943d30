/*
 * Declares the data shapes exchanged by the network layer: ProtocolStruct messages whose fields
 * carry StructField indices, the enums those fields use, and one fixed-layout socket address
 * struct. There are no methods; the types only carry data, and some messages nest others, such as
 * a status notification wrapped with a DomainID or replies holding lists of info records.
 * Versioned variants (V2, V3) sit beside the types they follow instead of replacing them, and not
 * every version keeps the earlier indices. Within each message the indices run from 0 upward with
 * no gaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace ZENSATIA.Ubiquity.Network
{
	// This file contains both ProtoStructs (messages) and simple structs

	//
	// ProtoStructs
	//
	[ProtocolStruct]
	internal struct ECRedirectRule {
		/// <summary>
		/// Couples a device identity with a target and a port. Port is a plain int, so the type
		/// itself does not hold it to the 0 to 65535 range of a TCP or UDP port.
		/// </summary>
		[StructField(0)]
		public byte[] DeviceID;
		[StructField(1)]
		public string Target;
		[StructField(2)]
		public int Port;
		[StructField(3)]
		public PortType PortType;
	};

	[ProtocolStruct]
	internal struct ECPublicIP {
		/// <summary>
		/// The address travels as a string, as in the other messages below, so nothing in the type
		/// checks its format.
		/// </summary>
		[StructField(0)]
		public byte[] ClientID;
		[StructField(1)]
		public string PublicIP;
	};

	[ProtocolStruct] 
		internal struct ECP2PMessage {
			/// <summary>
			/// Besides the code, type and transaction id, the message offers general slots: two
			/// byte arrays, four ints and two strings. This type does not fix what each slot holds,
			/// so sender and receiver must agree on the slots for each Code.
			/// </summary>
			[StructField(0)]
			public P2PMessageCode Code; 
			[StructField(1)]
			public P2PType P2PType;
			[StructField(2)]
			public int TransactionID;
			[StructField(3)]
			public byte[] bParam1;
			[StructField(4)]
			public byte[] bParam2;
			[StructField(5)]
			public int iParam1;
			[StructField(6)]
			public int iParam2;
			[StructField(7)]
			public int iParam3;
			[StructField(8)]
			public int iParam4;
			[StructField(9)]
			public string sParam1;
			[StructField(10)]
			public string sParam2;
	};

	[ProtocolStruct]
		internal struct ECRegisterDevice {
			/// <summary>
			/// ECRegisterDeviceV2 repeats indices 0 to 8 here with the same names and types and
			/// appends from 9, so the first nine fields read alike in both.
			/// </summary>
			[StructField(0)]
			public uint ProtocolVersion;
			[StructField(1)]
			public uint ProtocolFlags;
			[StructField(2)]
			public uint ClientVersion;
			[StructField(3)]
			public byte[] HWID;
			[StructField(4)]
			public byte[] AuthBlob;
			[StructField(5)]
			public byte[] SessionID;
			[StructField(6)]
			public string PrivateIP;
			[StructField(7)]
			public string PrivateBridgeIP;
			[StructField(8)]
			public string PrivateWANIP;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceV2 {
			[StructField(0)]
			public uint ProtocolVersion;
			[StructField(1)]
			public uint ProtocolFlags;
			[StructField(2)]
			public uint ClientVersion;
			[StructField(3)]
			public byte[] HWID;
			[StructField(4)]
			public byte[] AuthBlob;
			[StructField(5)]
			public byte[] SessionID;
			[StructField(6)]
			public string PrivateIP;
			[StructField(7)]
			public string PrivateBridgeIP;
			[StructField(8)]
			public string PrivateWANIP;
			/// <summary>
			/// Fields from here on exist in V2 and, mostly, in V3, but V3 places the same names at
			/// lower indices.
			/// </summary>
			[StructField(9)]
			public int OSPlatformID;
			[StructField(10)]
			public int OSMajor;
			[StructField(11)]
			public int OSMinor;
			[StructField(12)]
			public int OSBuild;
			[StructField(13)]
			public int OSServicePack;
			[StructField(14)]
			public int OSSuiteMask;
			[StructField(15)]
			public int OEMID;
			[StructField(16)]
			public int SystemFamily;
			[StructField(17)]
			public int ClientBrandID;
			[StructField(18)]
			public int TagSoftwareLicense;
			[StructField(19)]
			public int AuthBlobType;
			[StructField(20)]
			public byte[] MACAddress;
			[StructField(21)]
			public string InitialName;
			[StructField(22)]
			public int AutomaticReconnection;
			[StructField(23)]
			public int ClientTimeZone;
			[StructField(24)]
			public string ServerAddress;
			[StructField(25)]
			public int CPUArchitecture;
			/// <summary>
			/// An untyped ArrayList, unlike the List&lt;TagLicense&gt; that V3 uses at index 23;
			/// nothing here constrains what the elements are.
			/// </summary>
			[StructField(26)]
			public ArrayList HardwareLicenses;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceV3 {
			/// <summary>
			/// V3 does not simply append to V2. It drops SessionID, PrivateWANIP and
			/// TagSoftwareLicense, so PrivateIP moves from index 6 to 5 and OSPlatformID from 9 to
			/// 7. Indices must not be copied between the two versions.
			/// </summary>
			[StructField(0)]
			public uint ProtocolVersion;
			[StructField(1)]
			public uint ProtocolFlags;
			[StructField(2)]
			public uint ClientVersion;
			[StructField(3)]
			public byte[] HWID;
			[StructField(4)]
			public byte[] AuthBlob;
			[StructField(5)]
			public string PrivateIP;
			[StructField(6)]
			public string PrivateBridgeIP;
			[StructField(7)]
			public int OSPlatformID;
			[StructField(8)]
			public int OSMajor;
			[StructField(9)]
			public int OSMinor;
			[StructField(10)]
			public int OSBuild;
			[StructField(11)]
			public int OSServicePack;
			[StructField(12)]
			public int OSSuiteMask;
			[StructField(13)]
			public int OEMID;
			[StructField(14)]
			public int SystemFamily;
			[StructField(15)]
			public int ClientBrandID;
			[StructField(16)]
			public int AuthBlobType;
			[StructField(17)]
			public byte[] MACAddress;
			[StructField(18)]
			public string InitialName;
			[StructField(19)]
			public int AutomaticReconnection;
			[StructField(20)]
			public int ClientTimeZone;
			[StructField(21)]
			public string ServerAddress;
			[StructField(22)]
			public int CPUArchitecture;
			[StructField(23)]
			public List<TagLicense> HardwareLicenses;
                        /// <summary>
                        /// A 64-bit value; the same name sits at index 42 of ECMachineInfo but at
                        /// 45 of ECMachineDetails.
                        /// </summary>
                        [StructField(24)]
                        public long FirmwareVersion;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceReply {
			/// <summary>
			/// Along with ResultCode, the reply carries the device identity and anonymous
			/// credentials, the domain and license, four timing values, NAT discovery servers and
			/// the assistance flags, all in one message.
			/// </summary>
			[StructField(0)]
			public ECRegisterReplyCode ResultCode;
			[StructField(1)]
			public byte[] AuthBlob;
			[StructField(2)]
			public byte[] DeviceID;
			[StructField(3)]
			public String Name;
			[StructField(4)]
			public String AnonymousID;
			[StructField(5)]
			public String AnonymousPassword;
			[StructField(6)]
			public int DomainID;
			[StructField(7)]
			public ECLicenseType LicenseType;
			/// <summary>
			/// Keep-alive and timeout values are plain ints; their unit is not fixed by this type.
			/// </summary>
			[StructField(8)]
			public int PeerToPeerKeepAliveTime;
			[StructField(9)]
			public int PeerToServerKeepAliveTime;
			[StructField(10)]
			public int ServerResponseTimeout;
			[StructField(11)]
			public int PeerResponseTimeout;
			[StructField(12)]
			public String PublicIP;
			[StructField(13)]
			public String NATDiscoveryServer1;
			[StructField(14)]
			public String NATDiscoveryServer2;
			[StructField(15)]
			public bool ConnectionLogEnabled;
			[StructField(16)]
			public bool AssistanceRequested;
			[StructField(17)]
			public bool CanRequestAssistance;
			[StructField(18)]
			public bool RequireInfoForAssistanceRequest;
	};

	[ProtocolStruct]
		internal struct ECPreviewDomainRequest {
			[StructField(0)]
			public int UserID;
	};

	[ProtocolStruct]
		internal struct ECPreviewDomainReply {
			[StructField(0)]
			public ECPreviewDomainResult Result;
			[StructField(1)]
			public int UserID;
			/// <summary>
			/// A whole ECDirectoryContentReply nests here as one field.
			/// </summary>
			[StructField(2)]
			public ECDirectoryContentReply Content;
	};

	/// <summary>
	/// Error is 0, so an ECPreviewDomainReply left at its default reports Error until Result is
	/// set.
	/// </summary>
	internal enum ECPreviewDomainResult {
		Error							= 0,
		Success							= 1,
	};

	[ProtocolStruct]
		internal struct ECMouseSync {
			/// <summary>
			/// Carries the same X and Y as ECMouseInput, plus a Cursor int; both use
			/// MouseMessageCode for the event kind.
			/// </summary>
			[StructField(0)]
			public MouseMessageCode MsgCode;
			[StructField(1)]
			public int X;
			[StructField(2)]
			public int Y;
			[StructField(3)]
			public int Cursor;
	};

	[ProtocolStruct]
		internal struct ECKeyInput {
			[StructField(0)]
			public bool IsDown;
			/// <summary>
			/// KeyCode is a plain int, not an enum, so any value passes through the type unchecked.
			/// </summary>
			[StructField(1)]
			public int KeyCode;
	};

	[ProtocolStruct]
		internal struct ECMouseInput {
			[StructField(0)]
			public MouseMessageCode MsgCode;
			[StructField(1)]
			public int X;
			[StructField(2)]
			public int Y;
	};

	/// <summary>
	/// Each named permission is a single bit, and the two All members are unions. RemoteAccessAll
	/// 0x0FF0 is the eight bits 0x0010 through 0x0800, and AdministratorAll 0x1F000 is the five
	/// bits 0x1000 through 0x10000. Testing (mask &amp; RemoteAccessAll) == RemoteAccessAll is true
	/// only when all eight are set. A mask of 0x00C0 (desktop read and write) fails that test but
	/// passes one against RemoteAccessDesktopRead.
	/// </summary>
	[Flags]
		internal enum ECPermissionFlag {
			None						= 0,
			Installer					= 0x0002,
			NetworkSecurity				= 0x0008,
			RemoteAccessAll				= 0x0FF0,
			RemoteAccessFileRead		= 0x0010,
			RemoteAccessFileWrite		= 0x0020,
			RemoteAccessDesktopRead		= 0x0040,
			RemoteAccessDesktopWrite	= 0x0080,
			RemoteAccessVPN				= 0x0100,
			RemoteAccessSerialAndUSB	= 0x0200,
			RemoteAccessChat			= 0x0400,
			RemoteAccessSystem			= 0x0800,
			AdministratorAll			= 0x1F000,
			AdministratorReadUsers		= 0x1000,
			AdministratorWriteUsers		= 0x2000,
			AdministratorManageFolders	= 0x4000,
			AdministratorViewStatistics	= 0x8000,
			AdministratorViewDomainLogs	= 0x10000,
	};

	/// <summary>
	/// This bit layout does not line up with ECPermissionFlag. Administrator 0x0010 is the same bit
	/// as RemoteAccessFileRead there, and FullRemoteAccess 0x0F00 covers only the VPN,
	/// SerialAndUSB, Chat and System bits. Converting between the two takes a mapping, not a cast.
	/// </summary>
	[Flags]
		internal enum ECPermissionFlagV1 {
			None						= 0,
			Administrator				= 0x0010,
			FullRemoteAccess			= 0x0F00,
	};

	/// <summary>
	/// FullRemoteAccess is the single bit 0x0004, which ECPermissionFlag leaves undefined.
	/// Installer 0x0002 and NetworkSecurity 0x0008 keep the same values as in ECPermissionFlag.
	/// </summary>
	[Flags]
		internal enum ECPermissionFlagV2 {
			None						= 0,
			Administrator				= 0x0001,
			Installer					= 0x0002,
			FullRemoteAccess			= 0x0004,
			NetworkSecurity				= 0x0008,
	};

	/// <summary>
	/// Matches ECPermissionFlag bit for bit from 0x0002 to 0x0800, with RemoteAccessSerial taking
	/// the value of RemoteAccessSerialAndUSB. It adds Administrator at 0x0001 and has no bits above
	/// 0x0800.
	/// </summary>
	[Flags]
		internal enum ECPermissionFlagV3 {
			None						= 0,
			Administrator				= 0x0001,
			Installer					= 0x0002,
			NetworkSecurity				= 0x0008,
			RemoteAccessAll				= 0x0FF0,
			RemoteAccessFileRead		= 0x0010,
			RemoteAccessFileWrite		= 0x0020,
			RemoteAccessDesktopRead		= 0x0040,
			RemoteAccessDesktopWrite	= 0x0080,
			RemoteAccessVPN				= 0x0100,
			RemoteAccessSerial			= 0x0200,
			RemoteAccessChat			= 0x0400,
			RemoteAccessSystem			= 0x0800,
	};

	[ProtocolStruct]
		internal struct ECPermissionRequest {
			[StructField(0)]
			public int FolderID;
	};

	[ProtocolStruct]
		internal struct ECPermissionInfo {
			[StructField(0)]
			public int ID;
			[StructField(1)]
			public int UserID;
			[StructField(2)]
			public int GroupID;
			[StructField(3)]
			public string Name;
			/// <summary>
			/// Allow and deny are both full ECPermissionFlag sets, so one entry can name the same
			/// bit in each; this type does not decide how such an overlap resolves.
			/// </summary>
			[StructField(4)]
			public ECPermissionFlag AllowMask;
			[StructField(5)]
			public ECPermissionFlag DenyMask;
			[StructField(6)]
			public bool Inherited;
	};

	[ProtocolStruct]
		internal struct ECPermissionReply {
			[StructField(0)]
			public int FolderID;
			/// <summary>
			/// An untyped ArrayList; ECPermissionReplyV2 uses a typed
			/// List&lt;ECPermissionInfoV2&gt; at index 2 instead.
			/// </summary>
			[StructField(1)]
			public ArrayList List;
	};

	[ProtocolStruct]
		internal struct ECProcessList {
			/// <summary>
			/// Untyped ArrayList, so the element type is not enforced here.
			/// </summary>
			[StructField(0)]
			public ArrayList List;
	};

	[ProtocolStruct]
		internal struct ECProcessInfo {
			[StructField(0)]
			public string Name;
			[StructField(1)]
			public int ID;
			[StructField(2)]
			public int CPU;
			[StructField(3)]
			public int Memory;
	};

	[ProtocolStruct]
		internal struct ECKillProcess {
			[StructField(0)]
			public int ID;
	};

	[ProtocolStruct]
		internal struct ECMemoryStatus {
			/// <summary>
			/// All four values are 32-bit unsigned, so each must fit 0 to 4,294,967,295 in whatever
			/// unit the sender uses; counted in bytes, that caps each one just under 4 GiB.
			/// </summary>
			[StructField(0)]
			public uint MemoryTotal;
			[StructField(1)]
			public uint MemoryAvailable;
			[StructField(2)]
			public uint DiskTotal;
			[StructField(3)]
			public uint DiskAvailable;
	};

	[ProtocolStruct]
		internal struct ECNewUser {
			[StructField(0)]
			public int GroupID;
	};

	[ProtocolStruct]
		internal struct ECNewGroup {
			[StructField(0)]
			public int GroupID;
	};

	[ProtocolStruct]
		internal struct ECNotifyDeviceStatus {
			/// <summary>
			/// ECNotifyDeviceStatusV2 repeats indices 0 to 11 and appends LastLoginTime and
			/// LastLogOffTime at 12 and 13.
			/// </summary>
			[StructField(0)]
			public string Name;
			[StructField(1)]
			public int ID;
			[StructField(2)]
			public byte[] DeviceID;
			[StructField(3)]
			public uint ProtocolVersion;
			[StructField(4)]
			public uint ProtocolFlags;
			[StructField(5)]
			public uint ClientVersion;
			[StructField(6)]
			public string PublicIP;
			[StructField(7)]
			public string PrivateIP;
			[StructField(8)]
			public string PrivateBridgeIP;
			[StructField(9)]
			public string PrivateWANIP;
			[StructField(10)]
			public ECLicenseType LicenseType;
	        [StructField(11)]
	        public bool IsOnline;
	};

	[ProtocolStruct]
		internal struct ECNotifyClientDomainUpdate {
			/// <summary>
			/// Notify messages identify devices by a GUID byte array, while requests such as
			/// ECMoveDeviceRequest use an int DeviceID.
			/// </summary>
			[StructField(0)]
			public byte[] GUID;
			[StructField(1)]
			public int DomainID;
	};

	[ProtocolStruct]
		internal struct ECNotifyDeviceLicenseUpdate {
			[StructField(0)]
			public byte[] GUID;
			[StructField(1)]
			public int LicenseID;
			[StructField(2)]
			public ECLicenseType LicenseType;
			[StructField(3)]
			public string SerialNumber;
			[StructField(4)]
			public ECNotifyDeviceLicenseUpdateAction Action;
	};

	/// <summary>
	/// Update is 0, so an Action left at its default means Update, not Remove.
	/// </summary>
	internal enum ECNotifyDeviceLicenseUpdateAction {
		Update							= 0,
		Remove							= 1,
	};

	[ProtocolStruct]
		internal struct ECNotifyAnonymousPasswordChange {
			[StructField(0)]
			public byte[] GUID;
			/// <summary>
			/// A whole ECAnonymousPasswordChangeReply nests here as one field beside the GUID.
			/// </summary>
			[StructField(1)]
			public ECAnonymousPasswordChangeReply AnonymousPasswordChange;
	};

	[ProtocolStruct]
		internal struct ECNotifyRuntimeFocus {
			[StructField(0)]
			public bool focusOnRuntime;
	};

	[ProtocolStruct]
		internal struct ECRegisterLicenseSNRequest {
			/// <summary>
			/// ECRegisterLicenseSNReply repeats DeviceID and SN at the same indices.
			/// ECRegisterMultiLicenseSNRequest keeps DeviceID but takes a List&lt;string&gt; of
			/// serial numbers at index 1.
			/// </summary>
			[StructField(0)]
			public byte[] DeviceID;
			[StructField(1)]
			public string SN;
	};

	[ProtocolStruct]
		internal struct ECRegisterLicenseSNReply {
			[StructField(0)]
			public byte[] DeviceID;
			[StructField(1)]
			public string SN;
			/// <summary>
			/// Result is a raw int while ErrorCode is a RegisterDeviceLicenseSNResult; the two are
			/// separate fields at separate indices.
			/// </summary>
			[StructField(2)]
			public int Result;
			[StructField(3)]
			public int LicenseAvailableReassignCount;
			[StructField(4)]
			public RegisterDeviceLicenseSNResult ErrorCode;
	};

	[ProtocolStruct]
		internal struct ECRegisterMultiLicenseSNRequest {
			[StructField(0)]
			public byte[] DeviceID;
			[StructField(1)]
			public List<string> SerialNumbers;
	};

	[ProtocolStruct]
	internal struct ECRegisterDomainLicenseRequest {
		[StructField(0)]
		public string NewSerialNumber;
		[StructField(1)]
		public string OldSerialNumber;
	};

	[ProtocolStruct]
	internal struct ECJoinUserGroupRequest {
		[StructField(0)]
		public int UserID;
		[StructField(1)]
		public int GroupID;
	};

	[ProtocolStruct]
		internal struct ECJoinUserGroupReply {
			/// <summary>
			/// Repeats the request's UserID and GroupID at the same indices and adds an int Result
			/// at 2.
			/// </summary>
			[StructField(0)]
			public int UserID;
			[StructField(1)]
			public int GroupID;
			[StructField(2)]
			public int Result;
	};

	[ProtocolStruct]
		internal struct ECNotifyStatusToRemoteSupervisors {
			/// <summary>
			/// Wraps a full ECNotifyDeviceStatusV2 as one field, so its fourteen fields travel
			/// nested inside this message, with DomainID beside them.
			/// </summary>
			[StructField(0)]
			public ECNotifyDeviceStatusV2 DeviceInfo;
			[StructField(1)]
			public int DomainID;
	};

	[ProtocolStruct]
		internal struct ECNotifyDeviceStatusV2 {
			[StructField(0)]
			public string Name;
			[StructField(1)]
			public int ID;
			[StructField(2)]
			public byte[] DeviceID;
			[StructField(3)]
			public uint ProtocolVersion;
			[StructField(4)]
			public uint ProtocolFlags;
			[StructField(5)]
			public uint ClientVersion;
			[StructField(6)]
			public string PublicIP;
			[StructField(7)]
			public string PrivateIP;
			[StructField(8)]
			public string PrivateBridgeIP;
			[StructField(9)]
			public string PrivateWANIP;
			[StructField(10)]
			public ECLicenseType LicenseType;
			[StructField(11)]
			public bool IsOnline;
			/// <summary>
			/// Uses MyDateTimeOffset, as ECMachineInfo does for the same names at indices 31 and
			/// 32.
			/// </summary>
			[StructField(12)]
			public MyDateTimeOffset LastLoginTime;
			[StructField(13)]
			public MyDateTimeOffset LastLogOffTime;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountRequest {
			/// <summary>
			/// The V2 pair does not append to this one. The request swaps DeviceID for anonymous
			/// credentials and a FolderID. The reply puts AnonymousID at index 1, where Result was,
			/// and moves Result to index 3 as a RegisterDeviceAccountResult.
			/// </summary>
			[StructField(0)]
			public byte[] DeviceID;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountReply {
			[StructField(0)]
			public byte[] DeviceID;
			[StructField(1)]
			public int Result;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountRequestV2 {
			[StructField(0)]
			public String AnonymousID;
			[StructField(1)]
			public String AnonymousPassword;
			[StructField(2)]
			public int FolderID;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountReplyV2 {
			[StructField(0)]
			public byte[] DeviceID;
			[StructField(1)]
			public String AnonymousID;
			[StructField(2)]
			public String AnonymousPassword;
			[StructField(3)]
			public RegisterDeviceAccountResult Result;
			[StructField(4)]
			public String name;
			[StructField(5)]
			public int ID;
			[StructField(6)]
			public int FolderID;
			/// <summary>
			/// Held as an int, not a flag enum. Casting it gives different meanings to the same
			/// bits: 0x0010 is RemoteAccessFileRead in ECPermissionFlag but Administrator in
			/// ECPermissionFlagV1.
			/// </summary>
			[StructField(7)]
			public int PermissionMask;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountNotify {
			/// <summary>
			/// Carries the anonymous credentials, DomainID and two flags that ECRegisterDeviceReply
			/// also holds, but at different indices (4, 5, 6, 15 and 18 there).
			/// </summary>
			[StructField(0)]
			public String AnonymousID;
			[StructField(1)]
			public String AnonymousPassword;
			[StructField(2)]
			public int DomainID;
			[StructField(3)]
			public bool ConnectionLogEnabled;
			[StructField(4)]
			public bool RequireInfoForAssistanceRequest;
	};

	[ProtocolStruct]
		internal struct ECRegisterDeviceAccountServerNotification {
			[StructField(0)]
			public byte[] GUID;
			[StructField(1)]
			public int DomainID;
			[StructField(2)]
			public string DomainName;
	};

	[ProtocolStruct]
		internal struct ECMachineInfo {
			/// <summary>
			/// ECMachineDetails repeats indices 0 to 41 with the same names and types. After that
			/// they diverge: FirmwareVersion is 42 here but 45 there, where index 42 is Address.
			/// </summary>
			[StructField(0)]
			public int ID;
			[StructField(1)]
			public string Name;
			[StructField(2)]
			public int FolderID;
			[StructField(3)]
			public int DomainID;
			[StructField(4)]
			public byte[] GUID;
			[StructField(5)]
			public byte[] HWID;
			[StructField(6)]
			public int LicenseID;
			[StructField(7)]
			public int ProtocolVersion;
			[StructField(8)]
			public int ProtocolFlags;
			[StructField(9)]
			public int ClientVersion;
			[StructField(10)]
			public string PublicIP;
			[StructField(11)]
			public string PrivateIP;
			[StructField(12)]
			public string PrivateWANIP;
			[StructField(13)]
			public string PrivateBridgeIP;
			[StructField(14)]
			public int OSPlatform;
			[StructField(15)]
			public int OSMajor;
			[StructField(16)]
			public int OSMinor;
			[StructField(17)]
			public int OSBuild;
			[StructField(18)]
			public int OSServicePack;
			[StructField(19)]
			public int OSSuiteMask;
			[StructField(20)]
			public int OEMID;
			[StructField(21)]
			public DateTime OldDomainRegistrationTime; // Now using DomainRegistrationTime
			[StructField(22)]
			public DateTime OldCreationTime; // Now using CreationTime
			[StructField(23)]
			public int SystemFamily;
			[StructField(24)]
			public byte[] MACAddress;
			[StructField(25)]
			public int ClientBrandID;
			[StructField(26)]
			public int TagSoftwareLicense;
			[StructField(27)]
			public bool IsOnline;
			[StructField(28)]
			public ECLicenseType LicenseType;
			/// <summary>
			/// A plain int, read under the same bit-layout caveats as the PermissionMask in
			/// ECRegisterDeviceAccountReplyV2.
			/// </summary>
			[StructField(29)]
			public int PermissionMask;
			[StructField(30)]
			public String SerialNumber;
			[StructField(31)]
			public MyDateTimeOffset LastLoginTime;
			[StructField(32)]
			public MyDateTimeOffset LastLogOffTime;
			[StructField(33)]
			public bool DontInheritFirewallPolicies;
			[StructField(34)]
			public ECFirewallAction DefaultFirewallAction;
			[StructField(35)]
			public MyDateTimeOffset DomainRegistrationTime;
			[StructField(36)]
			public MyDateTimeOffset CreationTime;
			[StructField(37)]
			public String Notes;
			[StructField(38)]
			public int CPUArchitecture;
			[StructField(39)]
			public int UpdateStatus;
			[StructField(40)]
			public int LicenseAvailableReassignCount;
                        /// <summary>
                        /// A typed list of ECLicenseInfo, alongside the single LicenseType and
                        /// SerialNumber fields above.
                        /// </summary>
                        [StructField(41)]
                        public List<ECLicenseInfo> Licenses;
                        [StructField(42)]
                        public long FirmwareVersion;
	        /// <summary>
	        /// Index 43 here but 49 in ECMachineDetails, which also carries the other
	        /// assistance-request fields.
	        /// </summary>
	        [StructField(43)]
	        public MyDateTimeOffset RequestAssistanceDateOpen;
	};

	[ProtocolStruct]
		internal struct ECMachineDetailsRequest {
			[StructField(0)]
			public int MachineID;
	};


	[ProtocolStruct]
		internal struct ECMachineDetails {
			[StructField(0)]
			public int ID;
			[StructField(1)]
			public string Name;
			[StructField(2)]
			public int FolderID;
			[StructField(3)]
			public int DomainID;
			[StructField(4)]
			public byte[] GUID;
			[StructField(5)]
			public byte[] HWID;
			[StructField(6)]
			public int LicenseID;
			[StructField(7)]
			public int ProtocolVersion;
			[StructField(8)]
			public int ProtocolFlags;
			[StructField(9)]
			public int ClientVersion;
			[StructField(10)]
			public string PublicIP;
			[StructField(11)]
			public string PrivateIP;
			[StructField(12)]
			public string PrivateWANIP;
			[StructField(13)]
			public string PrivateBridgeIP;
			[StructField(14)]
			public int OSPlatform;
			[StructField(15)]
			public int OSMajor;
			[StructField(16)]
			public int OSMinor;
			[StructField(17)]
			public int OSBuild;
			[StructField(18)]
			public int OSServicePack;
			[StructField(19)]
			public int OSSuiteMask;
			[StructField(20)]
			public int OEMID;
			[StructField(21)]
			public DateTime OldDomainRegistrationTime; // Now using DomainRegistrationTime
			[StructField(22)]
			public DateTime OldCreationTime; // Now using CreationTime 
			[StructField(23)]
			public int SystemFamily;
			[StructField(24)]
			public byte[] MACAddress;
			[StructField(25)]
			public int ClientBrandID;
			[StructField(26)]
			public int TagSoftwareLicense;
			[StructField(27)]
			public bool IsOnline;
			[StructField(28)]
			public ECLicenseType LicenseType;
			[StructField(29)]
			public int PermissionMask;
			[StructField(30)]
			public String SerialNumber;
			[StructField(31)]
			public MyDateTimeOffset LastLoginTime;
			[StructField(32)]
			public MyDateTimeOffset LastLogOffTime;
			[StructField(33)]
			public bool DontInheritFirewallPolicies;
			[StructField(34)]
			public ECFirewallAction DefaultFirewallAction;
			[StructField(35)]
			public MyDateTimeOffset DomainRegistrationTime;
			[StructField(36)]
			public MyDateTimeOffset CreationTime;
			[StructField(37)]
			public String Notes;
			[StructField(38)]
			public int CPUArchitecture;
			[StructField(39)]
			public int UpdateStatus;
			[StructField(40)]
			public int LicenseAvailableReassignCount;
			[StructField(41)]
			public List<ECLicenseInfo> Licenses;
			/// <summary>
			/// From here on, ECMachineDetails carries fields that ECMachineInfo lacks: address,
			/// coordinates, runtime authorization and the assistance-request set. FirmwareVersion
			/// comes at 45 rather than 42.
			/// </summary>
			[StructField(42)]
			public String Address;
			/// <summary>
			/// Latitude and Longitude are ints, as in ECMachineGeolocationInfo, so the type holds
			/// whole numbers only.
			/// </summary>
			[StructField(43)]
			public int Latitude;
			[StructField(44)]
			public int Longitude;
			[StructField(45)]
			public long FirmwareVersion;
			[StructField(46)]
			public bool RuntimeRequireUserAuthorization;
			[StructField(47)]
			public bool CanRequestAssistance;
			/// <summary>
			/// A plain DateTime, while the neighbouring RequestAssistanceDateOpen is a
			/// MyDateTimeOffset; the two need separate handling.
			/// </summary>
			[StructField(48)]
			public DateTime RequestAssistanceExpirationDate;
	                [StructField(49)]
	                public MyDateTimeOffset RequestAssistanceDateOpen;
			[StructField(50)]
			public String RequestAssistanceName;
			[StructField(51)]
			public String RequestAssistanceContactInformation;
			[StructField(52)]
			public String RequestAssistanceDescription;
	};

	[ProtocolStruct]
		internal struct ECMachinesGeolocationReply {
			[StructField(0)]
			public MachinesGeolocationReplyResultCode ResultCode;
			/// <summary>
			/// A typed list; each element is an ECMachineGeolocationInfo keyed by a GUID byte array
			/// rather than an int id.
			/// </summary>
			[StructField(1)]
			public List<ECMachineGeolocationInfo> Machines;
	};

	[ProtocolStruct]
		internal struct ECMachineGeolocationInfo {
			[StructField(0)]
			public byte[] GUID;
			[StructField(1)]
			public String Name;
			[StructField(2)]
			public int Latitude;
			[StructField(3)]
			public int Longitude;
			[StructField(4)]
			public String ISP;
			[StructField(5)]
			public String Address;
	};

	[ProtocolStruct]
		internal struct ECMoveDeviceRequest {
			/// <summary>
			/// Each move request pairs the id being moved with NewFolderID at indices 0 and 1;
			/// ECMoveFirewallPolicyRequest reverses that order.
			/// </summary>
			[StructField(0)]
			public int DeviceID;
			[StructField(1)]
			public int NewFolderID;
	};

	[ProtocolStruct]
		internal struct ECMoveFolderRequest {
			[StructField(0)]
			public int FolderID;
			[StructField(1)]
			public int NewFolderID;
	};

	[ProtocolStruct]
		internal struct ECMoveGroupRequest {
			[StructField(0)]
			public int GroupID;
			[StructField(1)]
			public int NewFolderID;
	};

	[ProtocolStruct]
		internal struct ECMoveUserRequest {
			[StructField(0)]
			public int UserID;
			[StructField(1)]
			public int NewFolderID;
	};

	[ProtocolStruct]
		internal struct ECMoveDeviceReply {
			/// <summary>
			/// The four move replies share one layout: the moved id, the original and new folder,
			/// an int Result, then the id, type and name of a blocking entity at indices 4 to 6.
			/// ECMoveFirewallPolicyReply has the same fields but puts Result first and the policy
			/// id at 3.
			/// </summary>
			[StructField(0)]
			public int DeviceID;
			[StructField(1)]
			public int OriFolderID;
			[StructField(2)]
			public int NewFolderID;
			[StructField(3)]
			public int Result;
			[StructField(4)]
			public int BlockingEntityID;
			[StructField(5)]
			public ECEntityType BlockingEntityType;
			[StructField(6)]
			public string BlockingEntityName;
	};

	[ProtocolStruct]
		internal struct ECMoveFolderReply {
			[StructField(0)]
			public int FolderID;
			[StructField(1)]
			public int OriFolderID;
			[StructField(2)]
			public int NewFolderID;
			[StructField(3)]
			public int Result;
			[StructField(4)]
			public int BlockingEntityID;
			[StructField(5)]
			public ECEntityType BlockingEntityType;
			[StructField(6)]
			public string BlockingEntityName;
	};

	[ProtocolStruct]
		internal struct ECMoveGroupReply {
			[StructField(0)]
			public int GroupID;
			[StructField(1)]
			public int OriFolderID;
			[StructField(2)]
			public int NewFolderID;
			[StructField(3)]
			public int Result;
			[StructField(4)]
			public int BlockingEntityID;
			[StructField(5)]
			public ECEntityType BlockingEntityType;
			[StructField(6)]
			public string BlockingEntityName;
	};

	[ProtocolStruct]
		internal struct ECMoveUserReply {
			[StructField(0)]
			public int UserID;
			[StructField(1)]
			public int OriFolderID;
			[StructField(2)]
			public int NewFolderID;
			[StructField(3)]
			public int Result;
			[StructField(4)]
			public int BlockingEntityID;
			[StructField(5)]
			public ECEntityType BlockingEntityType;
			[StructField(6)]
			public string BlockingEntityName;
	};

	/// <summary>
	/// Has no explicit values, so Folder is 0, Device 1, Group 2 and User 3; reordering the names
	/// changes every value after the moved one.
	/// </summary>
	internal enum ECItemTypeEnum { Folder, Device, Group, User };

	//
	// Structs
	//
	[ProtocolStruct]
		internal struct ECInteger {
			[StructField(0)]
			public int Param;
	};

	/// <summary>
	/// Sequential layout keeps the declared order: 2-byte family, 2-byte port, 4-byte address and 8
	/// padding bytes. That is 16 bytes in all, with the ulong at offset 8 needing no padding, the
	/// size of the native sockaddr_in. In the native form, port and address are in network byte
	/// order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
		internal struct sockaddr_in {
			/// <summary>
			/// Two bytes, as in the native layout; the value is an AddressFamily.
			/// </summary>
			public ushort sin_family;
			public ushort sin_port;
			public uint sin_addr;
			/// <summary>
			/// Bytes the native structure expects to be zero; a default-initialized struct already
			/// has them at zero.
			/// </summary>
			public ulong sin_zero;
	};

	[ProtocolStruct]
		internal struct ECLicenseInfo {
			/// <summary>
			/// ECMachineInfo and ECMachineDetails each carry a List of these at index 41.
			/// </summary>
			[StructField(0)]
			public ECLicenseType Type;
			[StructField(1)]
			public String SerialNumber;
			[StructField(2)]
			public int AvailableReassignCount;
			[StructField(3)]
			public DateTime ExpirationDate;
	}

	/// <summary>
	/// Values fall into numbered bands: 0 to 7 for the basic tiers, 100 and 101 for Expired and
	/// WrongOEM, 501 for RelayServer, 1001 to 1018 and 1100 for the domain, mobile, geolocation and
	/// UBIQUITYX names, 1500s for UniQloud runtime and 1600s for UniQloud domain and storage.
	/// Undefined is 0, so a default field reads as Undefined. Because every value is explicit,
	/// adding a member does not shift existing ones.
	/// </summary>
	internal enum ECLicenseType {
		Undefined							= 0,
		Free								= 1,
		Pro									= 2,
		Basic								= 3,
		ProDemo								= 4,
		BasicDemo							= 5,
		Pro20								= 6,
		ProR								= 7,
		Expired								= 100,
		WrongOEM							= 101,
		RelayServer							= 501,
		DomainMultiAccessSingleEntity		= 1001,
		DomainSingleAccessSingleEntity		= 1002,
		DomainMultiAccessMultiEntity		= 1003,
		DomainBasicConcurrentRuntimeAccess2	= 1004,
		VPNMobile							= 1005,
		Geolocation							= 1006,
		DomainBasicConcurrentRuntimeAccess5	= 1007,
		DomainBasicConcurrentRuntimeAccess15	= 1008,
		ARMobile2							= 1009,
		ARMobile5							= 1010,
		ARMobile10							= 1011,
		UBIQUITYXLite						= 1012,
		UBIQUITYXConnectivityServiceS		= 1013,
		UBIQUITYXConnectivityServiceM		= 1014,
		UBIQUITYXConnectivityServiceL		= 1015,
		UBIQUITYXConnectivityServiceUNL		= 1016,
		UBIQUITYXDemo						= 1017,
		UBIQUITYXConnectivityServiceXS		= 1018,
		GenericDomainLicense				= 1100,
		UniQloudRuntime						= 1500,
		UniQloudRuntimeDemo					= 1501,
		UniQloudDomain						= 1601,
		UniQloudStorage50					= 1602,
		UniQloudStorage100					= 1603,
		UniQloudStorage200					= 1604,
		UniQloudStorage500					= 1605,
	};

	[ProtocolStruct]
		internal struct ECLoginSecondFactorRequest
	{
        [StructField(0)]
		public String SecurityCode;
	}

	[ProtocolStruct]
		internal struct ECLoginSecondFactorReply
	{
		[StructField(0)]
		public ECLoginSecondFactorReplyCode Result;
		[StructField(1)]
		public byte[] AuthenticationToken;
		/// <summary>
		/// Counted in seconds, so 3600 means the token is to be renewed after one hour.
		/// </summary>
		[StructField(2)]
		public int AuthenticationTokenRenewInSeconds;
	}

	/// <summary>
	/// GenericError is 0, so a reply whose Result is never set reads as an error rather than
	/// Success.
	/// </summary>
	internal enum ECLoginSecondFactorReplyCode
	{
		GenericError							= 0,
		Success									= 1,
		Unauthorized							= 2,
		InvalidCode								= 3,
		UserMustChangePassword					= 4,
		PasswordNotCompliantWithStrengthPolicy	= 5,
	}

	[ProtocolStruct]
		internal struct ECImportFirewallPolicyInGlobalDomainRequest
	{
		[StructField(0)]
		public int FirewallPolicyID;
		/// <summary>
		/// One int id paired with the ECEntityType at index 2 that says which kind of entity it
		/// names.
		/// </summary>
		[StructField(1)]
		public int FolderOrMachineID;
		[StructField(2)]
		public ECEntityType FolderOrMachineType;
	}

	[ProtocolStruct]
		internal struct ECMoveFirewallPolicyRequest
	{
		[StructField(0)]
		public int NewFolderID;
		[StructField(1)]
		public int FirewallPolicyID;
	}

	[ProtocolStruct]
		internal struct ECMoveFirewallPolicyReply
	{
		[StructField(0)]
		public int Result;
		[StructField(1)]
		public int OriFolderID;
		[StructField(2)]
		public int NewFolderID;
		[StructField(3)]
		public int FirewallPolicyID;
		[StructField(4)]
		public int BlockingEntityID;
		[StructField(5)]
		public ECEntityType BlockingEntityType;
		[StructField(6)]
		public string BlockingEntityName;
	}

	[ProtocolStruct]
		internal struct ECLogConnectionOperation
	{
        [StructField(0)]
		public int ConnectionID;
		[StructField(1)]
		public ConnectionLogsOperation Operation;
		[StructField(2)]
		public MyDateTimeOffset Timestamp;
		/// <summary>
		/// An ordered list of strings; nothing in the type ties its length to Operation.
		/// </summary>
		[StructField(3)]
		public List<string> TemplateParameters;
	}

	[ProtocolStruct]
		internal struct ECPermissionInfoV2 {
			/// <summary>
			/// Keeps indices 0 to 6 of ECPermissionInfo unchanged and appends LockedMask at 7 as a
			/// third ECPermissionFlag set.
			/// </summary>
			[StructField(0)]
			public int ID;
			[StructField(1)]
			public int UserID;
			[StructField(2)]
			public int GroupID;
			[StructField(3)]
			public string Name;
			[StructField(4)]
			public ECPermissionFlag AllowMask;
			[StructField(5)]
			public ECPermissionFlag DenyMask;
			[StructField(6)]
			public bool Inherited;
			[StructField(7)]
			public ECPermissionFlag LockedMask;
	}

	[ProtocolStruct]
		internal struct ECPermissionRequestV2 {
			/// <summary>
			/// Adds DeviceID at index 1 to the FolderID of ECPermissionRequest; ECPermissionReplyV2
			/// repeats both ids ahead of its typed list.
			/// </summary>
			[StructField(0)]
			public int FolderID;
			[StructField(1)]
			public int DeviceID;
	};

	[ProtocolStruct]
		internal struct ECPermissionReplyV2 {
			[StructField(0)]
			public int FolderID;
			[StructField(1)]
			public int DeviceID;
			[StructField(2)]
			public List<ECPermissionInfoV2> permissions;
	}
}
