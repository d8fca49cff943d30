/*
 * Defines the numeric vocabulary and record layouts exchanged between endpoints. MessageType
 * numbers each server and peer transaction, the result and status enums supply the codes those
 * transactions carry, and the ProtocolStruct types describe field-indexed records for ND
 * exchanges, licenses and USB ports. A second block in the Runtime namespace adds IPCMessageHeader
 * and the IPC payload records used alongside IPCMessageType. The numbers, not the names, are what
 * endpoints compare, as the EditDomainReply note states, so reordering or inserting members
 * mid-list changes the codes of existing names. Each field's StructField index is given explicitly
 * rather than taken from its position.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Each message id represent a transaction between 2 endpoints
	/// </summary>
	enum  MessageType {
		/// <summary>
		/// Values are explicit and sparse: 3, 6 to 12, 21, 24, 25, 28, 33, 34 and 64 to 71 among
		/// others have no member. Casting such a received int still yields a MessageType, but
		/// Enum.IsDefined returns false for it and ToString prints the digits.
		/// </summary>
		RegisterDeviceAgent=1,
		RegisterSupervisor=2,
		NetworkControl=4,
		ConnectReply=5,
		//message subsystem
		RegisterRedirect=13,
		RedirectConnected=14,
		RedirectDisconnected=15,
		RedirectSend=16,
		RedirectReceive=17,
		DeviceListRequest=18,
		DeviceListReply=19,
		RemoveRedirect=20,
		//deskshare subsystem
		MouseInput=22,
		KeyInput=23,
		RequestPublicIP=26,
		ReplyPublicIP=27,
		RequestFolderContent=29,
		ReplyFolderContent=30,
		Disconnect=31,
		DisconnectReply=32,
		RegisterDeviceReply=35,
		RegisterSupervisorReply=36,
		RequestScreenRefresh=37,
		ReplyScreenRefresh=38,
		ScreenRefresh=39,
		ScreenRefreshNotify=40,
		RequestProcessList=41,
		ReplyProcessList=42,
		RequestMemoryStatus=43,
		ReplyMemoryStatus=44,
		RequestSystemInfo=45,
		ReplySystemInfo=46,
		Reboot=47,
		SendFile=48,
		SendFileReply=49,
		DeleteFile=50,
		//user manager
		GroupListRequest=51,
		GroupListReply=52,
		UserListRequest=53,
		UserListReply=54,
		DeleteUser=55,
		DeleteGroup=56,
		NewUser=57,
		NewGroup=58,
		EditUser=59,
		EditGroup=60,
		RenameFile=61,
		FileCopyRequest=62,
		FileCopyReply=63,
		BeginNATTraversal=72,
		VPNNotify=73,
		RegisterSecondaryChannel=74,
		SerialNotify=75,
		ChatMessage=76,
		RegisterDeviceAccountRequest=79,
		RegisterDeviceAccountReply=81,
		UnregisterDeviceAccountRequest=82,
		UnregisterDeviceAccountReply=83,
		Connect1=84,
		Connect2=85,
		EditDeviceRequest=86,
		EditDeviceReply=87,
		RegisterLicenseSNRequest=88,
		RegisterLicenseSNReply=89,
		RegisterDeviceAccountNotify=90,
		DeregisterLicenseSNRequest=91,
		DeregisterLicenseSNReply=92,
		UpdateIP=93,
		ChangePasswordRequest=94,
		ChangePasswordReply=95,
		CreateAccountRequest=96,
		CreateAccountReply=97,
		KillProcess=98,
		ExecuteCommand=99,
		DirectoryListRequest=100,
		DirectoryListReply=101,
		CreateFolderRequest=102,
		CreateFolderReply=103,
		DeleteFolderRequest=104,
		DeleteFolderReply=105,
		CreateUserRequest=106,
		CreateUserReply=107,
		DeleteUserRequest=108,
		DeleteUserReply=109,
		MoveUserRequest=110,
		MoveUserReply=111,
		EditUserRequest=112,
        EditUserReply=113,
        JoinUserGroupRequest=114,
        JoinUserGroupReply=115,
        EditFolderRequest=116,
        EditFolderReply=117,
        PermissionRequest=118,
        PermissionReply=119,
        AllUserGroupsRequest=120,
        AllUserGroupsReply=121,
        AddPermissionRequest=122,
        AddPermissionReply=123,
        CreateGroupRequest=124,
        CreateGroupReply=125,
        MoveGroupRequest=126,
        MoveGroupReply=127,
        DeleteGroupRequest=128,
        DeleteGroupReply=129,
        RemoveUserFromGroupRequest=130,
        RemoveUserFromGroupReply=131,
        EditGroupRequest=132,
        EditGroupReply=133,
        RemovePermissionRequest=134,
        RemovePermissionReply=135,
        EditPermissionRequest=136,
        EditPermissionReply=137,
        MoveDeviceRequest=138,
        MoveDeviceReply=139,
        CreateDomainRequest=140,
		CreateDomainReply=141,
		/// <summary>
		/// Each V2 member takes a new number instead of reusing the old one (UpdateIP is 93,
		/// UpdateIPV2 is 142), so both forms stay distinct values.
		/// </summary>
		UpdateIPV2=142,
        DeleteDeviceRequest=143,
		DeleteDeviceReply=144,
		RegisterDeviceAccountRequestV2=145,
		RegisterDeviceAccountReplyV2=146,
		CreateDomainRequestV2=147,
		CreateDomainReplyV2=148,
		AnonymousPasswordChangeRequest=149,
		AnonymousPasswordChangeReply=150,
		/// <summary>
		/// The six ping and pong members 151 to 156 are contiguous so that PingFirst and PingLast
		/// can bound them.
		/// </summary>
		ServerSupervisorPing=151,
		SupervisorServerPong=152,
		ServerDevicePing=153,
		DeviceServerPong=154,
		PeerPing=155,
		PeerPong=156,
        /// <summary>
        /// These are aliases, not new numbers: PingFirst equals 151 and PingLast 156, so a test
        /// like value &gt;= PingFirst &amp;&amp; value &lt;= PingLast covers exactly the six
        /// members above. A new ping member must fall inside that range or PingLast must move.
        /// ToString on 151 or 156 may return either of the two names that share the value.
        /// </summary>
        PingFirst=ServerSupervisorPing,
        PingLast=PeerPong,
		/// <summary>
		/// Numbering resumes at 157, right after PingLast's 156.
		/// </summary>
		NotifyDeviceStatus=157,
		RequestScreenRefreshV2=158, //add version and scale support
		ScreenRefreshV2=159, //add version and scale support
		ReplyScreenRefreshV2=160,
		SendCAD=161,
		/// <summary>
		/// EditDomainRequest and EditDomainReply both equal 162, so they are a single value. A
		/// switch cannot list both as separate case labels, a received 162 compares equal to either
		/// name, and ToString may print either one.
		/// </summary>
		EditDomainRequest=162,
		EditDomainReply=162,//dont' modify this, server check number
		DomainPropertiesRequest=163,
		DomainPropertiesReply=164,
		DeviceInfoRequest=165,
        DeviceInfoReply=166,
        ServerMessage=167,
        ConnectionsRequest=168,
        ConnectionsReply=169,
        /// <summary>
        /// No member uses 170, and 176 to 179 are skipped after BlobIDReply.
        /// </summary>
        FilterRemoteInput=171,
        MouseInputSync=172,
        P2PMessage=173,
        BlobIDRequest=174,
        BlobIDReply=175,
        RuntimeControlCenterMessage=180,
        DeviceRegistrationInfo=181,
        SendFileNotify=182,
        DomainActivateRequest=183,
        DomainActivateReply=184,
        SerialNotifyV2=185,
        DeliverCrashLog=186,
        GenerateRuntimeIndentityRequest=187,
        GenerateRuntimeIndentityReply=188,
        GenerateRuntimeDomainIdentityRequest=189,
        GenerateRuntimeDomainIdentityReply=190,
        UserInfoRequest=191,
        UserInfoReply=192,
        DeregisterDomainLicenseRequest=193,
        DeregisterDomainReply=194,
        /// <summary>
        /// Alias defined by reference to DirectoryContentRequest, which C# allows even though that
        /// member is declared on the next line. It therefore equals 195 and follows that member if
        /// its value ever changes.
        /// </summary>
        PayloadV2First=DirectoryContentRequest,
        DirectoryContentRequest=195,
        DirectoryContentReply=196,
        PermissionRequestV2=197,
        PermissionReplyV2=198,
        GetMachineDetailsRequest=199,
        GetMachineDetailsReply=200,
        GetUserInfoRequestV2=201,
        GetUserInfoReplyV2=202,
        GetGroupInfoRequest=203,
        GetGroupInfoReply=204,
        GetGroupUsersRequest=205,
        GetGroupUsersReply=206,
        GetUserGroupsRequest=207,
        GetUserGroupsReply=208,
        MoveFolderRequest=209,
        MoveFolderReply=210,
        GetPHMIWebPagesListRequest=211,
        GetPHMIWebPagesListReply=212,
        GetPHMILogListRequest=213,
        GetPHMILogListReply=214,
        ExportPHMILogsRequest=215,
        ExportPHMILogsReply=216,
        FirewallEntriesRequest=217,
        FirewallEntriesReply=218,
        CreateFirewallPolicyRequest=219,
        CreateFirewallPolicyReply=220,
        DeleteFirewallPolicyRequest=221,
        DeleteFirewallPolicyReply=222,
        EditFirewallPolicyRequest=223,
        EditFirewallPolicyReply=224,
        CreateFirewallRuleRequest=225,
        CreateFirewallRuleReply=226,
        GetFirewallPolicyRulesRequest=227,
        GetFirewallPolicyRulesReply=228,
        DeleteFirewallRuleRequest=229,
        DeleteFirewallRuleReply=230,
        EditFirewallRuleRequest=231,
        EditFirewallRuleReply=232,
        GetFirewallPolicyAssociationsRequest=233,
        GetFirewallPolicyAssociationsReply=234,
        CreateFirewallPolicyAssociationRequest=235,
        CreateFirewallPolicyAssociationReply=236,
        DeleteFirewallPolicyAssociationRequest=237,
        DeleteFirewallPolicyAssociationReply=238,
        EditFirewallPolicyAssociationRequest=239,
        EditFirewallPolicyAssociationReply=240,
        GetFirewallPoliciesPlusAncestorsRequest=241,
        GetFirewallPoliciesPlusAncestorsReply=242,
        GetUsersAndGroupsPlusAncestorsRequest=243,
        GetUsersAndGroupsPlusAncestorsReply=244,
        GetFirewallPoliciesInGlobalDomainRequest=245,
        GetFirewallPoliciesInGlobalDomainReply=246,
        ImportFirewallPolicyInGlobalDomainRequest=247,
        ImportFirewallPolicyInGlobalDomainReply=248,
        MoveFirewallPolicyRequest = 249,
        MoveFirewallPolicyReply = 250,
        ServerMessage2Request=251,
        ServerMessage2Reply=252,
        ActiveDesktopSessionsChanged=253,
        SetActiveDesktopSessionRequest=254,
        ResolveMachinePathRequest=255,
        ResolveMachinePathReply=256,
        ResolveFolderPathRequest=257,
        ResolveFolderPathReply=258,
        SendClipboardText=259,
        FocusNotify=260,
        PreviewDomainRequest=261,
        PreviewDomainReply=262,
        AnonymousMigrationConfigureDeviceRequest=263,
        AnonymousMigrationConfigureDeviceReply=264,
        AnonymousMigrationGetSerialNumberRequest=265,
        AnonymousMigrationGetSerialNumberReply=266,
        AnonymousMigrationChangeConfigurationRequest=267,
        AnonymousMigrationChangeConfigurationReply=268,
        AnonymousMigrationChangeConfigurationAcknowledge=269,
        DomainOperationLogsRequest=270,
        DomainOperationLogsReply=271,
        EditDeviceNotesRequest=272,
        AddDeviceSessionCommentRequest=273,
        AddDeviceSessionCommentReply=274,
        AdditionalConnectionInfoRequest=275,
        AdditionalConnectionInfoReply=276,
        EditDomainOptionsRequest=277,
        EditDomainOptionsReply=278,
        DomainOptionsRequest=279,
        DomainOptionsReply=280,
        /// <summary>
        /// ConnectionsReply exists at 169, ConnectionsReplyV2 at 281 and ConnectionsReplyV3 at 300;
        /// each revision is a separate value.
        /// </summary>
        ConnectionsReplyV2=281,
        ServerCloudPing=282,
        HelloServer=283,
        HelloServerReply=284,
        RemoteServerInfo=285,
        ClientConnected=286,
        ClientDisconnected=287,
        RegisterDeviceAccountServerNotification=288,
        DeleteRemoteDevice=289,
        NotifyStatusToRemoteSupervisors=290,
        EnqueueForMigrationAnonymousDevice=291,
        NotifyClientDomainUpdate = 292,
        NotifyDeviceStatusV2=293,
        NotifyDeviceLicenseUpdate=294,
        LogConnectionOperation=295,
        ConnectionLogsRequest=296,
        ConnectionLogsReply=297,
        /// <summary>
        /// IPCMessageType uses the same name with 39, and RegisterDeviceReply is 35 here versus 47
        /// there, so a number from one enum must never be read as the other.
        /// </summary>
        ConnectionLogsExportRequest=298,
        ConnectionLogsExportReply=299,
        ConnectionsReplyV3=300,
        DeviceConfigurationNotify=301,
        /// <summary>
        /// SupervisorServerPongV2 (302) and SupervisorServerPongV3 (320) lie outside
        /// PingFirst..PingLast (151 to 156), so a range test on those aliases does not include
        /// them.
        /// </summary>
        SupervisorServerPongV2=302,
        SetFileMetadata=303,
        SystemTemporaryDirectoryRequest=304,
        SystemTemporaryDirectoryReply=305,
        NotifyAnonymousPasswordChange=306,
        /// <summary>
        /// DisplaySettingsChanged and SelectDisplay are 307 and 308 here but 43 and 44 in
        /// IPCMessageType.
        /// </summary>
        DisplaySettingsChanged=307,
        SelectDisplay=308,
        ScheduleUpdate=309,
        ScheduleUpdateReply=310,
        AbortScheduledUpdate=311,
        SupervisorUpdateAvailable=312,
        SerialPortListRequest=313,
        SerialPortListReply=314,
        DeliverSetupLog=315,
        DomainPropertiesReplyV2=316, //extend properties vector
        DeregisterDomainLicenseRequestV2=317, //used to disable trial fault communicating to local runtime control center
        RegisterMultiLicenseSNRequest=318,
        RegisterMultiLicenseSNReply=319,
        SupervisorServerPongV3=320,
        UpdatePeerToPeerConnections=321,
        MachinesGeolocationRequest=322,
        MachinesGeolocationReply=323,
        SendFileV2=324,
        /// <summary>
        /// ScreenBulkRefresh is 325 here and 46 in IPCMessageType.
        /// </summary>
        ScreenBulkRefresh=325,
        EditMachineGeolocation=326,
        CreateRoutingRuleRequest=327,
        CreateRoutingRuleReply=328,
        EditRoutingRuleRequest=329,
        EditRoutingRuleReply=330,
        DeleteRoutingRuleRequest=331,
        DeleteRoutingRuleReply=332,
        GetRoutingRulesRequest=333,
        GetRoutingRulesReply=334,
        RoutingRulesEntriesRequest=335,
        RoutingRulesEntriesReply=336,
        UserAccountInfoRequest=337,
        UserAccountInfoReply=338,
        ActivateEmailRequest=339,
        ActivateEmailReply=340,
        EditUserRequestV2=341,
        EditUserReplyV2=342,
        CreateDomainRequestV3=343,
        EditDomainRequestV2=344,
        ForgotPasswordRequest=345,
        ForgotPasswordReply=346,
        ForgotUsernameOrDomainRequest=347,
        ForgotUsernameOrDomainReply=348,
        LoginSecondFactorRequest=349,
        LoginSecondFactorReply=350,
        ActivateTwoFactorAuthenticationRequest=351,
        ActivateTwoFactorAuthenticationReply=352,
        ActivateTwoFactorAuthenticationConfirmationRequest=353,
        ActivateTwoFactorAuthenticationConfirmationReply=354,
        DeactivateTwoFactorAuthenticationRequest=355,
        DeactivateTwoFactorAuthenticationReply=356,
        GetCloudInfoRequest=357,
        GetCloudInfoReply=358,
        RenewAuthenticationTokenRequest=359,
        RenewAuthenticationTokenReply=360,
        ChatParticipantsNotify=361,
        USBPortListRequest=362,
        USBPortListReply=363,
        USBShareRequest=364,
        USBShareReply=365,
        USBUnshareRequest=366,
        USBUnshareReply=367,
        USBDisconnectingRequest=368,
        RegisterDeviceAgentV3=369,
        RuntimeAccessAuthorization=370,
        ClientConnectedPublicIP=371,
        /// <summary>
        /// The assistance members span 372 to 382 here, while the matching IPCMessageType names use
        /// 52 to 59.
        /// </summary>
        DeviceOpenRequestAssistanceRequest=372,
        DeviceOpenRequestAssistanceReply=373,
        RequestAssistanceNotify=374,
        RequestAssistanceNotifyToRemoteSupervisors=375,
        CloseRequestedAssistanceRequest=376,
        CloseRequestedAssistanceReply=377,
        DeviceCanRequestAssistanceNotify=378,
        DeviceCloseRequestedAssistanceRequest=379,
        DeviceCloseRequestedAssistanceReply=380,
        DeviceRequireInfoForAssistanceRequestNotify=381,
        DeviceRequireInfoForAssistanceRequestNotifyToRemoteDevices=382,
        ClearARScene=383,
        ARAppNotification=384,
        SetARAppSceneMode=385,
        DrawARObject=386,
        RegisterDomainLicenseRequest=387,
        RegisterDomainLicenseReply=388,
        /// <summary>
        /// This is the highest value, 389; the trailing comma lets a new member be appended with
        /// the next free number, 390.
        /// </summary>
        DropSupervisorConnectionNotify=389,
    }
	
	/// <summary>
	/// GenericError is 0, so a zero-initialized or default result reads as an error rather than
	/// Success (1); DeviceNotFoundBecauseOfReplication is 2 by position.
	/// </summary>
	enum RegisterDeviceAccountResult {
		GenericError=0,
		Success,
		DeviceNotFoundBecauseOfReplication,
	}
	
	/// <summary>
	/// Sparse explicit ids (18, 48, 53, 55, 57). TagId.SystemFamily is the tag number 18 and is
	/// distinct from the SystemFamily enum type declared next.
	/// </summary>
	enum TagId {
        SystemFamily = 18,
        Guid = 48,

        PremiumHMILicense = 53,

        License = 55,
        UniQloudLicense = 57,
    };

    /// <summary>
    /// Undefined is 0, so default(SystemFamily) is Undefined. The other members are hexadecimal
    /// values between 0x404 and 0x417 with gaps, so an arbitrary int cast to this type may match no
    /// member.
    /// </summary>
    enum SystemFamily {
        Undefined = 0,
        UbiquityRouter = 0x404,
        KebC6Smart = 0x409, // HMI green
        RK2X = 0x40d,
        HMI50 = 0x40f,
        RT50_WebPanel = 0x411,
        LP50_Visu = 0x413,
        HMI45 = 0x414,
        RT45_WebPanel = 0x415,
        RM2X = 0x416,
        DM2X = 0x417
    }

    /// <summary>
    /// No member uses bit value 1: Remote is 2 and PromiscuousMode is 4, so Remote |
    /// PromiscuousMode is 6 and prints as "Remote, PromiscuousMode". Because None is 0,
    /// HasFlag(VPNFlags.None) is true for every value, so testing for None needs == instead.
    /// </summary>
    [Flags]
    enum VPNFlags {
        None = 0,
        Remote = 2,
        PromiscuousMode = 4
    }

    /// <summary>
    /// Down is 0, Move 1 and Up 2 by position, so a default MouseAction is Down.
    /// </summary>
    enum MouseAction {
        Down = 0,
        Move,
        Up
    }

    /// <summary>
    /// Numbered by position from GenericError 0 and Success 1 up to WrongOEM 13, so adding a member
    /// anywhere but the end renumbers the members after it. The same names in
    /// RegisterDomainLicenseSNResult carry other numbers (WrongLicense is 9 here and 4 there), so
    /// results must be mapped by name, not by casting.
    /// </summary>
    enum RegisterDeviceLicenseSNResult {
        GenericError = 0,
        Success,
        NoPermission,
        AlreadyRegistered,
        Disabled,
        CannotDetach,
        RegisteredForAnotherDevice,
        RegistrationError,
        SerialNumberNotFound,
        WrongLicense,
        LicenseNotSupportedByClient,
        InvalidLicense,
        SameKindOfLicenseAlreadyRegistered,
        WrongOEM
    }

    /// <summary>
    /// Also numbered by position: LicenseNotFound is 3, Disabled 7, AlreadyRegistered 8,
    /// RegistrationError 9, up to BasicConcurrentAccessCantBeUsedWithUbiquityX at 13.
    /// </summary>
    enum RegisterDomainLicenseSNResult {
        GenericError = 0,
        Success,
        NoPermission,
        LicenseNotFound,
        WrongLicense,
        LicenseNotSupportedByClient,
        SameKindOfLicenseAlreadyRegistered,
        Disabled, //license which is requested was disabled (not availalable anymore)
        AlreadyRegistered, //license which is requested was already registered on the domain
        RegistrationError, //generic error
        OnlyUbiquityXLicenseCanBeRenewed, //user attempt to renew a not ubiquity x licence
        OldLicenseAlreadyExpired, //user attempt to renew an old license which is alaready expired
        LicenseCanBeRegisteredOnlyOnce, //the license can be registered only on one domain and this is a basic license
        BasicConcurrentAccessCantBeUsedWithUbiquityX
    }

    /// <summary>
    /// NotSet (-1) is separate from Invalid (0), so a default value reads as Invalid, not NotSet.
    /// Each ARM value equals its x32_64 counterpart plus 16 (Basic 1 and 17, Pro 2 and 18, ProR 4
    /// and 20), and 3 has no member.
    /// </summary>
    enum TagLicenseCodeEnum {
        NotSet = -1,
        Invalid = 0,

        Basic_x32_64 = 1,

        Pro_x32_64 = 2,

        ProR_x32_64 = 4,

        Basic_ARM = 17,

        Pro_ARM = 18,

        ProR_ARM = 20,
    };

    /// <summary>
    /// Undefined is 0, Runtime 1 and Mobile 2, so an unset value is Undefined.
    /// </summary>
    enum RuntimeType {
        Undefined = 0,
        Runtime,
        Mobile,
    };

    /// <summary>
    /// Request is 1 and Reply is 2 with no 0 member, so default(NDMessageCode) is unnamed;
    /// NDMessage.MessageCode uses this int-based enum.
    /// </summary>
    enum NDMessageCode {
        Request = 1,
        Reply
    };

    /// <summary>
    /// Same names and numbers as NDMessageCode but backed by ushort, so it is a separate type.
    /// Converting between the two needs an explicit cast, and it cannot hold values above 65535.
    /// </summary>
    enum NDMessageCodeV2 : ushort {
        Request = 1,
        Reply
    };

    /// <summary>
    /// Uncompressed is 0, so an unset value means uncompressed.
    /// </summary>
    enum PayloadCompression {
        Uncompressed = 0,
        Compressed = 1,
    };

    /// <summary>
    /// Codes 1 to 6 cover move, left and right button down and up, and wheel; None (0) is the
    /// default.
    /// </summary>
    enum MouseMessageCode {
        None = 0,
        Move = 1,
        LBDown = 2,
        LBUp = 3,
        RBDown = 4,
        RBUp = 5,
        Wheel = 6,
    }

    /// <summary>
    /// Declared out of numeric order: Run is 1, Stopped 0 and Pause -1. Because Stopped is 0, a
    /// default status is Stopped, and comparisons order them as Pause &lt; Stopped &lt; Run.
    /// </summary>
    enum ScreenRefreshStatus {
        Run = 1,
        Stopped = 0,
        Pause = -1,
    }

    /// <summary>
    /// Members 1 to 4 are the start and stop steps, and the members from 201 to 204 are the error
    /// codes named below; 5 to 200 are unused.
    /// </summary>
    enum SerialEventCode {
        StartServer = 1,
        ServerReady = 2,
        StopServer = 3,
        ServerStopped = 4,
        ErrorOpeningPort = 201,
        AlreadyRemotelyConnected = 202,
        ErrorStartingSEC = 203,
        ErrorCreatingSECServerConnection = 204,
    }

    /// <summary>
    /// NOP is 0, and the next twenty members count up by position to OpenVPNServerProgress at 20,
    /// so inserting a member among them shifts every later code. Disconnect (101) and
    /// OpenVPNServerConnectionFailed (201) are pinned explicitly.
    /// </summary>
    enum VPNEventCode { //VPN service events to GUI
        NOP=0,
        RequestCertificate,
        ReplyCertificate,
        StartNATDiscovery,
        NATDiscoveryResult,
        Unbind,
        StartOpenVPNServer,
        OpenVPNServerReady,
        OpenTCPChannel,
        TCPChannelReady,
        Ping,
        Pong,
        RequestPunch,
        PunchReceived,
        RequestRegisterRelay,
        ReplyRegisterRelay,
        RequestFreeIP,
        ReplyFreeIP,
        RequestRegisterUDPRelay,
        ReplyRegisterUDPRelay,
        OpenVPNServerProgress,
        Disconnect = 101,
        OpenVPNServerConnectionFailed = 201,
    }

    /// <summary>
    /// Values are explicit and start at 5; 1 to 4, 21 to 59 and 62 to 99 have no member.
    /// DeviceDisconnect (100) and Disconnect (109) are separate codes.
    /// </summary>
    enum P2PMessageCode { //serialized over RDP channel
        SessionKeyRequest = 5,
        SessionKeyReply = 6,
        ProbeTestRequest = 7,
        ProbeTestReply = 8,
        StartNatTraversal = 9,
        NatTraversalResult = 10,
        RegisterRelayRequest=11,
        RegisterRelayReply=12,
        OpenVPNAdapterRequest=13,
        OpenVPNAdapterReply=14,
        IPRequest = 15,
        IPReply=16,
        NATDiscoveryRequest=17,
        NATDiscoveryReply=18,
        RTTAPIPRequest=19,
        RTTAPIPReply=20,
        AuthenticateRequest=60,
        AuthenticateReply=61,
        DeviceDisconnect=100, //both VPN and Supervisor serialize this
        BeginTransactionRequest=101,
        BeginTransactionReply=102,
        EndTransactionRequest=103,
        EndTransactionReply=104,
        VPNStartupRequest=105,
        VPNStartupReply=106,
        UbiquityStartupRequest=107,
        UbiquityStartupReply=108,
        Disconnect=109,
        SetCCIP=110,
        FirewallEntriesReceived=111,
        MeasureRelayPerformanceRequest=112,
        MeasureRelayPerformanceReply=113,
        SendCCMACAddress=114,
    }

    /// <summary>
    /// VPN is 1 and Ubiquity is 2, with no 0 member, so a default P2PType is unnamed.
    /// </summary>
    enum P2PType {
        VPN = 1,
        Ubiquity = 2
    }

    enum PortType {
        TCP=1,
        UDP=2
    }//like socket addess family

    /// <summary>
    /// Deactivated (0) is the default, and the states are listed in numeric order 0, 1, 2.
    /// </summary>
    enum TwoFactorStatus {
        Deactivated=0,
        ToBeActivated=1,
        Activated=2
    }

    /// <summary>
    /// Each member is a single bit of a uint (1, 2, 4, 8, 16, then 256, 1024 and 0x10000 through
    /// 0x100000), so capabilities combine with | and are tested with &amp;. For example,
    /// SupportsVPN | SupportRemoteDesktop is 5, and 5 &amp; SupportsRemoteUSB is 0. The enum has no
    /// [Flags] attribute, so ToString on a combined value prints the number rather than member
    /// names.
    /// </summary>
    enum ProtocolFlag : uint {
        SupportsVPN = 1,
        SupportsVirtualSerial = 2,
        SupportRemoteDesktop = 4,
        SupportsRemoteUSB=8,
        AuthenticateDomainID=16,
        SupportsPremiumHMIDatalogger=256,
        HasModem=1024,
        SDKClient=0x00010000,
        WebClient=0x00020000,
        VPNMobileClient=0x00040000,
        MobileRuntime=0x00080000,
        SupportsAugmentedReality=0x00100000
    }

    /// <summary>
    /// Unshared (0) is the default; USBDeviceWithStatus.Status holds this type.
    /// </summary>
    enum USBStatus {
        Unshared = 0,
        Shared = 1,
        NotAvailable = 2,
    }

    /// <summary>
    /// A pair of plain ints; nothing here restricts ID to the TagId values or Value to any range.
    /// </summary>
    [ProtocolStruct]
    struct TagLicense {
        [StructField(0)]
        public int ID;
        [StructField(1)]
        public int Value;
    };

    /// <summary>
    /// MessageCode marks request or reply within a single record type, whereas NDMessageRequest and
    /// NDMessageReply below split the two. Here the reply-from parts are bools rather than an
    /// address and a port.
    /// </summary>
    [ProtocolStruct]
    unsafe struct NDMessage {
        [StructField(0)]
        public int TransactionID;//each exchange is univocally identified
        [StructField(1)]
        public NDMessageCode MessageCode;
        [StructField(2)]
        public bool ReplyFromPrimaryAddress;
        [StructField(3)]
        public bool ReplyFromPrimaryPort;
        [StructField(4)]
        public string SeenAddress;
        [StructField(5)]
        public int SeenPort;
    }

    /// <summary>
    /// Names the address and port to reply from as a string and an int; no format is enforced on
    /// ReplyFromAddress here.
    /// </summary>
    [ProtocolStruct]
    unsafe struct NDMessageRequest {
        [StructField(0)]
        public int TransactionID;//each exchange is univocally identified
        [StructField(1)]
        public string ReplyFromAddress;
        [StructField(2)]
        public int ReplyFromPort;
    }

    /// <summary>
    /// Repeats the request's three fields at the same indices 0 to 2 and adds SeenAddress and
    /// SeenPort at 3 and 4, so a reply can be built by copying TransactionID and the reply-from
    /// fields from the request.
    /// </summary>
    [ProtocolStruct]
    unsafe struct NDMessageReply {
        [StructField(0)]
        public int TransactionID;//each exchange is univocally identified
        [StructField(1)]
        public string ReplyFromAddress;
        [StructField(2)]
        public int ReplyFromPort;
        [StructField(3)]
        public string SeenAddress;
        [StructField(4)]
        public int SeenPort;
    }

    /// <summary>
    /// Identifies a port by hub name plus port name; USBDevice embeds it as field 0.
    /// </summary>
    [ProtocolStruct]
    struct USBPort {
        [StructField(0)]
        public string HubName;
        [StructField(1)]
        public string PortName;
    }

    /// <summary>
    /// Type is a plain int, not one of the enums above.
    /// </summary>
    [ProtocolStruct]
    struct USBDevice {
        [StructField(0)]
        public USBPort USBPort;
        [StructField(1)]
        public string Name;
        [StructField(2)]
        public int Type;
    }

    /// <summary>
    /// Nests USBDevice, which nests USBPort, so a full path reads
    /// USBDeviceWithStatus.USBDevice.USBPort.PortName. Status is Unshared (0) when not set.
    /// </summary>
    [ProtocolStruct]
    struct USBDeviceWithStatus {
        [StructField(0)]
        public USBDevice USBDevice;
        [StructField(1)]
        public USBStatus Status;
    }
}

namespace Runtime
{
    /// <summary>
    /// KeyCode is a plain int with no range check here.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCKeyInput
    {
        [StructField(0)]
        public bool IsDown;  // '1' if Down, else is '0'
        [StructField(1)]
        public int KeyCode;
    };

    /// <summary>
    /// Commom message header for all platforms, (25)
    /// Extra created for padding in the c++ implementation
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCMessageHeader
    {
        //The following three members MUST NOT be changed since C++ component might uses them, UIUpdateHelper/Display.h
        [StructField(0)]
        public IPCMessageType messageCode;    //Type
        [StructField(1)]
        public int Extra; 
        [StructField(2)]
        public int payloadSize;         //size of message (sizeof(IPCMessageHeader) + number_of_bytes_of +MessageInt::param)
    };

    /// <summary>
    /// A payload of one int; the meaning of param depends on the message it is sent with.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCMessageInt
    {
        [StructField(0)]
        public int param;
    };

    /// <summary>
    /// The string counterpart of IPCMessageInt; as a reference field, param may be null.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCMessageString {
        [StructField(0)]
        public string param;
    }

    /// <summary>
    /// Nothing here requires FromDate to precede ToDate or OutputFile to be non-empty.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCConnectionLogsExportUIRequest {
        [StructField(0)]
        public string OutputFile;
        [StructField(1)]
        public DateTime FromDate;
        [StructField(2)]
        public DateTime ToDate;
    }

    /// <summary>
    /// descriptionList and timeStampList are untyped ArrayLists, so each element must be cast when
    /// read, and the struct does not keep their lengths equal.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCConnectionLogsReply {
        [StructField(0)]
        public int SessionID;
        [StructField(1)]
        public ArrayList descriptionList;
        [StructField(2)]
        public ArrayList timeStampList;
    }

    /// <summary>
    /// Two independent change markers; both may be true in one update.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCInternetSharingUpdate {
        [StructField(0)]
        public bool AdapterListChanged;
        [StructField(1)]
        public bool MacAddressWhiteListChanged;
    }

    /// <summary>
    /// All five values are plain ints; no check here keeps SelectedDisplay or PrimaryDisplay below
    /// DisplayCount.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCDisplaySettingsChanged {
        [StructField(0)]
        public int Width;
        [StructField(1)]
        public int Height;
        [StructField(2)]
        public int SelectedDisplay;
        [StructField(3)]
        public int DisplayCount;
        [StructField(4)]
        public int PrimaryDisplay;
    }

    /// <summary>
    /// The Anonymous flag travels in the same record as the ID and Password strings.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCAnonymousChanged {
        [StructField(0)]
        public bool Anonymous;
        [StructField(1)]
        public string ID;
        [StructField(2)]
        public string Password;
    }

    /// <summary>
    /// Differs from IPCChatMessageReply only by the trailing SupervisorName; both have SessionID
    /// and Message at indices 0 and 1.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCChatMessage {
        [StructField(0)]
        public int SessionID;
        [StructField(1)]
        public string Message;
        [StructField(2)]
        public string SupervisorName;
    }

    [ProtocolStruct]
    unsafe struct IPCChatMessageReply {
        [StructField(0)]
        public int SessionID;
        [StructField(1)]
        public string Message;
    }

    /// <summary>
    /// IPCClipboardTextReply has the same UpdateSupervisorClipboard field, so the reply can carry
    /// this flag back alongside the text.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCClipboardGetTextRequest {
        [StructField(0)]
        public bool UpdateSupervisorClipboard;
        [StructField(1)]
        public int SessionID;
    }

    [ProtocolStruct]
    unsafe struct IPCClipboardTextReply {
        [StructField(0)]
        public string ClipboardText;
        [StructField(1)]
        public bool UpdateSupervisorClipboard;
    }

    /// <summary>
    /// Holds the text with a SessionID where the reply holds the flag.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCClipboardSetText {
        [StructField(0)]
        public string ClipboardText;
        [StructField(1)]
        public int SessionID;
    }

    /// <summary>
    /// SupervisorID is a byte array rather than a string or an int, so it is a reference that may
    /// be null or of any length.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCDropSupervisorSession {
        [StructField(0)]
        public byte[] SupervisorID;
    }
}
