using System;
using System.Net.NetworkInformation;
using System.Net;
using System.Text;

namespace Ixledor.Library
{
    /// <summary>
    /// A collection of utility functions to manipulate IPV4 addresses. This class is named IpFunctions due to the C#
    /// issues with a type and namespace sharing the same name.
    /// </summary>
    public class IpFunctions
    {
        /// <summary>
        /// Converts the given unsigned integer to a dotted quad IP address.
        /// </summary>
        /// <param name="ip">The unsigned ip integer (i.e. 167772418).</param>
        /// <returns>A dotter quad string ip address (i.e. 10.0.0.2).</returns>
        public static string UlongToIpString(uint ip)
        {
            IPAddress ipAddress = new IPAddress(BitConverter.GetBytes(ip));
            return ipAddress.ToString();
        }

        /// <summary>
        /// Converts the given dotted quad string address to an unsigned integer.
        /// </summary>
        /// <param name="ip">The IP address as a string (i.e. 10.0.0.2).</param>
        /// <returns>The IP address as unsigned integer (i.e. 167772418).</returns>
        public static uint IpStringToUlong(string ip)
        {
            // Parse throws FormatException on invalid text and ArgumentNullException on null. An
            // IPv6 address yields 16 bytes, and only the first four are read.
            IPAddress ipAddress = IPAddress.Parse(ip);
            byte[] ipBytes = ipAddress.GetAddressBytes();
            return BitConverter.ToUInt32(ipBytes, 0);
        }

        /// <summary>
        /// See ntohl.
        /// </summary>
        public static uint htonl(uint host)
        {
            // Swapping four bytes is its own inverse, so the same swap serves both directions.
            return ntohl(host);
        }

        /// <summary>
        /// Converts network byte order to local computer byte order.
        /// </summary>
        /// <param name="network">The uint to convert from network to host byte order.</param>
        /// <returns>The converted int in host byte order.</returns>
        public static uint ntohl(uint network)
        {
            // The swap is unconditional, so this matches the network functions only on little
            // endian hosts. Example: 0x0A000002 becomes 0x0200000A.
            uint host = 0;
            host += ((network & 0xff000000) >> 24);
            host += ((network & 0xff0000) >> 8);
            host += ((network & 0xff00) << 8);
            host += ((network & 0xff) << 24);
            return host;
        }
    }
}
