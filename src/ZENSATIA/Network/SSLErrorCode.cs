namespace ZENSATIA.Network
{
    /// <summary>
    /// Several success codes share 0, so a 0 result cannot tell which operation succeeded.
    /// </summary>
    internal enum SSLErrorCode : int
    {
        /// <summary>
        /// OK, HANDSHAKE_OK, READ_OK and WRITE_OK all share the value 0, so a switch on this enum
        /// can use only one of them as a case label.
        /// </summary>
        NOT_CONNECTED = -1,
        OK = 0,
        HANDSHAKE_OK = 0,
        READ_OK = 0,
        WRITE_OK = 0,

        UNKNOWN_ERROR = 1,
        COMMUNICATION_ERROR = 2,

        /// <summary>
        /// PolarSSL return code = -9984
        /// </summary>
        INVALID_CERTIFICATE = 3,
        /// <summary>
        /// PolarSSL return code = -0x2700
        /// </summary>
        INVALID_PEER_SUBJECT_NAME = 4,
        /// <summary>
        /// PolarSSL return code = -0x41
        /// </summary>
        NO_HANDSHAKE_PERFORMED = 5,

        /// <summary>
        /// Codes 1 and above are failures, except HANDSHAKE_TO_CONTINUE and WRITE_TO_CONTINUE,
        /// which mean the operation is still pending.
        /// </summary>
        ZERO_READ = 6,

        EXPIRED_CERTIFICATE = 7,
        SELF_SIGNED_CERTIFICATE = 8
        , HANDSHAKE_TO_CONTINUE = 9
        , WRITE_TO_CONTINUE = 10
    }
}
