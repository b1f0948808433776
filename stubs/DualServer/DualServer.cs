// Stand-in for the DualServer DHCP/DNS server (dualserver.exe and its control API): keeps the state it is given and leases addresses of the hotspot subnet by MAC.
// Compiled into FenteLix (not Stubs.dll): its NX domain calls take the service's NxDomainState.
using System;
using System.Collections.Generic;
using Ixledor.Library;

namespace FenteLix
{
    public static class DualServer
    {
        public static int DUALSERVER_OFFSET = 100;
        public static string DUALSERVER_EXE = "dualserver.exe";

        private static NxDomainState nxDomain = NxDomainState.ON;
        private static string nxDomainIp = string.Empty;
        private static readonly Dictionary<string, string> leases = new Dictionary<string, string>();
        private static uint serverIp, mask;

        public static bool IsRunning { get; private set; }
        public static string ServerIp { get { return IsRunning ? IpFunctions.UlongToIpString(serverIp) : null; } }

        public static NxDomainState GetNxDomainHandling() { return nxDomain; }
        public static void SetNxDomainHandling(NxDomainState state) { nxDomain = state; }
        public static string GetNxDomainIP() { return nxDomainIp; }
        public static void SetNxDomainIP(string ip) { nxDomainIp = ip ?? string.Empty; }

        /// <summary>Serves DHCP and DNS on the hotspot address; leases start at .DUALSERVER_OFFSET of its /24.</summary>
        public static bool Start(string ip, string subnetMask)
        {
            if (string.IsNullOrEmpty(ip)) return false;
            lock (leases) { serverIp = IpFunctions.IpStringToUlong(ip); mask = IpFunctions.IpStringToUlong(subnetMask); leases.Clear(); IsRunning = true; }
            return true;
        }

        public static void Stop() { lock (leases) { leases.Clear(); IsRunning = false; } }

        /// <summary>The address leased to the MAC (a new one on first request); null when not running.</summary>
        public static string GetLease(string mac)
        {
            lock (leases)
            {
                if (!IsRunning) return null;
                if (!leases.ContainsKey(mac))
                {
                    // IpFunctions keeps addresses in network byte order: the last octet is the high byte.
                    uint host = (IpFunctions.ntohl(serverIp) & 0xFFFFFF00u) + (uint)(DUALSERVER_OFFSET + leases.Count);
                    leases[mac] = IpFunctions.UlongToIpString(IpFunctions.htonl(host));
                }
                return leases[mac];
            }
        }
    }
}
