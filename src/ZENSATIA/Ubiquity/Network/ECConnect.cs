using System;

namespace ZENSATIA.Ubiquity.Network
{
    #region EC: Device Connection

    #region EC_Connect

    /// <summary>
    /// Represents a connection request
    /// Either DeviceID or the anonymous id and password name the target; supervisor fields describe
    /// the caller.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnect
    {
        /// <summary>
        /// Either DeviceID or the anonymous ID and password pair identifies the target device.
        /// </summary>
        [StructField(0)]
        public byte[] DeviceID;	// NULL for anonymous connection
        [StructField(1)]
        public string AnonymousID;			// Empty if deviceID != NULL
        [StructField(2)]
        public string AnonymousPassword;	// Empty if deviceID != NULL
        [StructField(3)]
        public byte[] SupervisorID;			// Empty if this is an anonymous operation or not a supervised connect
        [StructField(4)]
        public string SupervisorName;
        [StructField(5)]
        public string SupervisorPublicIP;
        [StructField(6)]
        public bool IsOwn;					// true if linked to a user own device
        /// <summary>
        /// Identifies the connection.
        /// </summary>
        [StructField(7)]
        public int ConnectionID;
        /// <summary>
        /// Field 8 was added last; readers that know only fields 0 to 7 must still accept the
        /// message.
        /// </summary>
        [StructField(8)]
        public bool RuntimeRequireUserAuthorization;
    }

    #endregion EC_Connect

    #region EC_ConnectReply

    /// <summary>
    /// Connection reply codes
    /// Codes start at 1; 0 is not a defined reply.
    /// </summary>
    internal enum ConnectReplyCode
    {
        /// <summary>
        /// Ok starts at 1, so 0 is not a valid code.
        /// </summary>
        Ok = 1,
        AlreadyControlled,			/* Device already controlled by another operator */
        GenericRefused,				/* Connection refused from client */
        AnonymousNotFound,			/* Anonymous GUID not found */
        Unlicensed,					/* No available license */
        DomainConnectionsExceeded,	/* Connections exceeded on this domain */
        DomainUnlicensed,			/* No license on this domain */
        DeviceNotFound,				/* No existing device */
        VersionMismatch,			/* Client version not high enough to support server version */
        /// <summary>
        /// This value is 10.
        /// </summary>
        RuntimeUserAuthorizationNotSupported
    }

    /// <summary>
    /// The server reply message to a connect request
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectReply
    {
        /// <summary>
        /// Fields must be read in StructField order, 0 to 18. Adding one shifts nothing only if it
        /// goes at the end.
        /// </summary>
        [StructField(0)]
        public ConnectReplyCode ResultCode;

        [StructField(1)]
        public byte[] DeviceID;			// Will be the same of SupervisedDeviceID if this is not an anonymous connect

        [StructField(2)]
        public string DeviceName;

        /// <summary>
        /// The uint fields are 4 bytes each on the wire.
        /// </summary>
        [StructField(3)]
        public uint ProtocolVersion;	// Same as define in Protocol.h

        [StructField(4)]
        public uint ProtocolFlags;		// Protocol flags from DomainInfo.h

        [StructField(5)]
        public uint ClientVersion;		// Client version

        [StructField(6)]
        public string PublicIP;			// Public ip of the supervised device

        [StructField(7)]
        public string PrivateIP;		// Any ip of the supervised device

        [StructField(8)]
        public string PrivateBridgeIP;	// Ip of supervised on bridge connection

        [StructField(9)]
        public string PrivateWANIP;		// Supervised device WAN ip

        [StructField(10)]
        public ECLicenseType LicenseType;

        /// <summary>
        /// TAP is the TCP accept port.
        /// </summary>
        [StructField(11)]
        public int TAP;					// Tcp accept port

        [StructField(12)]
        public bool IsOwn;

        [StructField(13)]
        public string CurrentSupervisorUser;

        [StructField(14)]
        public string CurrentSupervisorPublicIP;

        /// <summary>
        /// The permissions granted for this connection.
        /// </summary>
        [StructField(15)]
        public ECPermissionFlag PositivePermissionMask;

        [StructField(16)]
        public int ConnectionID;

        [StructField(17)]
        public bool ConnectionEndCommentEnabled;

        [StructField(18)]
        public bool WaitForRuntimeAccessAuthorization;
    }

    #endregion EC_ConnectReply
    #endregion EC: Device Connection

    #region Connection Logs
    /// <summary>
    /// One entry of the connection log: user, device and connection times.
    /// </summary>
    [ProtocolStruct]
    internal struct ECConnectionInfo
    {
        [StructField(0)]
        public int UserID;

        [StructField(1)]
        public string UserName;

        [StructField(2)]
        public int DeviceID;

        [StructField(3)]
        public string DeviceName;

        /// <summary>
        /// Sent as ticks. Missing trailing bytes decode to Protocol.UnsetDate.
        /// </summary>
        [StructField(4)]
        public DateTime ConnectionTime;

        [StructField(5)]
        public DateTime DisconnectionTime;
    }
    #endregion
}
