// Stand-in for the Windows host's interface list and IP configuration (IP Helper/netsh): this machine's real interfaces under GUID ids, plus stand-in adapters, with the addresses set on them recorded per adapter.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace HostNetwork
{
    public static class Host
    {
        private static readonly List<NetworkInterface> adapters = new List<NetworkInterface>();
        private static readonly Dictionary<Guid, List<string>> addresses = new Dictionary<Guid, List<string>>();

        static Host()
        {
            // The stand-in Wi-Fi card is plugged in from the start: it registers its adapter.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(NativeWifi.WlanClient).TypeHandle);
        }

        /// <summary>The GUID Windows would give the interface of this name (derived from the name, stable between runs).</summary>
        public static Guid GuidFor(string name)
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }

        /// <summary>Adds a device's adapter (e.g. the stand-in Wi-Fi card) to the host's interface list.</summary>
        public static void RegisterAdapter(Guid id, string name, byte[] mac, bool up)
        {
            lock (adapters)
            {
                adapters.RemoveAll(a => new Guid(a.Id) == id);
                adapters.Add(new HostInterface(id, name, mac, up, null));
            }
        }

        public static void RemoveAdapter(Guid id)
        {
            lock (adapters) adapters.RemoveAll(a => new Guid(a.Id) == id);
        }

        /// <summary>This machine's interfaces (Id = GUID) followed by the registered device adapters.</summary>
        public static NetworkInterface[] GetAllNetworkInterfaces()
        {
            List<NetworkInterface> all = new List<NetworkInterface>();
            foreach (NetworkInterface real in NetworkInterface.GetAllNetworkInterfaces())
            {
                Guid id;
                all.Add(Guid.TryParse(real.Id, out id) ? real : new HostInterface(GuidFor(real.Id), real.Name, null, false, real));
            }
            lock (adapters) all.AddRange(adapters);
            return all.ToArray();
        }

        /// <summary>Replaces the static addresses of the adapter; a null ip turns it back to DHCP (no static address).</summary>
        public static bool SetAddress(string adapterGuid, string ip, string mask)
        {
            Guid id;
            if (!Guid.TryParse(adapterGuid, out id)) return false;
            lock (addresses)
            {
                addresses[id] = new List<string>();
                if (ip != null) addresses[id].Add(ip + "/" + (mask ?? "255.255.255.255"));
            }
            return true;
        }

        public static bool DeleteAddress(string adapterGuid, string ip)
        {
            Guid id;
            if (!Guid.TryParse(adapterGuid, out id)) return false;
            lock (addresses)
                if (addresses.ContainsKey(id)) addresses[id].RemoveAll(a => a.StartsWith(ip + "/"));
            return true;
        }

        /// <summary>The static addresses recorded for the adapter, as "ip/mask".</summary>
        public static string[] GetAddresses(string adapterGuid)
        {
            Guid id;
            if (!Guid.TryParse(adapterGuid, out id)) return new string[0];
            lock (addresses)
                return addresses.ContainsKey(id) ? addresses[id].ToArray() : new string[0];
        }

        private sealed class HostInterface : NetworkInterface
        {
            private readonly Guid id;
            private readonly string name;
            private readonly byte[] mac;
            private readonly bool up;
            private readonly NetworkInterface real;

            public HostInterface(Guid id, string name, byte[] mac, bool up, NetworkInterface real)
            {
                this.id = id; this.name = name; this.mac = mac; this.up = up; this.real = real;
            }

            public override string Id { get { return id.ToString("B").ToUpper(); } }
            public override string Name { get { return name; } }
            public override string Description { get { return real != null ? real.Description : name; } }
            public override OperationalStatus OperationalStatus { get { return real != null ? real.OperationalStatus : (up ? OperationalStatus.Up : OperationalStatus.Down); } }
            public override long Speed { get { return real != null ? real.Speed : 54000000; } }
            public override bool IsReceiveOnly { get { return false; } }
            public override bool SupportsMulticast { get { return true; } }
            public override NetworkInterfaceType NetworkInterfaceType { get { return real != null ? real.NetworkInterfaceType : NetworkInterfaceType.Wireless80211; } }
            public override PhysicalAddress GetPhysicalAddress() { return real != null ? real.GetPhysicalAddress() : new PhysicalAddress(mac); }
            public override IPInterfaceProperties GetIPProperties()
            {
                if (real == null) throw new NetworkInformationException();
                return real.GetIPProperties();
            }
            public override bool Supports(NetworkInterfaceComponent networkInterfaceComponent) { return real == null || real.Supports(networkInterfaceComponent); }
        }
    }
}
