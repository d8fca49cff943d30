using System;

namespace ZENSATIA.Network
{
    /// <summary>
    /// Bit flags that can be combined. The values are spread across separate bits so that any set
    /// of flags can be tested independently.
    /// Bit values are combined with OR; each member needs its own bit.
    /// </summary>
    [Flags]
    internal enum SocketTransportFlags
    {
        None = 0x00,
        SSLFakeBytes = 0x01,
        /// <summary>
        /// This flag is only supported by PolarSSL and disappeared whith OpenSSL.
        /// Should be evaluated the possibility to remove it also in PolarSSL providw similar featurres can be obtained
        /// disabling some
        /// certificate check
        /// </summary>
        SSLHandshakeOnly = 0x02,
        ContinuousReceive = 0x10,
        NoDelay = 0x0100,
        ServerRole = 0x1000,
        VerboseLogs = 0x2000,
        /// <summary>
        /// This flag is at bit 16.
        /// The member name is spelled this way and must stay as is for code that refers to it.
        /// </summary>
        DiscardPackectsOnThresholdReached = 0x00010000
    }
}
