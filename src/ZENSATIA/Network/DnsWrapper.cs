using System;
using System.Net;
using System.Net.Sockets;

namespace ZENSATIA.Network
{
    /// <summary>
    /// Encapsulation of Dns class
    /// </summary>
    class DnsWrapper
    {
        /// <summary>
        /// Get host entry using Dns class
        /// </summary>
        /// <param name="hostNameOrAddress">Host name or address</param>
        /// <returns>Host entry</returns>
        public static IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            // Throws on resolution failure; ResolveStringAddress catches that.
            return Dns.GetHostEntry(hostNameOrAddress);
        }

        /// <summary>
        /// Resolve a string address
        /// </summary>
        /// <param name="genericAddress">Host name or numeric address</param>
        /// <returns>Numeric ip address</returns>
        public static IPAddress ResolveStringAddress(string genericAddress)
        {
            try
            {
                IPAddress address = null;

                // Spaces are stripped before parsing, so "10. 0.0.1" is accepted.
                genericAddress = genericAddress.Replace(" ", string.Empty);
                if (NetworkUtils.IsIP(genericAddress))
                {
                    address = IPAddress.Parse(genericAddress);
                }
                else
                {
                    IPHostEntry hostEntry = DnsWrapper.GetHostEntry(genericAddress);
                    // Only the first IPv4 address is returned. Returns null when the name has only
                    // IPv6 addresses, or on any error.
                    foreach (var addr in hostEntry.AddressList)
                    {
                        if (addr.AddressFamily == AddressFamily.InterNetwork)
                            return addr;
                    }
                }
                return address;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
