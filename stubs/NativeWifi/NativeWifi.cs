// Stand-in for the NativeWifi managed WLAN API wrapper (wlanapi.dll): one simulated Wi-Fi card with profiles, ad hoc connect and a hosted network that keeps its state; with NATIVEWIFI_NO_SERVICE set, the WLAN service is absent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState { NotReady = 0, Connected = 1, AdHocNetworkFormed = 2, Disconnecting = 3, Disconnected = 4, Associating = 5, Discovering = 6, Authenticating = 7 }
        public enum Dot11PhyType : uint { Unknown = 0, Any = 0, FHSS = 1, DSSS = 2, IrBaseband = 3, OFDM = 4, HRDSSS = 5, ERP = 6, HT = 7 }
        public enum Dot11BssPhyType : uint { Unknown = 0, Any = 0, FHSS = 1, DSSS = 2, IrBaseband = 3, OFDM = 4, HRDSSS = 5, ERP = 6, HT = 7 }
        public enum Dot11AuthAlgorithm : uint { IEEE80211_Open = 1, IEEE80211_SharedKey = 2, WPA = 3, WPA_PSK = 4, WPA_None = 5, RSNA = 6, RSNA_PSK = 7 }
        public enum Dot11CipherAlgorithm : uint { None = 0, WEP40 = 1, TKIP = 2, CCMP = 4, WEP104 = 5, WEP = 0x101 }
        public enum Dot11BssType { Infrastructure = 1, Independent = 2, Any = 3 }
        [Flags] public enum WlanProfileFlags { AllUser = 0, GroupPolicy = 1, User = 2 }
        public enum WlanConnectionMode { Profile = 0, TemporaryProfile, DiscoverySecure, DiscoveryUnsecure, Auto, Invalid }
        public enum WlanReasonCode { Success = 0, UNKNOWN = 0x10001, InvalidProfileSchema = 0x80003 }
        public enum WlanHostedNetworkState { Unavailable, Idle, Active }
        public enum WlanHostedNetworkReason
        {
            Success = 0, Unspecified, BadParameters, ServiceShuttingDown, InsufficientResources, ElevationRequired, ReadOnly,
            PersistenceFailed, CryptError, Impersonation, StopBeforeStart, InterfaceAvailable, InterfaceUnavailable, MiniportStopped,
            MiniportStarted, IncompatibleConnectionStarted, IncompatibleConnectionStopped, UserAction, ClientAbort, ApStartFailed,
            PeerArrived, PeerDeparted, PeerTimeout, GpDenied, ServiceUnavailable, DeviceChange, PropertiesChange
        }
        public enum DOT11_AUTH_ALGORITHM : uint { DOT11_AUTH_ALGO_80211_OPEN = 1, DOT11_AUTH_ALGO_80211_SHARED_KEY = 2, DOT11_AUTH_ALGO_WPA = 3, DOT11_AUTH_ALGO_WPA_PSK = 4, DOT11_AUTH_ALGO_RSNA = 6, DOT11_AUTH_ALGO_RSNA_PSK = 7 }
        public enum DOT11_CIPHER_ALGORITHM : uint { DOT11_CIPHER_ALGO_NONE = 0, DOT11_CIPHER_ALGO_WEP40 = 1, DOT11_CIPHER_ALGO_TKIP = 2, DOT11_CIPHER_ALGO_CCMP = 4, DOT11_CIPHER_ALGO_WEP104 = 5, DOT11_CIPHER_ALGO_WEP = 0x101 }

        public struct DOT11_AUTH_CIPHER_PAIR { public DOT11_AUTH_ALGORITHM AuthAlgoId; public DOT11_CIPHER_ALGORITHM CipherAlgoId; }
        public struct WlanNotificationData { public int notificationSource; public int notificationCode; public Guid interfaceGuid; public int dataSize; public IntPtr dataPtr; }
        public struct WlanProfileInfo { public string profileName; public WlanProfileFlags profileFlags; }

        [StructLayout(LayoutKind.Sequential)]
        public struct Dot11Ssid { public uint SSIDLength; [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public byte[] SSID; }
        [StructLayout(LayoutKind.Sequential)]
        public struct NDIS_OBJECT_HEADER { public byte Type; public byte Revision; public ushort Size; }
        [StructLayout(LayoutKind.Sequential)]
        public struct DOT11_MAC_ADDRESS { [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] Dot11MacAddress; }
        [StructLayout(LayoutKind.Sequential)]
        public struct DOT11_BSSID_LIST
        {
            public NDIS_OBJECT_HEADER Header;
            public uint uNumOfEntries;
            public uint uTotalNumOfEntries;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)] public DOT11_MAC_ADDRESS[] BSSIDs;
        }

        public struct WlanAssociationAttributes { public Dot11Ssid dot11Ssid; public Dot11BssType dot11BssType; public byte[] dot11Bssid; }
        public struct WlanConnectionAttributes { public WlanInterfaceState isState; public WlanConnectionMode wlanConnectionMode; public string profileName; public WlanAssociationAttributes wlanAssociationAttributes; }

        public struct WlanHostedNetworkStatusHeader
        {
            public WlanHostedNetworkState HostedNetworkState;
            public Guid IPDeviceID;
            public byte[] wlanHostedNetworkBSSID;
            public uint dwNumberOfPeers;
        }
        /// <summary>A station associated with the hosted network.</summary>
        public struct WlanHostedNetworkPeerState { public byte[] PeerMacAddress; }
    }

    public class WlanClient
    {
        // The one simulated card, shared by every client in the process.
        private static readonly Guid CardGuid = new Guid("7d8c2a10-4b6e-4f3a-9c21-0a1b2c3d4e5f");
        private static readonly Guid VirtualGuid = new Guid("7d8c2a10-4b6e-4f3a-9c21-0a1b2c3d4e60");
        private static readonly byte[] CardMac = { 0x02, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
        private static readonly WlanInterface card = new WlanInterface();

        private static bool hostedEnabled = true;
        private static Wlan.WlanHostedNetworkState hostedState = Wlan.WlanHostedNetworkState.Idle;
        private static string hostedSsid = string.Empty, hostedKey = string.Empty;
        private static int hostedMaxPeers = 100;

        static WlanClient()
        {
            HostNetwork.Host.RegisterAdapter(CardGuid, "Wireless Network Connection (stand-in)", CardMac, true);
            // Windows marks a wireless adapter with MediaSubType 2 under its Connection key.
            try
            {
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\"
                    + CardGuid.ToString("B").ToUpper() + @"\Connection", "MediaSubType", 2, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception) { }
        }

        /// <summary>Throws as WlanOpenHandle fails (1062, the service is not running) when NATIVEWIFI_NO_SERVICE is set.</summary>
        public WlanClient()
        {
            if (Environment.GetEnvironmentVariable("NATIVEWIFI_NO_SERVICE") != null) throw new System.ComponentModel.Win32Exception(1062);
        }

        /// <summary>
        /// Always exactly one card in this stub; the real wrapper lists what WlanEnumInterfaces
        /// returns, which can be none.
        /// </summary>
        public WlanInterface[] Interfaces { get { return new WlanInterface[] { card }; } }

        public static Wlan.Dot11Ssid GetSSIDForString(string ssid)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(ssid ?? string.Empty);
            Wlan.Dot11Ssid result = new Wlan.Dot11Ssid { SSIDLength = (uint)Math.Min(bytes.Length, 32), SSID = new byte[32] };
            Array.Copy(bytes, result.SSID, (int)result.SSIDLength);
            return result;
        }

        #region Hosted network (WlanHostedNetwork* calls)
        public Wlan.WlanHostedNetworkReason HostedNetworkSetEnabled(bool enabled)
        {
            hostedEnabled = enabled;
            if (!enabled) StopHosted();
            else if (hostedState == Wlan.WlanHostedNetworkState.Unavailable) hostedState = Wlan.WlanHostedNetworkState.Idle;
            return Wlan.WlanHostedNetworkReason.Success;
        }

        /// <summary>SSID 1-32 bytes, WPA2 passphrase 8-63 characters, 1-100 peers.</summary>
        public Wlan.WlanHostedNetworkReason HostedNetworkSetProperties(string ssid, string key, int maxPeers)
        {
            if (string.IsNullOrEmpty(ssid) || Encoding.UTF8.GetByteCount(ssid) > 32 || key == null || key.Length < 8 || key.Length > 63 || maxPeers < 1 || maxPeers > 100)
                return Wlan.WlanHostedNetworkReason.BadParameters;
            hostedSsid = ssid; hostedKey = key; hostedMaxPeers = maxPeers;
            return Wlan.WlanHostedNetworkReason.Success;
        }

        public string HostedNetworkSsid { get { return hostedSsid; } }
        public string HostedNetworkKey { get { return hostedKey; } }
        public int HostedNetworkMaxPeers { get { return hostedMaxPeers; } }

        /// <summary>Returns a Win32 error code: 0, or 5023 (ERROR_INVALID_STATE) when the hosted network is disabled.</summary>
        public int HostedNetworkStartUsing(out Wlan.WlanHostedNetworkReason reason)
        {
            if (!hostedEnabled || hostedSsid.Length == 0)
            {
                reason = hostedEnabled ? Wlan.WlanHostedNetworkReason.BadParameters : Wlan.WlanHostedNetworkReason.ServiceUnavailable;
                return 5023;
            }
            hostedState = Wlan.WlanHostedNetworkState.Active;
            HostNetwork.Host.RegisterAdapter(VirtualGuid, "Microsoft Hosted Network Virtual Adapter (stand-in)", new byte[] { 0x02, 0x1A, 0x2B, 0x3C, 0x4D, 0x5F }, true);
            reason = Wlan.WlanHostedNetworkReason.Success;
            return 0;
        }

        public Wlan.WlanHostedNetworkReason HostedNetworkForceStart()
        {
            Wlan.WlanHostedNetworkReason reason;
            HostedNetworkStartUsing(out reason);
            return reason;
        }

        public int HostedNetworkStopUsing(out Wlan.WlanHostedNetworkReason reason)
        {
            reason = hostedState == Wlan.WlanHostedNetworkState.Active ? Wlan.WlanHostedNetworkReason.Success : Wlan.WlanHostedNetworkReason.StopBeforeStart;
            StopHosted();
            return 0;
        }

        public Wlan.WlanHostedNetworkReason HostedNetworkForceStop()
        {
            StopHosted();
            return Wlan.WlanHostedNetworkReason.Success;
        }

        private static void StopHosted()
        {
            hostedState = hostedEnabled ? Wlan.WlanHostedNetworkState.Idle : Wlan.WlanHostedNetworkState.Unavailable;
            HostNetwork.Host.RemoveAdapter(VirtualGuid);
        }

        public Wlan.WlanHostedNetworkStatusHeader HostedNetworkQueryStatus()
        {
            Wlan.WlanHostedNetworkStatusHeader status = new Wlan.WlanHostedNetworkStatusHeader();
            status.HostedNetworkState = hostedState;
            status.IPDeviceID = hostedState == Wlan.WlanHostedNetworkState.Unavailable ? Guid.Empty : VirtualGuid;
            status.wlanHostedNetworkBSSID = new byte[] { 0x02, 0x1A, 0x2B, 0x3C, 0x4D, 0x5F };
            status.dwNumberOfPeers = (uint)HostedNetworkPeers().Length;
            return status;
        }

        /// <summary>
        /// The stations associated with the active hosted network. Here they come from the file the
        /// NATIVEWIFI_PEERS environment variable names: one MAC address a line (up to the peer limit).
        /// </summary>
        public Wlan.WlanHostedNetworkPeerState[] HostedNetworkPeers()
        {
            List<Wlan.WlanHostedNetworkPeerState> peers = new List<Wlan.WlanHostedNetworkPeerState>();
            string file = Environment.GetEnvironmentVariable("NATIVEWIFI_PEERS");
            if (hostedState != Wlan.WlanHostedNetworkState.Active || string.IsNullOrEmpty(file) || !File.Exists(file))
                return peers.ToArray();
            foreach (string line in File.ReadAllLines(file))
            {
                try
                {
                    if (line.Trim().Length > 0 && peers.Count < hostedMaxPeers)
                        peers.Add(new Wlan.WlanHostedNetworkPeerState { PeerMacAddress = PhysicalAddress.Parse(line.Trim().ToUpper().Replace(':', '-')).GetAddressBytes() });
                }
                catch (FormatException) { }
            }
            return peers.ToArray();
        }
        #endregion

        public class WlanInterface
        {
            private readonly Dictionary<string, string> profiles = new Dictionary<string, string>();
            private Wlan.WlanConnectionAttributes connection;
            private Wlan.Dot11BssType bssType = Wlan.Dot11BssType.Any;

            internal WlanInterface()
            {
                connection.isState = Wlan.WlanInterfaceState.Disconnected;
                connection.profileName = string.Empty;
            }

            public Guid InterfaceGuid { get { return CardGuid; } }
            public Wlan.WlanInterfaceState InterfaceState { get { return connection.isState; } }
            public Wlan.Dot11BssType BssType { get { return bssType; } set { bssType = value; } }
            public Wlan.WlanConnectionAttributes CurrentConnection { get { return connection; } }
            /// <summary>
            /// Always channel 6 in this stub, unlike the real wrapper, which asks the driver for
            /// the current channel.
            /// </summary>
            public int Channel { get { return 6; } }
            /// <summary>True when the radio is on.</summary>
            public bool RadioSoftwareState { get { return true; } }
            public bool RadioHardwareState { get { return true; } }

            public NetworkInterface NetworkInterface
            {
                get
                {
                    foreach (NetworkInterface ni in HostNetwork.Host.GetAllNetworkInterfaces())
                        if (new Guid(ni.Id) == CardGuid) return ni;
                    return null;
                }
            }

            public bool GetHostedNetworkSupport() { return true; }

            public Wlan.DOT11_AUTH_CIPHER_PAIR[] GetAdHocAuthCipherPairs()
            {
                return new Wlan.DOT11_AUTH_CIPHER_PAIR[] {
                    new Wlan.DOT11_AUTH_CIPHER_PAIR { AuthAlgoId = Wlan.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN, CipherAlgoId = Wlan.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_NONE },
                    new Wlan.DOT11_AUTH_CIPHER_PAIR { AuthAlgoId = Wlan.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN, CipherAlgoId = Wlan.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP } };
            }

            public Wlan.WlanProfileInfo[] GetProfiles()
            {
                List<Wlan.WlanProfileInfo> list = new List<Wlan.WlanProfileInfo>();
                lock (profiles) foreach (string name in profiles.Keys) list.Add(new Wlan.WlanProfileInfo { profileName = name });
                return list.ToArray();
            }

            public string GetProfileXml(string profileName)
            {
                lock (profiles)
                {
                    if (!profiles.ContainsKey(profileName)) throw new System.ComponentModel.Win32Exception(1168);
                    return profiles[profileName];
                }
            }

            /// <summary>
            /// A name that is not stored is ignored here, while the real wrapper throws a
            /// Win32Exception.
            /// </summary>
            public void DeleteProfile(string profileName) { lock (profiles) profiles.Remove(profileName); }

            /// <summary>Stores the profile under the name in its XML (WLANProfile/name), or under its text when that can't be read.</summary>
            public Wlan.WlanReasonCode SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                if (string.IsNullOrEmpty(profileXml)) return Wlan.WlanReasonCode.InvalidProfileSchema;
                string name = profileXml;
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(profileXml);
                    XmlNodeList names = doc.GetElementsByTagName("name");
                    if (names.Count > 0) name = names[0].InnerText;
                }
                catch (XmlException) { }
                lock (profiles)
                {
                    if (profiles.ContainsKey(name) && !overwrite) throw new System.ComponentModel.Win32Exception(183);
                    profiles[name] = profileXml;
                }
                return Wlan.WlanReasonCode.Success;
            }

            public void Connect(Wlan.WlanConnectionMode connectionMode, Wlan.Dot11BssType bssType, string profile)
            {
                Connect(connectionMode, bssType, profile, GetSSIDForString(profile), default(Wlan.DOT11_BSSID_LIST));
            }

            /// <summary>An independent (ad hoc) connect forms the network with the first BSSID given.</summary>
            public void Connect(Wlan.WlanConnectionMode connectionMode, Wlan.Dot11BssType bssType, string profile, Wlan.Dot11Ssid ssid, Wlan.DOT11_BSSID_LIST bssidList)
            {
                connection.profileName = profile;
                connection.wlanConnectionMode = connectionMode;
                connection.wlanAssociationAttributes.dot11Ssid = ssid;
                connection.wlanAssociationAttributes.dot11BssType = bssType;
                connection.wlanAssociationAttributes.dot11Bssid = bssidList.BSSIDs != null && bssidList.BSSIDs.Length > 0 ? bssidList.BSSIDs[0].Dot11MacAddress : (byte[])CardMac.Clone();
                // The state changes at once in this stub; the real WlanConnect only starts the
                // connection, which completes asynchronously.
                connection.isState = bssType == Wlan.Dot11BssType.Independent ? Wlan.WlanInterfaceState.AdHocNetworkFormed : Wlan.WlanInterfaceState.Connected;
            }

            public void Disconnect()
            {
                connection = new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Disconnected, profileName = string.Empty };
            }
        }
    }
}
