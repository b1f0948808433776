using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using HostNetwork;

namespace Ixledor.Library.Network.Adapter
{
    /// <summary>
    /// Reads the addresses of network adapters, which are known by their GUID.
    /// </summary>
    public class Information
    {
        /// <summary>
        /// The host's network interfaces, each with its adapter GUID as Id.
        /// </summary>
        public static NetworkInterface[] GetAllNetworkInterfaces()
        {
            return Host.GetAllNetworkInterfaces();
        }

        /// <summary>
        /// The IPv4 addresses of the adapter: the static ones set through Control first, then those
        /// the interface with that GUID holds. Empty when there are none.
        /// </summary>
        public static string[] GetIpForGuid(NetworkInterface[] interfaces, string guid)
        {
            List<string> ips = new List<string>();
            foreach (string address in Host.GetAddresses(guid))
            {
                ips.Add(address.Split('/')[0]);
            }
            foreach (NetworkInterface netInt in interfaces)
            {
                if (!Comparators.CompareGuidStrings(netInt.Id, guid))
                {
                    continue;
                }
                try
                {
                    foreach (UnicastIPAddressInformation info in netInt.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily == AddressFamily.InterNetwork && !ips.Contains(info.Address.ToString()))
                        {
                            ips.Add(info.Address.ToString());
                        }
                    }
                }
                catch (NetworkInformationException)
                {
                }
            }
            return ips.ToArray();
        }
    }
}
