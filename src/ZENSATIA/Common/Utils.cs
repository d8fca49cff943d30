using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography;

namespace ZENSATIA.Common
{
    static class Utils
    {
        /// <summary>
        /// 1000 * 60 * 60 * 24 = 86,400,000 ms.
        /// </summary>
        public const int ONE_DAY_MS = 1000 * 60 * 60 * 24;

        /// <summary>
        /// The executable extension. Linux executables have no file extension at all.
        /// </summary>
        public const String EXECUTABLE_EXTENSION = "";
        
        public static bool Is64BitOperatingSystem
        {
            get
            {
                return Environment.Is64BitOperatingSystem;
            }
        }

        public static bool IsWindows8OrNewer
        {
            get
            {
                // 6.2.9200 is the Windows 8 release build. Any platform other than Win32NT returns
                // false.
                Version windows8 = new Version(6, 2, 9200, 0);
                return ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                        (Environment.OSVersion.Version >= windows8));
            }
        }

        public static bool IsVistaOrGreater
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return false;
                }
                // Any major version of 6 or above on Win32NT counts, so 6.1 and 6.2 also return
                // true.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    return false;
                }
                return true;
            }
        }

        public static string GetBasePath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public static bool IsValidGenericField(string s)
        {
            // Rejects text containing any of < > " ' [ ]. An empty string passes, and a null
            // string throws.
            if (s.Contains("<"))
                return false;
            if (s.Contains(">"))
                return false;
            if (s.Contains("\""))
                return false;
            if (s.Contains("'"))
                return false;
            if (s.Contains("["))
                return false;
            if (s.Contains("]"))
                return false;
            return true;
        }

        /// <summary>
        // Returns the number of milliseconds that have elapsed since the
        // system was started.
        /// </summary>
        public static int TickCount
        {
            get
            {
                return Environment.TickCount;
            }
        }
        public static int ExpiredTickCount
        {
            get
            {
                // Plain int subtraction: TickCount 1000 gives -86399000. Near int.MinValue, the
                // result wraps to a large positive value.
                return Environment.TickCount - ONE_DAY_MS;
            }
        }

        public static string AddressStripPort(string ip)
        {
            if (ip.IndexOf(":") != -1)
            {
                return ip.Substring(0, ip.IndexOf(":"));
            }
            return ip;
        }

        public static string IPEndpointStripAddress(string ep)
        {
            if (ep.IndexOf(":") != -1)
            {
                return ep.Substring(ep.IndexOf(":")+1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Retrieve the UTF-8 BOM as a character string (without .NET intercepting it ass Unicode character).
        /// </summary>
        /// <returns>The UTF-8 BOM as character string itself.</returns>
        public static String GetUtf8BomAsString()
        {
            // Decoding the three-byte preamble yields the single character U+FEFF.
            Byte[] bom = UTF8Encoding.UTF8.GetPreamble();
            return UTF8Encoding.UTF8.GetString(bom, 0, bom.Length);
        }

        public static bool CompareByteArrays(byte[] array1, byte[] array2)
        {
            // Two nulls compare equal, while exactly one null compares unequal.
            if (array1 == null && array2 == null)
                return true;

            if ((array1 != null && array2 == null) || (array1 == null && array2 != null))
                return false;
                
            if (array1.Length != array2.Length)
                return false;

            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CompareByteArrays(byte[] array1, byte[] array2, int length)
        {
            // Arrays shorter than length return false instead of raising an index error. Null
            // arrays throw.
            if (array1.Length < length || array2.Length < length)
                return false;

            for (int i = 0; i < length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CompareByteArrays(byte[] array1, byte[] array2, int off1, int off2, int length)
        {
            // Both ranges must fit. Comparing 4 bytes at off1 = 2 needs array1.Length of at least
            // 6.
            if (array1.Length < off1 + length || array2.Length < off2 + length)
                return false;

            for (int i = 0; i < length; i++)
            {
                if (array1[i + off1] != array2[i + off2])
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true if array contains all zeros
        /// </summary>
        /// <param name="array1"></param>
        /// <returns></returns>
        public static bool IsArrayZero(byte[] array1)
        {
            // An empty array counts as all zeros.
            for (int i = 0; i < array1.Length; i++)
                if (array1[i] != 0)
                    return false;
            return true;
        }

        public static string BinaryGuidToString(byte[] ba)
        {
            if (ba == null)
                return "{null}";
            try
            {
                // Guid needs exactly 16 bytes. Any other length throws and falls through to
                // "{null}".
                Guid g = new Guid(ba);
                return "{" + g.ToString() + "}";
            }
            catch
            {
            }
            return "{null}";
        }

        /// <summary>
        /// Formats Bytes to output (with Megabytes ir Kilobytes or Bytes)
        /// </summary>
        /// <param name="byt"></param>
        /// <returns></returns>
        public static string FormatBytes(long byt)
        {
            // Below 1 MiB, the KB value is rounded up: 0 gives "0 KB", 1 gives "1 KB" and 1536
            // gives "2 KB".
            if (byt < 1048576L)
            {
                Double dblKbps = Math.Ceiling((double)byt / 1024);
                return dblKbps.ToString("N0") + " KB";
            }
            else
            {
                // Integer division drops the sub-KB remainder first. For example, 1572864 gives
                // "1.50 MB".
                double dblMbps = (byt / 1024 / 1024.0);
                return dblMbps.ToString("N2") + " MB";
            }
        }


        /// <summary>
        /// Close a connection-oriented socket and null-assign it.
        /// 
        /// Details:
        ///  * Will call Shutdown if the socket is connected.
        ///  * Will call Close.
        ///  * Will null-assign the given socket for easy use and clean destructor code.
        /// </summary>
        /// <param name="socket">The socket to close (required).</param>
        public static void CloseSocket(ref Socket socket)
        {
            try
            {
                if (socket != null)
                {
                    // Shutdown errors are ignored so that Close still runs.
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

                    socket.Close();
                }
            }
            catch
            {
            }

            // Null-assigned even when Close threw, so a second call does nothing.
            socket = null;
        }

        /// <summary>
        /// Convert a contiguous byte array to hexadecimal text. Majority of code borrowed from http://msdn.microsoft.com/en-us/library/aa287107.aspx.
        /// </summary>
        /// <param name="bytes">The byte array of binary bytes (required).</param>
        /// <returns>The hexadecimal representation of the byte array (required).</returns>
        public static string BytesToHex(byte[] bytes)
        {
            return BytesToHex(bytes, bytes.Length);
        }

        /// <summary>
        /// Convert a contiguous byte array to hexadecimal text. Majority of code borrowed from http://msdn.microsoft.com/en-us/library/aa287107.aspx.
        /// </summary>
        /// <param name="bytes">The byte array of binary bytes (required).</param>
        /// <param name="length">The length of the array to consider for conversion..</param>
        /// <returns>The hexadecimal representation of the byte array (required).</returns>
        public static string BytesToHex(byte[] bytes, int length)
        {
            // Two characters per byte. Only the first length bytes are read.
            char[] charhex = new char[length << 1];

            byte by;
            for (int i = 0, x = 0; i < length; i++, x++)
            {
                by = (byte)(bytes[i] >> 4);
                // Nibbles 0-9 map to '0'-'9' and 10-15 map to 'a'-'f', since 10 + 0x37 + 0x20 =
                // 0x61 = 'a'. So {0x0F, 0xA0} gives "0fa0".
                charhex[x] = (char)(by > 9 ? by + 0x37 + 0x20 : by + 0x30);
                by = (byte)(bytes[i] & 0x0F);
                charhex[++x] = (char)(by > 9 ? by + 0x37 + 0x20 : by + 0x30);
            }

            return new string(charhex);
        }

        /// <summary>
        /// Convert a contiguous hexadecimal string to a byte array.
        /// </summary>
        /// <param name="str">The hexadecimal texadecimal representation of the byte array (required).</param>
        /// <returns>The converted byte array (required).</returns>
        public static byte[] HexToBytes(string str)
        {
            // Empty or odd-length text gives an empty array instead of throwing.
            if (str.Length == 0 || str.Length % 2 != 0)
                return new byte[0];

            byte[] buffer = new byte[str.Length / 2];
            char c;
            for (int i = 0, j = 0; i < buffer.Length; i++, j++)
            {
                // Convert first half of byte
                c = str[j];
                // Accepts both letter cases: "0fA0" gives {0x0F, 0xA0}.
                buffer[i] = (byte)((c > '9' ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0')) << 4);

                // Convert second half of byte
                c = str[++j];
                buffer[i] |= (byte)(c > '9' ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0'));
            }

            return buffer;
        }

        /// <summary>
        /// Check to see if an IP-address is valid.
        /// </summary>
        /// <param name="s">The character string of the IP-address to check (required).</param>
        /// <returns>True if the IP-address is valid, false otherwise.</returns>
        public static bool IsIP(string ip)
        {
            // Any ip
            if (ip == "0.0.0.0")
            {
                return false;
            }

            // Null and empty
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }

            // Correct number of parts
            string[] s = ip.Split('.');
            // Requires exactly four dot-separated parts, so "1.2.3" and "1.2.3.4.5" fail.
            if (s.Length == 4)
            {
                for (int p = 0; p < 4; p++)
                {
                    string sp = s[p];

                    // Correct part length
                    if (sp.Length == 0)
                    {
                        return false;
                    }

                    // Correct number range
                    int n = 0;
	                try
	                {
                        n = Int32.Parse(sp);
	                }
	                catch
	                {
                        return false;
	                }

                    if (n < 0 || n > 255)
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert an IP-address to a 64-bit unsigned integer number.
        /// </summary>
        /// <param name="ip">The IP-address to convert (required).</param>
        /// <returns>Either the 64-bit unsigned integer equivalent of the IP-address, or 0.</returns>
        public static uint ParseIPtoUInt(string ip)
        {
            uint retlng = 0;

            if (IsIP(ip))
            {
                string[] ipparts = ip.Split('.');
                if (ipparts.Length == 4)
                {
                    for (int x = 0; x < 3; x++)
                    {
                        retlng += uint.Parse(ipparts[x]);
                        // The shift follows each of the first three octets, so the last octet
                        // lands in the low byte.
                        retlng <<= 8;
                    }

                    retlng += uint.Parse(ipparts[3]);
                }
            }

            return retlng;
        }

        public static uint ParseIPtoUInt(IPAddress address)
        {
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] bytes = address.GetAddressBytes();
                if (bytes.Length == 4)
                {
                    // bytes[0] is the high byte, matching the string overload. Non-IPv4 addresses
                    // give 0.
                    return (uint)((bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | (bytes[3] << 0));
                }
            }
            return 0;
        }

        public static bool IPSubnetMatch(string address, string mask)
        {
            try
            {
                uint addrInt = Utils.ParseIPtoUInt(address);
                uint maskInt = Utils.ParseIPtoUInt(mask);

                return (addrInt & maskInt) == addrInt;
            }catch(Exception){
            }
            return false;
        }

        public static bool IPSubnetMatch(string address1, string mask1, string address2, string mask2)
        {
            try
            {
                uint address1Int = Utils.ParseIPtoUInt(address1);
                uint mask1Int = Utils.ParseIPtoUInt(mask1);

                uint address2Int = Utils.ParseIPtoUInt(address2);
                uint mask2Int = Utils.ParseIPtoUInt(mask2);

                return (address1Int & mask1Int) == (address2Int & mask2Int);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsPrivateIP(string address)
        {
            return IPSubnetMatch(address, "255.0.0.0", "10.0.0.0", "255.0.0.0") ||
                    IPSubnetMatch(address, "255.240.0.0", "172.16.0.0", "255.240.0.0") ||
                    IPSubnetMatch(address, "255.255.0.0", "192.168.0.0", "255.255.0.0");
        }

        public static uint ParseIPtoUInt(byte[] address)
        {
            // Only a 4-byte array converts. Null or any other length gives 0.
            if (address != null && address.Length == 4)
            {
                return (uint)((address[0] << 24) | (address[1] << 16) | (address[2] << 8) | (address[3] << 0));
            }
            return 0;
        }

        /// <summary>
        /// This function will receive IP address in unsigned int format and will return byte array containing xxx.xxx.xxx.xxx values in 4 bytes
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static byte[] ParseUIntIPToByteArray(uint ip)
        {
            byte[] ipWithDots = new byte[4];
            // Inverse of ParseIPtoUInt: 3232235521 gives {192, 168, 0, 1}.
            ipWithDots[0] = (byte)((ip & 0xFF000000) >> 24);
            ipWithDots[1] = (byte)((ip & 0x00FF0000) >> 16);
            ipWithDots[2] = (byte)((ip & 0x0000FF00) >> 8);
            ipWithDots[3] = (byte)((ip & 0x000000FF) >> 0);

            return ipWithDots;
        }


        /// <summary>
        /// This function will receive unsigned int format ip and returns string containing xxx.xxx.xxx.xxx values
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string ParseUIntToIPString(uint ip)
        {
            // For example, 3232235521 equates to:
            // 11000000101010000000000000000001b
            // or: 192.168.0.1
            return   ((ip & 0xFF000000) >> 24)
                     + "." +
                     ((ip & 0x00FF0000) >> 16)
                     + "." +
                     ((ip & 0x0000FF00) >> 8)
                     + "." +
                     ((ip & 0x000000FF) >> 0);
        }


        /// <summary>
        /// A utility function to erase all portions of an IP address string from a supplied location.
        /// </summary>
        /// <param name="ipm">The IP address string with port information (required).</param>
        /// <returns>The IP address string with an empty port</returns>
        public static string IPStripMask(string ipm)
        {
            // Kill port information
            int ftm = ipm.IndexOf("|");
            if (ftm != -1)
            {
                return ipm.Substring(0, ftm);
            }

            return ipm;
        }

        /// <summary>
        /// A utility function to swap two scalars.
        /// </summary>
        /// <param name="lhs">The left hand value (required).</param>
        /// <param name="rhs">The right hand value (required).</param>
        public static void Swap<T>(ref T lhs, ref T rhs)
        {
            T temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        /// <summary>
        /// Set creation/last access/modification time of a file or directory at a desired file or directory.
        /// </summary>
        /// <param name="path">Full path to file or directory.</param>
        /// <param name="created">Time of creation.</param>
        /// <param name="accessed">Time of last access.</param>
        /// <param name="modified">Time of last modification.</param>
        public static void SetFileMetadata(string path, DateTime created, DateTime accessed, DateTime modified)
        {
            // A directory is checked first. A path that is neither a directory nor a file changes
            // nothing and raises no error.
            if (Directory.Exists(path))
            {
                Directory.SetCreationTime(path, created);
                Directory.SetLastAccessTime(path, accessed);
                Directory.SetLastWriteTime(path, modified);
            }
            else if (File.Exists(path))
            {
                File.SetCreationTime(path, created);
                File.SetLastAccessTime(path, accessed);
                File.SetLastWriteTime(path, modified);
            }
        }

        /// <summary>
        /// Compute the SHA1 hash value of a string. The hash returned is always 20 bytes in length.
        /// </summary>
        /// <param name="text">The text to hash (optional).</param>
        /// <returns>The sha1 hash value of the string (required).</returns>
        public static byte[] CalculateSHA1(string text)
        {
            // Allow null
            string temp = text == null ? string.Empty : text;

            // Get an SHA1 hash value
            byte[] data = Encoding.Unicode.GetBytes(temp);
            // Encoding.Unicode is UTF-16LE, so this hash differs from one over the UTF-8 bytes of
            // the same text. Null hashes like an empty string.
            return CalculateSHA1(data);
        }

        /// <summary>
        /// Compute the SHA1 hash value of a byte buffer. The hash returned is always 20 bytes in length.
        /// </summary>
        /// <param name="data">The input data in a byte array (required).</param>
        /// <returns>The SHA1 hash value of the buffer (required).</returns>
        public static byte[] CalculateSHA1(byte[] data)
        {
            using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider())
            {
                return sha.ComputeHash(data);
            }
        }

        /// <summary>
        /// Converts a generic Windows path (based on \) to a Linux path (according to the current directory separator)
        /// </summary>
        /// <param name="path">Path with backslashes as separators</param>
        /// <returns>Path with corresponding (Linux) directory separator</returns>
        public static String ToPlatformSpecificPath(this String path)
        {
            // Each backslash becomes the platform separator: "a\b" gives "a/b" on Linux and stays
            // unchanged on Windows.
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
