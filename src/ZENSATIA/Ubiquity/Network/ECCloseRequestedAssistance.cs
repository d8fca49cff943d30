namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Success is 0 here.
    /// Here Success is 0 and GenericError is 1, the reverse of several other result enums.
    /// </summary>
    internal enum ECCloseRequestedAssistanceResult
    {
        Success = 0,
        GenericError = 1,
        Unauthorized = 2
    }

    /// <summary>
    /// Echoes the device GUID with the result.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCloseRequestedAssistanceReply
    {
        [StructField(0)]
        public byte[] DeviceGUID;
        [StructField(1)]
        public ECCloseRequestedAssistanceResult Result;
    }

    /// <summary>
    /// The device and the closing comment.
    /// </summary>
    [ProtocolStruct]
    internal struct ECCloseRequestedAssistanceRequest
    {
        [StructField(0)]
        public byte[] DeviceGUID;
        [StructField(1)]
        public string Comment;
    }
}
