/*
 * Request and reply pairs for three operations that each take a server address, plus a reply
 * carrying an anonymous id and password. Two of the replies hold only an int Result, while the
 * serial-number reply also returns an address and a serial number.
 */
using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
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
        /// <summary>
        /// Certificates is a generic List of strings, unlike the untyped ArrayList used by some
        /// other messages.
        /// </summary>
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

    /// <summary>
    /// Unlike the other replies here, it has no Result field, only the id and password.
    /// </summary>
    [ProtocolStruct]
    internal struct ECAnonymousPasswordChangeReply
	{
		[StructField(0)]
        public string AnonymousID;
		[StructField(1)]
        public string AnonymousPassword;
	}
}
