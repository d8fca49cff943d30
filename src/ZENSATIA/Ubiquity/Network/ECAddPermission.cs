using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Echoes the request fields, then adds Result, LockedMask, ID and Name. The StructField
    /// indices set the field order.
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

        /// <summary>
        /// The result code as a plain int.
        /// </summary>
        [StructField(6)]
        public int Result;

        [StructField(7)]
        public ECPermissionFlag LockedMask;

        [StructField(8)]
        public int ID;

        [StructField(9)]
        public string Name;
    }

    /// <summary>
    /// Its fields match the first six fields of the reply.
    /// </summary>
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
}
