/*
 * Static helpers for IPv4 text and sockets. IsIP accepts only four dot-separated parts, each
 * between 0 and 255. ParseIPtoUInt relies on IsIP and packs the four parts into one unsigned
 * integer, with the first part in the high byte. AddressStripPort removes a ":port" suffix, and
 * CloseSocket shuts down, closes and clears a socket variable.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace ZENSATIA.Network
{
	/// <summary> Common and helpful network functions.
	/// </summary>
	
	internal class NetworkUtils 
	{
		public NetworkUtils()
		{
			
		}
		/// <summary> Returns true if a string is 4 numbers and dots.
		/// </summary>
		/// <param name="ip">Ip string.
		/// </param>
		/// <returns>Boolean.
		/// </returns>
		public static bool IsIP(string ip)
		{
			// Invalid IP?
			if (ip == "0.0.0.0")
			{
				return false;
			}

			// A null string skips the all-zero comparison above and is rejected here.
			if (string.IsNullOrEmpty(ip))
			{
				return false;
			}
			string[] parts = ip.Split(new char[] { '.' });

			if (parts.Length == 4)
			{
				for (int i = 0; i < 4; i++)
				{
					string part = parts[i];
					if (part.Length == 0)
					{
						return false;
					}
					int number = 0;
					try
					{
						number = int.Parse(part);
					}
					catch
					{
						// Not numeric.
						return false;
					}
					// int.Parse accepts a leading minus sign, so "-1" parses and is rejected by
					// this range check, as is "256".
					if (number < 0 || number > 255)
					{
						return false;
					}
				}
				return true;
			}
			
			return false;
            
		}
        /// <summary>
        /// Takes the socket by ref so the caller's variable ends up null. Shutdown runs only while
        /// the socket is connected and its errors are ignored; Close always runs through the
        /// finally block.
        /// </summary>
        public static void CloseSocket(ref Socket socket)
        {
            try
            {
                if (socket != null)
                {
                    try
                    {
                        if (socket.Connected)
                        {
                            socket.Shutdown(SocketShutdown.Both);
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        socket.Close();
                    }
                }
            }
            catch
            {
            }
            socket = null;
        }

        public static string AddressStripPort(string ip)
        {
            if (ip.IndexOf(":") != -1)
            {
                return ip.Substring(0, ip.IndexOf(":"));
            }
            else
            {
                return ip;
            }
        }
        public static uint ParseIPtoUInt(string ip)
        {
            uint result = 0;
            if (IsIP(ip))
            {
                string[] bytes = ip.Split(new char[] { '.' });
                if (bytes.Length == 4)
                {
                    for (int n = 0; n < 3; n++)
                    {
                        result += uint.Parse(bytes[n]);
                        result <<= 8;                  
                    }
                    result += uint.Parse(bytes[3]);
                }
            }
            return result;
        }
	}
}
