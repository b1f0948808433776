using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using log4net;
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

    /// <summary>
    /// Changes the addresses of network adapters through the host.
    /// </summary>
    public class Control
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Control));

        /// <summary>
        /// Gives the adapter this one static address, replacing any others.
        /// </summary>
        public static bool setInterfaceIp(string guid, string ip, string mask)
        {
            log.Info("set static ip " + ip + " mask " + mask + " on adapter " + guid);
            return Host.SetAddress(guid, ip, mask);
        }

        /// <summary>
        /// A null ip returns the adapter to DHCP; otherwise it is set with a host mask.
        /// </summary>
        public static bool setInterfaceIp(string guid, string ip)
        {
            log.Info("set " + (ip == null ? "dhcp" : "static ip " + ip) + " on adapter " + guid);
            return Host.SetAddress(guid, ip, ip == null ? null : "255.255.255.255");
        }

        public static bool deleteInterfaceIp(string guid, string ip)
        {
            log.Info("delete ip " + ip + " from adapter " + guid);
            return Host.DeleteAddress(guid, ip);
        }
    }
}
