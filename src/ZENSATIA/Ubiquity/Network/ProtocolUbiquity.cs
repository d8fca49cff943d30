/*
 * Declares the message shapes exchanged by the network layer: request, reply and notification
 * structs for connections and their logs, accounts, domains, folders, groups, users, devices,
 * firewall policies and routing rules, plus the result and flag enums they carry. Every struct is
 * marked ProtocolStruct, and each of its public fields is tagged with a StructField index that
 * starts at 0 and rises by one per field in declaration order. Replies reuse the field types of
 * their requests, and several either embed the whole request struct or echo its identifiers, such
 * as RequestID, FolderID or DeviceID. Versioned variants (V2, V3) are separate types whose indices
 * and field types differ from earlier forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// One connection record: user, device, connect and disconnect times, connection ID, a comment
    /// flag and the user's public IP. Indices 4 and 5 are DateTime here, while ECConnectionInfoV3
    /// puts MyDateTimeOffset at the same indices, so the two versions match in names and positions
    /// but not in field types and can't be used in each other's place.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionInfoV2
    {
        [StructField(0)]
        public int UserID;
        [StructField(1)]
        public string UserName;
        [StructField(2)]
        public int DeviceID;
        [StructField(3)]
        public string DeviceName;
        [StructField(4)]
        public DateTime ConnectionTime;
        [StructField(5)]
        public DateTime DisconnectionTime;
        [StructField(6)]
        public int ConnectionID;
        /// <summary>
        /// Only a flag; no comment text travels in this record.
        /// </summary>
        [StructField(7)]
        public bool HasComment;
        [StructField(8)]
        public string UserPublicIP;
    }

    /// <summary>
    /// Same nine fields, names and indices as ECConnectionInfoV2, except that ConnectionTime and
    /// DisconnectionTime are MyDateTimeOffset instead of DateTime. ECConnectionsReplyV3 carries
    /// lists of this type.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionInfoV3
    {
        [StructField(0)]
        public int UserID;
        [StructField(1)]
        public string UserName;
        [StructField(2)]
        public int DeviceID;
        [StructField(3)]
        public string DeviceName;
        [StructField(4)]
        public MyDateTimeOffset ConnectionTime;
        [StructField(5)]
        public MyDateTimeOffset DisconnectionTime;
        [StructField(6)]
        public int ConnectionID;
        [StructField(7)]
        public bool HasComment;
        [StructField(8)]
        public string UserPublicIP;
    }

    /// <summary>
    /// Names a device only by its byte-array ID, not by the Int32 device IDs used in most requests
    /// in this file.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionItem
    {
        [StructField(0)]
        public byte[] DeviceID;
    }

    /// <summary>
    /// Keeps the byte-array DeviceID at index 0, as ECConnectionItem does, and adds ConnectionID at
    /// index 1.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionItemV2
    {
        [StructField(0)]
        public byte[] DeviceID;
        [StructField(1)]
        public int ConnectionID;
    }

    /// <summary>
    /// One exported connection, with its operation entries nested in LogList rather than sent as a
    /// separate list. Times are MyDateTimeOffset here, while the export request gives its range as
    /// plain DateTime.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionLogExport
    {
        [StructField(0)]
        public string UserName;
        [StructField(1)]
        public string DomainName;
        [StructField(2)]
        public string PublicIP;
        [StructField(3)]
        public string DeviceName;
        [StructField(4)]
        public MyDateTimeOffset ConnectionTime;
        [StructField(5)]
        public MyDateTimeOffset DisconnectionTime;
        [StructField(6)]
        public List<ECConnectionOperationLogExport> LogList;
    }

    /// <summary>
    /// The TemplateID in each nested ECConnectionOperationLogExport is an Int32, the same type as
    /// ECConnectionOperationTemplateLog.ID in LogTemplates, which travels beside Logs in the same
    /// reply.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionLogsExportReply
    {
        [StructField(0)]
        public ECConnectionLogsExportResult Result;
        [StructField(1)]
        public List<ECConnectionLogExport> Logs;
        [StructField(2)]
        public List<ECConnectionOperationTemplateLog> LogTemplates;
    }

    /// <summary>
    /// The range is given as plain DateTime; nothing in the struct requires FromDate to precede
    /// ToDate.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionLogsExportRequest
    {
        [StructField(0)]
        public DateTime FromDate;
        [StructField(1)]
        public DateTime ToDate;
    }

    /// <summary>
    /// Implicit numbering gives GenericError 0, Success 1, LogAmountExceeded 2 and
    /// UnauthorizedOperation 3. Because 0 is GenericError, the Result of a default-initialized
    /// reply reads as GenericError until it is set.
    /// </summary>
    internal enum ECConnectionLogsExportResult
    {
        GenericError = 0,
        Success,
        LogAmountExceeded,
        UnauthorizedOperation,
    }

    /// <summary>
    /// LogTemplate is named in the singular but holds a list of ECConnectionOperationTemplateLog
    /// entries, the same element type as the export reply's LogTemplates.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionLogsReply
    {
        [StructField(0)]
        public ECConnectionLogsResult Result;
        [StructField(1)]
        public List<ECConnectionOperationLog> LogList;
        [StructField(2)]
        public List<ECConnectionOperationTemplateLog> LogTemplate;
    }

    /// <summary>
    /// Selects logs for one connection by its Int32 ConnectionID; Operation uses the same
    /// ConnectionLogsOperation type that each returned ECConnectionOperationLog carries.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionLogsRequest
    {
        [StructField(0)]
        public int ConnectionID;
        [StructField(1)]
        public ConnectionLogsOperation Operation;
    }

    /// <summary>
    /// Same member names and numbers as ECConnectionLogsExportResult, though it is a distinct type;
    /// converting between the two by integer cast keeps its meaning only while both lists stay in
    /// the same order.
    /// </summary>
    internal enum ECConnectionLogsResult
    {
        GenericError = 0,
        Success,
        LogAmountExceeded,
        UnauthorizedOperation,
    }

    /// <summary>
    /// Field for field, the same layout as ECConnectionOperationLogExport, but a separate type, so
    /// a value of one is not assignable to the other without copying each field.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionOperationLog
    {
        [StructField(0)]
        public ConnectionLogsOperation Operation;
        [StructField(1)]
        public MyDateTimeOffset Timestamp;
        [StructField(2)]
        public int TemplateID;
        [StructField(3)]
        public List<string> TemplateParameters;
    }

    [ProtocolStruct]
    internal struct ECConnectionOperationLogExport
    {
        [StructField(0)]
        public ConnectionLogsOperation Operation;
        [StructField(1)]
        public MyDateTimeOffset Timestamp;
        [StructField(2)]
        public int TemplateID;
        [StructField(3)]
        public List<string> TemplateParameters;
    }

    /// <summary>
    /// A template entry referenced from log entries through their Int32 TemplateID.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionOperationTemplateLog
    {
        [StructField(0)]
        public Int32 ID;
        [StructField(1)]
        public string Template;
    }

    /// <summary>
    /// The oldest connections reply, holding its entries in an untyped ArrayList; V2 and V3 replace
    /// it with typed lists of the matching ECConnectionInfo version. RequestID stays an Int32 at
    /// index 0 in all three forms.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionsReply
    {
        [StructField(0)]
        public Int32 RequestID;
        [StructField(1)]
        public ArrayList List;

    }

    [ProtocolStruct]
    internal struct ECConnectionsReplyV2
    {
        [StructField(0)]
        public Int32 RequestID;
        [StructField(1)]
        public List<ECConnectionInfoV2> List;
    }

    [ProtocolStruct]
    internal struct ECConnectionsReplyV3
    {
        [StructField(0)]
        public Int32 RequestID;
        [StructField(1)]
        public List<ECConnectionInfoV3> List;
    }

    /// <summary>
    /// Carries filter fields for user, device and date range, plus a RequestID of the same Int32
    /// type as the RequestID at index 0 of every ECConnectionsReply version.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionsRequest
    {
        [StructField(0)]
        public Int32 RequestID;
        [StructField(1)]
        public Int32 UserID;
        [StructField(2)]
        public String UserName;
        [StructField(3)]
        public Int32 DeviceID;
        [StructField(4)]
        public String DeviceName;
        [StructField(5)]
        public DateTime DateFrom;
        [StructField(6)]
        public DateTime DateTo;
    }

    /// <summary>
    /// Pairs a control code with a raw byte-array parameter whose layout the struct does not
    /// define.
    /// </summary>
    [ProtocolStruct]
    internal struct ECControlMessage
    {
        [StructField(0)]
        public ECControlMessageCode message;
        [StructField(1)]
        public Byte[] param1;
    }

    /// <summary>
    /// Numbering starts at 1, so the zero value held by a default-initialized ECControlMessage
    /// matches no named member.
    /// </summary>
    internal enum ECControlMessageCode : Int32
    {
        //No supervisor is found.
        NoSupervisorFound = 1,
    }

    /// <summary>
    /// A crash report: the dump as text and the operating system version split into separate Int32
    /// parts (platform, major, minor, build, service pack, suite mask), in the same order
    /// ECDeviceInfoV3 uses at indices 13 to 18.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCrashLog
    {
        [StructField(0)]
        public string CrashDump;
        [StructField(1)]
        public int OSPlatformID;
        [StructField(2)]
        public int OSMajor;
        [StructField(3)]
        public int OSMinor;
        [StructField(4)]
        public int OSBuild;
        [StructField(5)]
        public int OSServicePack;
        [StructField(6)]
        public int OSSuiteMask;
    }

    [ProtocolStruct]
    internal struct ECCreateAccountReply
    {
        [StructField(0)]
        public ECCreateAccountResult Result;
    }

    [ProtocolStruct]
    internal struct ECCreateAccountRequest
    {
        [StructField(0)]
        public String Name;
        [StructField(1)]
        public String Password;
        [StructField(2)]
        public String EMail;
        [StructField(3)]
        public String Company;
    }

    /// <summary>
    /// GenericError 0, Success 1, ExistingUser 2; a default reply therefore reads as GenericError.
    /// </summary>
    internal enum ECCreateAccountResult
    {
        GenericError = 0,
        Success,
        ExistingUser,
    }

    /// <summary>
    /// The first domain reply reports its result as a plain Int32; ECCreateDomainReplyV2 uses
    /// ECRegisterReplyCode instead and adds user, timing and server fields.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateDomainReply
    {
        [StructField(0)]
        public String Name;
        [StructField(1)]
        public Int32 Result;
    }

    /// <summary>
    /// The four keep-alive and timeout values are Int32 with no unit stated in the struct; the
    /// address-like fields are all strings.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateDomainReplyV2
    {
        [StructField(0)]
        public ECRegisterReplyCode ResultCode;
        [StructField(1)]
        public Int32 UserID;
        [StructField(2)]
        public string DomainName;
        [StructField(3)]
        public string UserName;
        [StructField(4)]
        public Int32 PeerToPeerKeepAliveTime;
        [StructField(5)]
        public Int32 PeerToServerKeepAliveTime;
        [StructField(6)]
        public Int32 ServerResponseTimeout;
        [StructField(7)]
        public Int32 PeerResponseTimeout;
        [StructField(8)]
        public string PublicIP;
        [StructField(9)]
        public string NATDiscoveryServer1;
        [StructField(10)]
        public string NATDiscoveryServer2;
        [StructField(11)]
        public string RelayServer;
    }

    [ProtocolStruct]
    internal struct ECCreateDomainRequest
    {
        [StructField(0)]
        public String Name;
    }

    /// <summary>
    /// Field order: ProtocolVersion 0, ProtocolFlags 1, ClientVersion 2, SupervisorID 3, DomainName
    /// 4, ClientTimeZone 5, ClientBrandID 6, Password 7, ServerAddress 8.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateDomainRequestV2
    {
        [StructField(0)]
        public UInt32 ProtocolVersion;
        [StructField(1)]
        public UInt32 ProtocolFlags;
        [StructField(2)]
        public UInt32 ClientVersion;
        [StructField(3)]
        public Byte[] SupervisorID;
        [StructField(4)]
        public String DomainName;
        [StructField(5)]
        public Int32 ClientTimeZone;
        [StructField(6)]
        public Int32 ClientBrandID;
        [StructField(7)]
        public String Password;
        [StructField(8)]
        public string ServerAddress;
    }

    /// <summary>
    /// Drops ProtocolFlags and Password and adds six Admin fields at indices 7 to 12, so the shared
    /// fields move: ClientVersion from 2 to 1, SupervisorID from 3 to 2, DomainName from 4 to 3 and
    /// ServerAddress from 8 to 6. Code handling both versions can't reuse V2 indices.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateDomainRequestV3
    {
        [StructField(0)]
        public UInt32 ProtocolVersion;
        [StructField(1)]
        public UInt32 ClientVersion;
        [StructField(2)]
        public Byte[] SupervisorID;
        [StructField(3)]
        public String DomainName;
        [StructField(4)]
        public Int32 ClientTimeZone;
        [StructField(5)]
        public Int32 ClientBrandID;
        [StructField(6)]
        public string ServerAddress;
        [StructField(7)]
        public string AdminUsername;
        [StructField(8)]
        public string AdminPassword;
        [StructField(9)]
        public string AdminEmail;
        [StructField(10)]
        public string AdminFirstName;
        [StructField(11)]
        public string AdminLastName;
        [StructField(12)]
        public string AdminPhone;
    }

    /// <summary>
    /// Embeds the full request struct; because it is a struct, the reply holds its own copy of the
    /// request's values, and adds the new AssociationID and the resolved policy and user or group
    /// names.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallPolicyAssociationReply
    {
        [StructField(0)]
        public ECCreateFirewallPolicyAssociationRequest Request;
        [StructField(1)]
        public Int32 Result;
        [StructField(2)]
        public Int32 AssociationID;
        [StructField(3)]
        public String FirewallPolicyName;
        [StructField(4)]
        public String UserOrGroupName;
    }

    /// <summary>
    /// Links a firewall policy to a folder or machine and to a user or group; each of the two IDs
    /// has its own ECEntityType field telling which kind of entity that ID names.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallPolicyAssociationRequest
    {
        [StructField(0)]
        public Int32 FirewallPolicyID;
        [StructField(1)]
        public Int32 FolderOrMachineID;
        [StructField(2)]
        public ECEntityType FolderOrMachineType;
        [StructField(3)]
        public Int32 UserOrGroupID;
        [StructField(4)]
        public ECEntityType UserOrGroupType;
        [StructField(5)]
        public ECFirewallAction Action;
    }

    /// <summary>
    /// Embeds a copy of the request, so the folder and policy name travel back with the Int32
    /// result and new policy ID.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallPolicyReply
    {
        [StructField(0)]
        public ECCreateFirewallPolicyRequest Request;
        [StructField(1)]
        public Int32 Result;
        [StructField(2)]
        public Int32 NewPolicyID;
    }

    /// <summary>
    /// Names the folder by Int32 ID and the new policy by string.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallPolicyRequest
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public string PolicyName;
    }

    /// <summary>
    /// Echoes the whole rule request by value; its MACAddress array field is a reference, so a
    /// reply built from an existing request shares that array rather than copying its bytes.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallRuleReply
    {
        [StructField(0)]
        public ECCreateFirewallRuleRequest Request;
        [StructField(1)]
        public Int32 Result;
        [StructField(2)]
        public Int32 FirewallRuleID;
    }

    /// <summary>
    /// Addresses are UInt32 and ports UInt16, so each port lies in 0 to 65535. Only IPAddress2 has
    /// a companion ECFirewallIPType field; IPAddress1 has none.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFirewallRuleRequest
    {
        [StructField(0)]
        public Int32 PolicyID;
        [StructField(1)]
        public Byte[] MACAddress;
        [StructField(2)]
        public ECFirewallEthernetType EthernetType;
        [StructField(3)]
        public UInt32 IPAddress1;
        [StructField(4)]
        public UInt32 IPAddress2;
        [StructField(5)]
        public ECFirewallIPType IPAddress2Type;
        [StructField(6)]
        public ECFirewallProtocolType ProtocolType;
        [StructField(7)]
        public UInt16 IPPort1;
        [StructField(8)]
        public UInt16 IPPort2;
    }

    /// <summary>
    /// Returns the new folder ID together with the parent ID and folder name from the request, with
    /// the result as a plain Int32.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateFolderReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public Int32 NewFolderID;
        [StructField(2)]
        public Int32 ParentFolderID;
        [StructField(3)]
        public string FolderName;
    }

    [ProtocolStruct]
    internal struct ECCreateFolderRequest
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public string FolderName;
    }

    /// <summary>
    /// Same shape as ECCreateFolderReply: Int32 result, new ID, parent folder ID and name.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateGroupReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public Int32 NewGroupID;
        [StructField(2)]
        public Int32 ParentFolderID;
        [StructField(3)]
        public string GroupName;
    }

    [ProtocolStruct]
    internal struct ECCreateGroupRequest
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public string GroupName;
    }

    /// <summary>
    /// Echoes every request field after Result and the new RoutingRuleID. Addresses here are
    /// strings, unlike the UInt32 addresses of firewall rules.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateRoutingRuleReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public Int32 RoutingRuleID;
        [StructField(2)]
        public Int32 DeviceID;
        [StructField(3)]
        public String SubnetIP;
        [StructField(4)]
        public String SubnetMask;
        [StructField(5)]
        public String GatewayIP;
    }

    [ProtocolStruct]
    internal struct ECCreateRoutingRuleRequest
    {
        [StructField(0)]
        public Int32 DeviceID;
        [StructField(1)]
        public String SubnetIP;
        [StructField(2)]
        public String SubnetMask;
        [StructField(3)]
        public String GatewayIP;
    }

    /// <summary>
    /// Result uses the ECCreateUserResult enum rather than a plain Int32, and the reply echoes the
    /// parent folder, name and email.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateUserReply
    {
        [StructField(0)]
        public ECCreateUserResult Result;
        [StructField(1)]
        public Int32 NewUserID;
        [StructField(2)]
        public Int32 ParentFolderID;
        [StructField(3)]
        public string UserName;
        [StructField(4)]
        public string Email;
    }

    /// <summary>
    /// The flag at index 4 asks for a password change at next login; ECCreateUserResult has a
    /// matching UserMustChangePasswordNextLogin value.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCreateUserRequest
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public string UserName;
        [StructField(2)]
        public string Password;
        [StructField(3)]
        public string Email;
        [StructField(4)]
        public bool MustChangePasswordNextLogin;
    }

    /// <summary>
    /// Int32-backed values: GenericError 0, Success 1, PasswordNotCompliantWithStrengthPolicy 2,
    /// EmailAddressAlreadyInUse 3, InvalidEmailAddress 4, EmailAddressLengthError 5,
    /// UserMustChangePasswordNextLogin 6.
    /// </summary>
    internal enum ECCreateUserResult: Int32
    {
        GenericError = 0,
        Success,
        PasswordNotCompliantWithStrengthPolicy,
        EmailAddressAlreadyInUse,
        InvalidEmailAddress,
        EmailAddressLengthError,
        UserMustChangePasswordNextLogin,
    }

    [ProtocolStruct]
    internal struct ECDeactivateTwoFactorAuthenticationReply
    {
        [StructField(0)]
        public ECDeactivateTwoFactorAuthenticationResult Result;
    }

    /// <summary>
    /// GenericError 0, Success 1, Unauthorized 2.
    /// </summary>
    internal enum ECDeactivateTwoFactorAuthenticationResult
    {
        GenericError = 0,
        Success,
        Unauthorized,
    }

    /// <summary>
    /// Echoes the deleted device ID and adds its ParentID, with an Int32 result.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteDeviceReply
    {
        [StructField(0)]
        public Int32 DeviceID;
        [StructField(1)]
        public Int32 ParentID;
        [StructField(2)]
        public Int32 Result;
    }

    [ProtocolStruct]
    internal struct ECDeleteDeviceRequest
    {
        [StructField(0)]
        public Int32 DeviceID;
    }

    /// <summary>
    /// A path plus an untyped ArrayList whose element type the struct does not fix.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteFile
    {
        [StructField(0)]
        public String Path;
        [StructField(1)]
        public ArrayList List;
    }

    /// <summary>
    /// Copies the whole association request back alongside the Int32 result.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteFirewallPolicyAssociationReply
    {
        [StructField(0)]
        public ECDeleteFirewallPolicyAssociationRequest Request;
        [StructField(1)]
        public Int32 Result;
    }

    /// <summary>
    /// Besides the association ID, carries the folder or machine ID and its ECEntityType.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteFirewallPolicyAssociationRequest
    {
        [StructField(0)]
        public Int32 FirewallPolicyAssociationID;
        [StructField(1)]
        public Int32 FolderOrMachineID;
        [StructField(2)]
        public ECEntityType FolderOrMachineType;
    }

    [ProtocolStruct]
    internal struct ECDeleteFirewallPolicyReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public Int32 FirewallPolicyID;
    }

    [ProtocolStruct]
    internal struct ECDeleteFirewallPolicyRequest
    {
        [StructField(0)]
        public Int32 FirewallPolicyID;
    }

    /// <summary>
    /// Embeds the request by value, so both the rule ID and its policy ID come back with the
    /// result.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteFirewallRuleReply
    {
        [StructField(0)]
        public ECDeleteFirewallRuleRequest Request;
        [StructField(1)]
        public Int32 Result;
    }

    [ProtocolStruct]
    internal struct ECDeleteFirewallRuleRequest
    {
        [StructField(0)]
        public Int32 FirewallRuleID;
        [StructField(1)]
        public Int32 FirewallPolicyID;
    }

    [ProtocolStruct]
    internal struct ECDeleteFolderReply
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public Int32 ParentID;
        [StructField(2)]
        public Int32 Result;
    }

    [ProtocolStruct]
    internal struct ECDeleteFolderRequest
    {
        [StructField(0)]
        public Int32 FolderID;
    }

    /// <summary>
    /// Same single-field layout as ECDeleteGroupRequest, but a separate type.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteGroup
    {
        [StructField(0)]
        public Int32 GroupID;
    }

    [ProtocolStruct]
    internal struct ECDeleteGroupReply
    {
        [StructField(0)]
        public Int32 GroupID;
        [StructField(1)]
        public Int32 ParentID;
        [StructField(2)]
        public Int32 Result;
    }

    [ProtocolStruct]
    internal struct ECDeleteGroupRequest
    {
        [StructField(0)]
        public Int32 GroupID;
    }

    /// <summary>
    /// Identifies the device by a byte-array GUID, unlike ECDeleteDeviceRequest, which uses an
    /// Int32 DeviceID.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteRemoteDevice
    {
        [StructField(0)]
        public Byte[] GUID;
    }

    [ProtocolStruct]
    internal struct ECDeleteRoutingRuleReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public Int32 RoutingRuleID;
        [StructField(2)]
        public Int32 DeviceID;
    }

    [ProtocolStruct]
    internal struct ECDeleteRoutingRuleRequest
    {
        [StructField(0)]
        public Int32 RoutingRuleID;
    }

    /// <summary>
    /// Same single-field layout as ECDeleteUserRequest, but a separate type.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeleteUser
    {
        [StructField(0)]
        public Int32 UserID;
    }

    [ProtocolStruct]
    internal struct ECDeleteUserReply
    {
        [StructField(0)]
        public Int32 UserID;
        [StructField(1)]
        public Int32 ParentID;
        [StructField(2)]
        public Int32 Result;
    }

    [ProtocolStruct]
    internal struct ECDeleteUserRequest
    {
        [StructField(0)]
        public Int32 UserID;
    }

    /// <summary>
    /// Domain-level deregistration names the license only by serial number, which the reply echoes.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeregisterDomainLicenseReply
    {
        [StructField(0)]
        public Int32 Result;
        [StructField(1)]
        public String SerialNumber;
    }

    [ProtocolStruct]
    internal struct ECDeregisterDomainLicenseRequest
    {
        [StructField(0)]
        public string SerialNumber;
    }

    [ProtocolStruct]
    internal struct ECDeregisterLicenseSNReply
    {
        [StructField(0)]
        public Byte[] DeviceID;
        [StructField(1)]
        public Int32 Result;
        [StructField(2)]
        public String SerialNumber;
    }

    /// <summary>
    /// Device-level deregistration adds the byte-array DeviceID at index 0; the reply echoes both
    /// it and the serial.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeregisterLicenseSNRequest
    {
        [StructField(0)]
        public Byte[] DeviceID;
        [StructField(1)]
        public String SerialNumber;
    }

    /// <summary>
    /// One desktop session, with two separate flags for whether it is the console session and
    /// whether it is the current one.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDesktopSession
    {
        [StructField(0)]
        public Int32 SessionID;
        [StructField(1)]
        public String SessionName;
        [StructField(2)]
        public String Username;
        [StructField(3)]
        public bool IsConsole;
        [StructField(4)]
        public bool IsCurrent;
    }

    [ProtocolStruct]
    internal struct ECDeviceCanRequestAssistanceNotify
    {
        [StructField(0)]
        public bool CanRequestAssistance;
    }

    [ProtocolStruct]
    internal struct ECDeviceCloseRequestAssistanceReply
    {
        [StructField(0)]
        public ECDeviceCloseRequestAssistanceResult Result;
    }

    /// <summary>
    /// Success is 0 and GenericError 1, the reverse of most result enums in this file, so a
    /// default-initialized ECDeviceCloseRequestAssistanceReply reads as Success.
    /// </summary>
    internal enum ECDeviceCloseRequestAssistanceResult
    {
        Success = 0,
        GenericError = 1,
    }

    /// <summary>
    /// Two independent flags; the struct sets no rule tying one to the other.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceConfigurationNotify
    {
        [StructField(0)]
        public bool UpdateConnectionLogEnabled;
        [StructField(1)]
        public bool ConnectionLogEnabled;
    }

    /// <summary>
    /// Adds a domain ID and nests the device settings struct by value.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceConfigurationServerNotification
    {
        [StructField(0)]
        public int domainID;
        [StructField(1)]
        public ECDeviceConfigurationNotify deviceConfig;
    }

    /// <summary>
    /// Device description keyed by a byte-array DeviceID, with version numbers as UInt32 and all
    /// addresses as strings.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceInfo
    {
        [StructField(0)]
        public Byte[] DeviceID;
        [StructField(1)]
        public String DeviceName;
        [StructField(2)]
        public UInt32 ProtocolVersion;
        [StructField(3)]
        public UInt32 ProtocolFlags;
        [StructField(4)]
        public UInt32 ClientVersion;
        [StructField(5)]
        public String PublicIP;
        [StructField(6)]
        public String PrivateIP;
        [StructField(7)]
        public String PrivateBridgeIP;
        [StructField(8)]
        public String PrivateWANIP;
        [StructField(9)]
        public ECLicenseType LicenseType;
        [StructField(10)]
        public bool IsOnline;
    }

    /// <summary>
    /// Adds an Int32 ID at index 0, which pushes every field shared with ECDeviceInfo one place
    /// later (DeviceID 0 to 1, IsOnline 10 to 11), then appends serial number, the OS version parts
    /// and further Int32 fields.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceInfoV3
    {
        [StructField(0)]
        public Int32 ID;
        [StructField(1)]
        public Byte[] DeviceID;
        [StructField(2)]
        public String Name;
        [StructField(3)]
        public UInt32 ProtocolVersion;
        [StructField(4)]
        public UInt32 ProtocolFlags;
        [StructField(5)]
        public UInt32 ClientVersion;
        [StructField(6)]
        public String PublicIP;
        [StructField(7)]
        public String PrivateIP;
        [StructField(8)]
        public String PrivateBridgeIP;
        [StructField(9)]
        public String PrivateWANIP;
        [StructField(10)]
        public ECLicenseType LicenseType;
        [StructField(11)]
        public bool IsOnline;
        [StructField(12)]
        public String SerialNumber;
        [StructField(13)]
        public Int32 OSPlatformID;
        [StructField(14)]
        public Int32 OSMajor;
        [StructField(15)]
        public Int32 OSMinor;
        [StructField(16)]
        public Int32 OSBuild;
        [StructField(17)]
        public Int32 OSServicePack;
        [StructField(18)]
        public Int32 OSSuiteMask;
        [StructField(19)]
        public Int32 OEMID;
        [StructField(20)]
        public Int32 SystemFamily;
        [StructField(21)]
        public Int32 Unused2;
        [StructField(22)]
        public Int32 Unused3;
        [StructField(23)]
        public Int32 Unused4;
        [StructField(24)]
        public Byte[] Unused5;
    }

    /// <summary>
    /// Wraps an untyped ArrayList; the element type is not fixed by the struct.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceList
    {
        [StructField(0)]
        public ArrayList List;
    }

    [ProtocolStruct]
    internal struct ECDeviceOpenRequestAssistanceReply
    {
        [StructField(0)]
        public ECDeviceOpenRequestAssistanceResult Result;
    }

    [ProtocolStruct]
    internal struct ECDeviceOpenRequestAssistanceRequest
    {
        [StructField(0)]
        public string RequestName;
        [StructField(1)]
        public string RequestContactInfo;
        [StructField(2)]
        public string RequestDescription;
    }

    /// <summary>
    /// Success 0, GenericError 1, NotEnabled 2; as with the close reply, a default Result reads as
    /// Success.
    /// </summary>
    internal enum ECDeviceOpenRequestAssistanceResult
    {
        Success = 0,
        GenericError = 1,
        NotEnabled = 2,
    }

    /// <summary>
    /// Domain name, license type and serial number lead the struct, followed by indices 3 to 10.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceRegistrationInfo
    {
        [StructField(0)]
        public String DomainName;
        [StructField(1)]
        public ECLicenseType LicenseType;
        [StructField(2)]
        public String SN;
        [StructField(3)]
        public String Unused1;
        [StructField(4)]
        public String Unused2;
        [StructField(5)]
        public String Unused3;
        [StructField(6)]
        public String Unused4;
        [StructField(7)]
        public Int32 Unused5;
        [StructField(8)]
        public Int32 Unused6;
        [StructField(9)]
        public Int32 Unused7;
        [StructField(10)]
        public Int32 Unused8;
    }

    [ProtocolStruct]
    internal struct ECDeviceRequireInfoForAssistanceRequestNotify
    {
        [StructField(0)]
        public bool RequireInfoForAssistanceRequest;
    }

    /// <summary>
    /// Adds DomainID at index 0, so the flag that sits at index 0 in
    /// ECDeviceRequireInfoForAssistanceRequestNotify moves to index 1.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDeviceRequireInfoForAssistanceRequestNotifyToRemoteDevices
    {
        [StructField(0)]
        public int DomainID;
        [StructField(1)]
        public bool RequireInfoForAssistanceRequest;
    }

    /// <summary>
    /// Bit flags meant to be combined: Machines | Users is 0x03, and All is 0x01 | 0x02 | 0x04 |
    /// 0x08 | 0x10 | 0x1000 = 0x101F. Recursive sits at 0x1000, leaving 0x20 to 0x800 unassigned.
    /// </summary>
    [Flags]
    internal enum ECDirectoryContentFlags
    {
        None = 0,
        Machines = 0x01,
        Users = 0x02,
        Groups = 0x04,
        Policies = 0x08,
        Folders = 0x10,
        Recursive = 0x1000,
        All = Machines | Users | Groups | Policies | Folders | Recursive,
    }

    /// <summary>
    /// Echoes the requested FolderID and Filter and holds one typed list per content kind, matching
    /// the kind bits of ECDirectoryContentFlags.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDirectoryContentReply
    {
        [StructField(0)]
        public int FolderID;
        [StructField(1)]
        public ECDirectoryContentFlags Filter;
        [StructField(2)]
        public List<ECFolderInfo> Directories;
        [StructField(3)]
        public List<ECMachineInfo> Machines;
        [StructField(4)]
        public List<ECUserInfoV2> Users;
        [StructField(5)]
        public List<ECGroupInfo> Groups;
        [StructField(6)]
        public List<ECFirewallPolicyInfo> FirewallPolicies;
    }

    [ProtocolStruct]
    internal struct ECDirectoryContentRequest
    {
        [StructField(0)]
        public int FolderID;
        [StructField(1)]
        public ECDirectoryContentFlags Filter;
    }

    /// <summary>
    /// After ItemType, Name, ID and IsAdmin, the fields from ProtocolVersion to IsOnline appear in
    /// the same order as in ECDeviceInfo, with DeviceID at index 4 instead of 0.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDirectoryItem
    {
        [StructField(0)]
        public ECItemTypeEnum ItemType;
        [StructField(1)]
        public String Name;
        [StructField(2)]
        public Int32 ID;
        [StructField(3)]
        public bool IsAdmin;
        [StructField(4)]
        public Byte[] DeviceID;
        [StructField(5)]
        public UInt32 ProtocolVersion;
        [StructField(6)]
        public UInt32 ProtocolFlags;
        [StructField(7)]
        public UInt32 ClientVersion;
        [StructField(8)]
        public String PublicIP;
        [StructField(9)]
        public String PrivateIP;
        [StructField(10)]
        public String PrivateBridgeIP;
        [StructField(11)]
        public String PrivateWANIP;
        [StructField(12)]
        public ECLicenseType LicenseType;
        [StructField(13)]
        public bool IsOnline;
    }

    /// <summary>
    /// A folder's listing with its permission flags and an untyped ArrayList of entries.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDirectoryList
    {
        [StructField(0)]
        public Int32 FolderID;
        [StructField(1)]
        public ECPermissionFlag PermissionFlags;
        [StructField(2)]
        public ArrayList List;
    }

    [ProtocolStruct]
    internal struct ECDirectoryListRequest
    {
        [StructField(0)]
        public Int32 FolderID;
    }

    [ProtocolStruct]
    internal struct ECDisconnect
    {
        [StructField(0)]
        public Byte[] PeerID;
    }

    /// <summary>
    /// Display size and choice of monitor, all as Int32.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDisplaySettingsChanged
    {
        [StructField(0)]
        public Int32 Width;
        [StructField(1)]
        public Int32 Height;
        [StructField(2)]
        public Int32 SelectedDisplay;
        [StructField(3)]
        public Int32 DisplayCount;
        [StructField(4)]
        public Int32 PrimaryDisplay;
    }

    /// <summary>
    /// One domain operation entry: author and target IDs, target type, operation, result and time,
    /// plus TemplateID and parameters tied to ECDomainOperationTemplateLog.ID.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDomainOperationLog
    {
        [StructField(0)]
        public Int32 AuthorID;
        [StructField(1)]
        public Int32 TargetID;
        [StructField(2)]
        public DomainOperationLogsTargetType TargetType;
        [StructField(3)]
        public DomainOperationLogsOperation Operation;
        [StructField(4)]
        public DomainOperationLogsResult Result;
        [StructField(5)]
        public MyDateTimeOffset Timestamp;
        [StructField(6)]
        public Int32 TemplateID;
        [StructField(7)]
        public List<string> TemplateParameters;
    }

    [ProtocolStruct]
    internal struct ECDomainOperationLogsReply
    {
        [StructField(0)]
        public ECDomainOperationLogsResult Result;
        [StructField(1)]
        public List<ECDomainOperationLog> LogList;
        [StructField(2)]
        public List<ECDomainOperationTemplateLog> LogTemplate;
    }

    /// <summary>
    /// Filters by author and target name as strings and by target ID, type, operation and result,
    /// with the range in MyDateTimeOffset.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDomainOperationLogsRequest
    {
        [StructField(0)]
        public string AuthorName;
        [StructField(1)]
        public Int32 TargetID;
        [StructField(2)]
        public DomainOperationLogsTargetType TargetType;
        [StructField(3)]
        public string TargetName;
        [StructField(4)]
        public DomainOperationLogsOperation Operation;
        [StructField(5)]
        public DomainOperationLogsResult Result;
        [StructField(6)]
        public MyDateTimeOffset FromDate;
        [StructField(7)]
        public MyDateTimeOffset ToDate;
    }

    /// <summary>
    /// FromDatePrecedeToDate at 2 shifts LogAmountExceeded to 3 and UnauthorizedOperation to 4,
    /// while the connection-log result enums put those at 2 and 3; the numbers can't be shared
    /// across these enums.
    /// </summary>
    internal enum ECDomainOperationLogsResult
    {
        GenericError = 0,
        Success,
        FromDatePrecedeToDate,
        LogAmountExceeded,
        UnauthorizedOperation,
    }

    [ProtocolStruct]
    internal struct ECDomainOperationTemplateLog
    {
        [StructField(0)]
        public Int32 ID;
        [StructField(1)]
        public string Template;
    }

    /// <summary>
    /// Domain-wide settings: four boolean switches, the require-info flag and two notification
    /// email strings.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDomainOptions
    {
        [StructField(0)]
        public bool ConnectionCommentEnabled;
        [StructField(1)]
        public bool ConnectionLogEnabled;
        [StructField(2)]
        public bool StrongPasswordPolicyEnabled;
        [StructField(3)]
        public bool EnforcePasswordChangeNextLogin;
        [StructField(4)]
        public string AssistanceRequestNotificationEmail;
        [StructField(5)]
        public bool RequireInfoForAssistanceRequest;
        [StructField(6)]
        public string AccountingNotificationEmail;
    }

    /// <summary>
    /// Activated and LicenseType are plain Int32 here.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDomainProperties
    {
        [StructField(0)]
        public String DomainName;
        [StructField(1)]
        public bool SendActivation;
        [StructField(2)]
        public String CompanyName;
        [StructField(3)]
        public String Address;
        [StructField(4)]
        public String City;
        [StructField(5)]
        public String State;
        [StructField(6)]
        public String Zip;
        [StructField(7)]
        public String Country;
        [StructField(8)]
        public String ContactName;
        [StructField(9)]
        public String Phone;
        [StructField(10)]
        public String EMail;
        [StructField(11)]
        public String SerialNumber;
        [StructField(12)]
        public String unused1;
        [StructField(13)]
        public String unused2;
        [StructField(14)]
        public String sUnused4;
        [StructField(15)]
        public String sUnused5;
        [StructField(16)]
        public Int32 Activated;
        [StructField(17)]
        public Int32 LicenseType;
    }

    /// <summary>
    /// Keeps indices 0 to 10 (DomainName to EMail) as in ECDomainProperties, then replaces the
    /// serial number and trailing fields with two DomainLicenseStatus values, a list of
    /// ECLicenseInfo and a DateTime expiration.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDomainPropertiesV2
    {
        [StructField(0)]
        public string DomainName;
        [StructField(1)]
        public bool SendActivation;
        [StructField(2)]
        public string CompanyName;
        [StructField(3)]
        public string Address;
        [StructField(4)]
        public string City;
        [StructField(5)]
        public string State;
        [StructField(6)]
        public string Zip;
        [StructField(7)]
        public string Country;
        [StructField(8)]
        public string ContactName;
        [StructField(9)]
        public string Phone;
        [StructField(10)]
        public string EMail;
        [StructField(11)]
        public DomainLicenseStatus UbiquityLicenseStatus;
        [StructField(12)]
        public DomainLicenseStatus DeprecatedUniQloudLicenseStatus;
        [StructField(13)]
        public List<ECLicenseInfo> DomainLicenses;
        [StructField(14)]
        public DateTime DomainExpirationTime;
    }

    /// <summary>
    /// One drawing step: the tool, an Int32 X and Y, the mouse action and optional text.
    /// </summary>
    [ProtocolStruct]
    internal struct ECDrawARObject
    {
        [StructField(0)]
        public ARDrawingTool DrawingTool;
        [StructField(1)]
        public int X;
        [StructField(2)]
        public int Y;
        [StructField(3)]
        public MouseAction MouseAction;
        [StructField(4)]
        public String Text;
    }

    /// <summary>
    /// Latitude and Longitude are Int32, not floating point.
    /// </summary>
    [ProtocolStruct]
    internal struct ECEditDeviceGeolocation
    {
        [StructField(0)]
        public Int32 DeviceID;
        [StructField(1)]
        public string Address;
        [StructField(2)]
        public Int32 Latitude;
        [StructField(3)]
        public Int32 Longitude;
    }

    /// <summary>
    /// Targets the device by Int32 ID and replaces its notes with the given string.
    /// </summary>
    [ProtocolStruct]
    internal struct ECEditDeviceNotesRequest
    {
        [StructField(0)]
        public int DeviceID;
        [StructField(1)]
        public string Notes;
    }
}
