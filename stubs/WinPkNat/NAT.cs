// Stand-in for the WinPk NAT driver API (WinPkLib.NAT): keeps the state it is given (running, adapters, offset, UPnP, firewall entries).
using System;
using System.Collections.Generic;

namespace WinPkLib
{
    public static class NAT
    {
        private static readonly object sync = new object();
        private static bool upnpServer = true, upnpForwarding = true;
        private static readonly Dictionary<string, FirewallEntry> entries = new Dictionary<string, FirewallEntry>();

        public static bool IsRunning { get; private set; }
        public static int ServerOffset { get; private set; }
        public static bool SharesInternet { get; private set; }
        public static string InternetAdapter { get; private set; }
        public static string LocalAdapter { get; private set; }

        public class FirewallEntry
        {
            public int Action;
            public List<uint> Ports = new List<uint>();
            public List<uint> Protocols = new List<uint>();
        }

        public static void SetServerOffset(int offset) { ServerOffset = offset; }

        /// <summary>Starts translating from the local (hotspot) adapter to the internet adapter.</summary>
        public static void StartNatService(bool internet, string internetGuid, string localGuid)
        {
            if (string.IsNullOrEmpty(localGuid)) throw new ArgumentException("no local adapter");
            lock (sync) { SharesInternet = internet; InternetAdapter = internetGuid; LocalAdapter = localGuid; IsRunning = true; }
        }

        public static void StopNatService() { lock (sync) IsRunning = false; }
        public static void FlushFirewall() { lock (sync) entries.Clear(); }
        public static void SetInternetAdapter(string guid) { InternetAdapter = guid; }

        public static bool GetUPnPServer() { return upnpServer; }
        public static void SetUPnPServer(bool on) { upnpServer = on; }
        public static bool GetUPnPForwarding() { return upnpForwarding; }
        public static void SetUPnPForwarding(bool on) { upnpForwarding = on; }

        public static void AddFirewallEntry(string guid, int action) { lock (sync) entries[guid] = new FirewallEntry { Action = action }; }
        public static void RemoveFirewallEntry(string guid) { lock (sync) entries.Remove(guid); }
        public static void AddFirewallPortRuleToEntry(string guid, uint port) { lock (sync) entries[guid].Ports.Add(port); }
        public static void AddFirewallProtocolRuleToEntry(string guid, uint protocol) { lock (sync) entries[guid].Protocols.Add(protocol); }

        public static FirewallEntry GetFirewallEntry(string guid)
        {
            lock (sync) return entries.ContainsKey(guid) ? entries[guid] : null;
        }
    }
}
