/*
 * Builds the list of network interfaces the program can use upstream or share by merging several
 * sources in a fixed order. EnumerateInterfaces first takes a snapshot of the .NET interface list.
 * It then walks the TCP/IP-bound adapters through the NDIS filter driver, making one entry per
 * ordinary adapter and one per RAS link of a medium-3 adapter. Next it adds sharing modes and
 * radio state from the WLAN client, and last it merges dialer and shareable plugin adapters by
 * GUID. GetInterfaces drops the hosted-network adapter and logs the result, TryStartNat and
 * StopNat drive the NAT service, and the two MAC lookups reopen the driver to map a VPN adapter's
 * MAC to a link IP or DNS server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows;

using System.Diagnostics;

using System.ServiceModel;

using System.ServiceProcess;

using System.Management;

using System.Net.NetworkInformation;

using System.Runtime.InteropServices;
using Microsoft.Win32;

using log4net;

using Ixledor.Plugin;
using Ixledor.Plugin.Settings;
using Ixledor.Library;

using FenteLix;

using NdisapiSpace;

using NativeWifi;

using Ixledor.Library.Network;

using Ixledor.Library.Network.Adapter;

using Ixledor.Library.Services;
using Vendors.Ixledor.Library.Services;
using WinPkLib;

internal sealed class NetworkInterfaceProvider
{
    /// <summary>
    /// Shared log4net logger for every method here; most caught exceptions are logged through it
    /// rather than rethrown.
    /// </summary>
    protected static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkInterfaceProvider));

    /// <summary>
    /// Returns the enumerated interfaces minus the Windows hosted-network adapter and logs each one
    /// with its plugin settings. On Windows 7 and later, the first entry whose GUID matches the
    /// hosted adapter GUID is removed, and the break right after Remove ends the foreach before the
    /// changed list is enumerated again. If the hosted-network lookup throws, the failure is logged
    /// and the full list is still returned.
    /// </summary>
    public static InterfaceData[] GetInterfaces() {
        var interfaces = NetworkInterfaceProvider.EnumerateInterfaces();
        string hostedAdapterGuid;

        try {
            if (Ixledor.Library.OS.IsAtLeastWin7()) {
                hostedAdapterGuid = WifiHelper.HostedNetworkAdapterGuid();
                foreach (InterfaceData interff in interfaces) {
                    if (Comparators.CompareGuidStrings(interff.Guid, hostedAdapterGuid)) {
                        interfaces.Remove(interff);
                        break;
                    }
                }
            }
        } catch (Exception e) {
            Logger.Error("failed to remove nwifi adapter from uninstall info", e);
        }

        Logger.Info("active interfaces");

        //log to file every interface
        Logger.Info("----------INTERFACES----------");
        // Logs one block per interface. The plugin and settings lines can only appear for entries
        // that EnumerateInterfaces merged with a dialer or shareable plugin adapter, because in
        // this class those fields are filled only during that merge.
        foreach (InterfaceData interf in interfaces) {
            Logger.Info("\tname: " + interf.Name);
            Logger.Info("\tguid: " + interf.Guid);
            Logger.Info("\tmac: " + interf.Mac);
            Logger.Info("\tip: " + interf.Ip);
            Logger.Info("\ttype: " + interf.Type);
            Logger.Info("\tspeed: " + interf.Speed);
            Logger.Info("\tstate: " + interf.State);
            // In this class ExtraData is only ever set to a WirelessInterfaceInformation, for
            // Wi-Fi entries on Vista or later. The as-cast keeps any other type from being logged
            // as a channel.
            if (interf.ExtraData != null) {
                var wExtraData = interf.ExtraData as WirelessInterfaceInformation;
                if (wExtraData != null) {
                    Logger.Info("\twireless channel: " + wExtraData.Channel);
                }
            }

            if (interf.dialerPlugin != null) {
                Logger.Info("\t\tdialerPlugin: " + interf.dialerPlugin.Name);
            }
            foreach (PluginSettingCollection pluginSetting in interf.upstreamSettings) {
                Logger.Info("\t\tupstreamSettings: " + pluginSetting.name);
                foreach (String key in pluginSetting.settings.Keys) {
                    Logger.Info("\t\t\tsetting: " + pluginSetting.settings[key].Name);
                }
            }
            if (interf.shareablePlugin != null) {
                Logger.Info("\t\tshareablePlugin: " + interf.shareablePlugin.Name);
            }
            foreach (PluginSettingCollection pluginSetting in interf.downstreamSettings) {
                Logger.Info("\t\tdownstreamSettings: " + pluginSetting.name);
                foreach (String key in pluginSetting.settings.Keys) {
                    Logger.Info("\t\t\tsetting: " + pluginSetting.settings[key].Name);
                }
            }
        }
        Logger.Info("------------------------------");

        return interfaces.ToArray();

    }

    /// <summary>
    /// Builds the list in five passes whose order matters: the .NET snapshot, the NDIS adapter
    /// walk, the ethernet/WLAN mode fill, the dialer plugin merge and the shareable plugin merge.
    /// Later passes match on GUID against entries created earlier, so a plugin adapter that shares
    /// a GUID with a driver-found adapter updates that entry instead of duplicating it. Each pass
    /// catches its own exceptions, so a failing driver, WLAN service or plugin only drops that
    /// source's contribution. The returned list is never null but may be empty.
    /// </summary>
    public static List<InterfaceData> EnumerateInterfaces() {

        // Starts as an empty array, so if the system query throws (the empty catch allows this),
        // the later GUID and address lookups simply find nothing.
        NetworkInterface[] netInterfaces = new NetworkInterface[0];

        try {
            netInterfaces = Ixledor.Library.Network.Adapter.Information.GetAllNetworkInterfaces();
        } catch (System.Exception) {
        }

        List<InterfaceData> data = new List<InterfaceData>();

        try {
            // The platform id and major version control both the adapter-name conversion and which
            // byte offsets hold a RAS link's IP.
            Win32APISPace.OSVERSIONINFO os = Win32APISPace.OSVERSIONINFO.GetVersion();

            // Both calls run before the driver is opened, and their return values are discarded.
            Ndisapi.GetMTUDecrement();
            Ndisapi.GetAdaptersStartupMode();

            // Opens the filter driver device. The handle is passed to every per-adapter query
            // below and closed with CloseFilterDriver after the adapter loop.
            IntPtr m_Handle = Ndisapi.OpenFilterDriver(@"\\.\NDISRD");
            NdisapiSpace.TCP_AdapterList lpTcpAdapterList = new NdisapiSpace.TCP_AdapterList();
            // Allocates a GC handle for the adapter list; it is freed right after the driver is
            // closed.
            GCHandle pinnedTcpAdapterList = GCHandle.Alloc(lpTcpAdapterList);
            //get adapters
            if (Ndisapi.IsDriverLoaded(m_Handle))
            {
                // Fills lpTcpAdapterList in place with m_nAdapterCount adapters. Names sit in
                // 256-byte slots of m_szAdapterNameList, 6-byte current addresses in
                // m_czCurrentAddress, and the handle and medium arrays are indexed by adapter.
                bool eResult = Ndisapi.GetTcpipBoundAdaptersInfo(m_Handle, ref lpTcpAdapterList);

                if (eResult) {


                    // A count of 32 or more is only logged. The loop's i < 32 bound still
                    // processes the first 32 adapters.
                    if (lpTcpAdapterList.m_nAdapterCount >= 32) {
                        Logger.Fatal("Got more than 32 adapters! Not supported!");
                    }

                    // A zero count is logged as fatal but is not treated as an error. The loop
                    // does nothing, and the WLAN and plugin passes still run.
                    if (lpTcpAdapterList.m_nAdapterCount == 0) {
                        Logger.Debug("msg: " + "unexpected ndisfirewall GetTcpipBoundAdaptersInfo adapter count, count: " + lpTcpAdapterList.m_nAdapterCount);
                        Logger.Fatal("ndisfirewall could not see any adapters");
                    }

                    // Each adapter has its own try, so one bad adapter is logged and skipped
                    // without losing the others.
                    for (int i = 0; i < lpTcpAdapterList.m_nAdapterCount && i < 32; i++) {
                        try {
                            //begin iteration
                            string name = Encoding.Default.GetString(lpTcpAdapterList.m_szAdapterNameList, i * 256, 256);
                            // Adapter i's raw name fills bytes i*256 to i*256+255 of the name
                            // buffer; for i = 2 that is bytes 512 to 767. The slot is decoded with
                            // the system default encoding into name, while ConvertAdapterName
                            // turns the same slot into the friendly name using the OS version.
                            string friendly = Ndisapi.ConvertAdapterName(lpTcpAdapterList.m_szAdapterNameList, i * 256, (uint)os.dwPlatformId, (uint)os.dwMajorVersion);

                            //get current adapter mode
                            ADAPTER_MODE adInfo = new ADAPTER_MODE();
                            // Copies the driver's handle for adapter i into the mode query; the
                            // driver identifies the adapter by this handle, not by its index.
                            adInfo.hAdapterHandle = lpTcpAdapterList.m_nAdapterHandle[i];
                            Ndisapi.GetAdapterMode(m_Handle, ref adInfo);
                            // The fixed 256-byte slot is padded with nulls, so the raw name is cut
                            // at the first null before the GUID is taken from it.
                            string tempGuid = TrimNullTerminator(name);

                            // Medium-3 adapters are expanded per RAS link in the else branch;
                            // every other medium becomes a single entry here.
                            if (lpTcpAdapterList.m_nAdapterMediumList[i] != 3) //not VPN
                            {
                                try {
                                    //normal physical adapter handling
                                    InterfaceData idata = new InterfaceData();
                                    idata.Name = friendly;
                                    // The GUID is whatever follows the last backslash of the raw
                                    // name, so prefix\{guid} yields {guid}. A name with no
                                    // backslash is kept whole, because LastIndexOf returns -1 and
                                    // Substring starts at 0.
                                    idata.Guid = tempGuid.Substring(tempGuid.LastIndexOf('\\') + 1);
                                    // Adapter i's MAC is bytes i*6 to i*6+5 of the current-address
                                    // buffer, printed as six two-digit uppercase hex pairs joined
                                    // by dashes; for i = 1 that is bytes 6 to 11.
                                    idata.Mac = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", lpTcpAdapterList.m_czCurrentAddress[i * 6], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 1], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 2], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 3], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 4], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 5]);
                                    // ETHERNET is provisional. It stays only if no .NET interface
                                    // with the same GUID is found below; otherwise WIFI or LAN
                                    // replaces it.
                                    idata.Type = InterfaceType.ETHERNET;
                                    //fill in remaining InterfaceData
                                    String[] ips = Ixledor.Library.Network.Adapter.Information.GetIpForGuid(netInterfaces, idata.Guid);
                                    // Keeps only the first address returned for the GUID; an empty
                                    // result leaves Ip null.
                                    if (ips.Length == 0) {
                                        idata.Ip = null;
                                    } else {
                                        idata.Ip = ips[0];
                                    }
                                    // -1 marks an unknown speed and stays when no .NET interface
                                    // matches the GUID.
                                    idata.Speed = -1;
                                    foreach (NetworkInterface netInt in netInterfaces) {
                                        if (Comparators.CompareGuidStrings(netInt.Id, idata.Guid)) {
                                            // NetworkInterface.Speed is in bits per second and is
                                            // divided by 1024; 100,000,000 becomes 97656.25.
                                            idata.Speed = (netInt.Speed / 1024d);
                                            // hasInternet here reflects only whether the
                                            // operational status is Up, not any reachability test.
                                            if (netInt.OperationalStatus == OperationalStatus.Up) {
                                                idata.hasInternet = true;
                                            } else {
                                                idata.hasInternet = false;
                                            }
                                            // The WIFI/LAN choice comes from the MediaSubType
                                            // DWORD under the adapter's Connection key, looked up
                                            // with the GUID uppercased. A value of 2 gives WIFI
                                            // and any other value gives LAN. If the read throws,
                                            // the catch below drops this adapter entirely.
                                            var network_adapter_type = Ixledor.Library.Registry.ReadDword(Microsoft.Win32.Registry.LocalMachine, "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + idata.Guid.ToUpper() + "\\Connection", "MediaSubType");
                                            switch (network_adapter_type) {
                                                case 2:
                                                    idata.Type = InterfaceType.WIFI;
                                                    break;
                                                default:
                                                    idata.Type = InterfaceType.LAN;
                                                    break;
                                            }
                                            // The .NET description replaces the friendly name that
                                            // came from the driver.
                                            idata.Name = netInt.Description;
                                            Logger.Debug("Adapter: " + idata.Name + " is " + netInt.NetworkInterfaceType + " registry value: " + network_adapter_type);
                                            // Stops at the first GUID match, so at most one .NET
                                            // interface contributes to the entry.
                                            break;
                                        }
                                    }
                                    // Every driver-found ordinary entry starts ENABLED with the
                                    // no-internet warning on. The ethernet/WLAN pass below may
                                    // still change State.
                                    idata.WarnNoInternet = true;
                                    idata.State = InterfaceState.ENABLED;
                                    //add interface data to output list
                                    data.Add(idata);
                                } catch (System.Exception e) {
                                    Logger.Error("RASLINKS check failed", e);
                                    // Moves on to the next adapter; no entry is added for this
                                    // one, because data.Add is the last step of the try.
                                    continue;
                                }
                            } else {
                                try {
                                    //RAS adapter handling
                                    IntPtr rasLinksptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RAS_LINKS)));

                                    // Asks the driver for this adapter's RAS links, written into
                                    // unmanaged memory sized for one RAS_LINKS struct, and on
                                    // success copies them into a managed struct.
                                    if (Ndisapi.GetRasLinks(m_Handle, lpTcpAdapterList.m_nAdapterHandle[i], rasLinksptr)) {
                                        //create manageable struct from unmanaged pointer

                                        RAS_LINKS rasLinks = (RAS_LINKS)Marshal.PtrToStructure(rasLinksptr, typeof(RAS_LINKS));

                                        // A link count of 256 or more is only logged. The j < 256
                                        // bound keeps at most the first 256 links.
                                        if (rasLinks.nNumberOfLinks >= 256) {
                                            Logger.Fatal("Got more than 256 adapters! Not supported!");
                                        }

                                        // Each RAS link becomes its own entry, so one adapter can
                                        // yield several WAN or PPIP entries. They share the
                                        // adapter GUID until a .NET match replaces it.
                                        for (int j = 0; j < rasLinks.nNumberOfLinks && j < 256; j++) {
                                            // The link's IPv4 address is read from four bytes of
                                            // ProtocolBuffer whose position depends on the OS
                                            // major version. Version 4 uses bytes 4 to 7, versions
                                            // below 6 use bytes 8 to 11, and later versions use
                                            // bytes 584 to 587. Each byte prints in decimal, so
                                            // bytes 10, 0, 0, 5 give 10.0.0.5.
                                            string ipAddress;
                                            //capture ip address from link data
                                            if (os.dwMajorVersion == 4) {

                                                ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[4], rasLinks.RasLinks[j].ProtocolBuffer[5], rasLinks.RasLinks[j].ProtocolBuffer[6], rasLinks.RasLinks[j].ProtocolBuffer[7]);
                                            } else if (os.dwMajorVersion < 6) { // pre Vista
                                                ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[8], rasLinks.RasLinks[j].ProtocolBuffer[9], rasLinks.RasLinks[j].ProtocolBuffer[10], rasLinks.RasLinks[j].ProtocolBuffer[11]);
                                            } else { //vista and up
                                                ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[584], rasLinks.RasLinks[j].ProtocolBuffer[585], rasLinks.RasLinks[j].ProtocolBuffer[586], rasLinks.RasLinks[j].ProtocolBuffer[587]);
                                            }
                                            InterfaceData idata = new InterfaceData();
                                            idata.Name = friendly;
                                            idata.Guid = tempGuid.Substring(tempGuid.LastIndexOf('\\') + 1);
                                            // The MAC here comes from the link's own local
                                            // address, not from the adapter list as it does for
                                            // ordinary adapters.
                                            idata.Mac = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", rasLinks.RasLinks[j].LocalAddress[0], rasLinks.RasLinks[j].LocalAddress[1], rasLinks.RasLinks[j].LocalAddress[2], rasLinks.RasLinks[j].LocalAddress[3], rasLinks.RasLinks[j].LocalAddress[4], rasLinks.RasLinks[j].LocalAddress[5]);

                                            // WAN is kept as the type when no .NET interface
                                            // carries this link's IP.
                                            idata.Type = InterfaceType.WAN;
                                            //fill in remaining InterfaceData
                                            idata.Ip = ipAddress;
                                            idata.Speed = -1;
                                            // Finds the .NET interface that owns this link's IP by
                                            // comparing the string form of each of its unicast
                                            // addresses to ipAddress. The first owner found
                                            // supplies the name, GUID, speed and status.
                                            foreach (NetworkInterface netInt in netInterfaces) {
                                                bool found = false;
                                                foreach (UnicastIPAddressInformation uipInfo in netInt.GetIPProperties().UnicastAddresses) {
                                                    if (uipInfo.Address.ToString().Equals(ipAddress)) {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (found) {

                                                    //*****if nic name is a guid and othen we should try to use description instead*****
                                                    try {
                                                        // The Guid constructor is used only as a test. If
                                                        // Name parses, it is a bare GUID and the Description
                                                        // is shown instead; if it throws, Name is kept.
                                                        new Guid(netInt.Name);
                                                        idata.Name = netInt.Description;
                                                    } catch (System.Exception) {
                                                        idata.Name = netInt.Name;
                                                    }

                                                    // The link entry takes the .NET interface's GUID in
                                                    // place of the filter-driver adapter GUID.
                                                    idata.Guid = netInt.Id;
                                                    idata.Speed = (netInt.Speed / 1024d);
                                                    if (netInt.OperationalStatus == OperationalStatus.Up) {
                                                        idata.hasInternet = true;
                                                    } else {
                                                        idata.hasInternet = false;
                                                    }

                                                    // The adapter's medium value picks the type: 9 gives
                                                    // PPIP and anything else WAN. Both paths break out
                                                    // of the interface search.
                                                    if (lpTcpAdapterList.m_nAdapterMediumList[i] == 9) {
                                                        idata.Type = InterfaceType.PPIP;
                                                        break;
                                                    }

                                                    idata.Type = InterfaceType.WAN;
                                                    break;
                                                }
                                            }
                                            idata.WarnNoInternet = true;
                                            idata.State = InterfaceState.ENABLED;
                                            //add interface data to output list
                                            data.Add(idata);
                                        }
                                    } else {
                                        Logger.Error("unexpected ndisfirewall GetRasLinks failed for adapter name: ");
                                    }
                                    // Frees the link buffer once the links have been copied out,
                                    // whether or not GetRasLinks succeeded.
                                    Marshal.FreeHGlobal(rasLinksptr); //free up memory allocated
                                } catch (System.Exception e) {
                                    Logger.Error("exception in adapter loop", e);
                                }
                            }
                        } catch (System.Exception e) {
                            Logger.Error("exception in adapter loop exception", e);
                            continue;
                        }
                    }
                } else {
                    Logger.Error("unexpected ndisfirewall GetTcpipBoundAdaptersInfo failed");
                }


            } else {
                Logger.Error("ndisfirewall driver doesn't load successfully");
            }

            // Releases the driver handle and then the GC handle after every adapter has been
            // processed.
            Ndisapi.CloseFilterDriver(m_Handle);
            pinnedTcpAdapterList.Free();

        } catch (System.Exception e) {
            Logger.Error("ndisfirewall driver GetTcpipBoundAdaptersInfo failed", e);
        }

        //get wifi adapters
        // With the WLAN service absent the client throws; wired adapters are still listed.
        NativeWifi.WlanClient.WlanInterface[] wifiInterfaces = new NativeWifi.WlanClient.WlanInterface[0];
        try {
            // Both creating the client and reading Interfaces sit inside the try. On failure
            // wifiInterfaces stays empty, so WIFI entries keep no sharing modes and the ENABLED
            // state set earlier.
            NativeWifi.WlanClient wifiClient = new NativeWifi.WlanClient();
            wifiInterfaces = wifiClient.Interfaces;
        } catch (System.Exception e) {
            Logger.Error("WLAN service not available", e);
        }

        // Iterates over a copy of the list. SupportedModes is reset to empty first, so WAN, PPIP
        // and any LAN, ETHERNET or WIFI entry without a matching system or WLAN interface ends
        // with no sharing modes. An ETHERNET entry always ends that way, since it had no .NET GUID
        // match earlier and the same snapshot is searched here.
        foreach (InterfaceData interf in data.ToArray()) {
            interf.SupportedModes = new SharingMode[0];
            // ethernet
            if (interf.Type == InterfaceType.LAN || interf.Type == InterfaceType.ETHERNET) {
                foreach (NetworkInterface netInt in netInterfaces) {
                    if (Comparators.CompareGuidStrings(netInt.Id, interf.Guid)) {
                        List<SharingMode> supportedModes = new List<SharingMode>();
                        supportedModes.Add(new SharingMode(SharingType.ETHER, EncryptionMethod.NONE));
                        interf.SupportedModes = supportedModes.ToArray();
                        if (netInt.OperationalStatus == OperationalStatus.Down) {
                            interf.State = InterfaceState.DISCONNECTED;
                        } else {
                            interf.State = InterfaceState.ENABLED;
                        }
                        break;
                    }
                }
            } else if (interf.Type == InterfaceType.WIFI) { // wifi
                // WIFI entries are matched to WLAN interfaces by GUID string. Each capability
                // query below has its own try, so a failing call only leaves out that one
                // capability.
                foreach (NativeWifi.WlanClient.WlanInterface native in wifiInterfaces) {
                    if (Comparators.CompareGuidStrings(interf.Guid, native.InterfaceGuid.ToString())) {
                        List<SharingMode> supportedModes = new List<SharingMode>();

                        //IsHostedNetworkSupported only avaliable for win 7
                        try {
                            // Hosted-network support adds an AP mode with WPA2, and it is only
                            // checked on Windows 7 or later.
                            if (Ixledor.Library.OS.IsAtLeastWin7()) {
                                if (native.GetHostedNetworkSupport()) {
                                    supportedModes.Add(new SharingMode(SharingType.AP, EncryptionMethod.WPA2));
                                }
                            }
                        } catch (System.Exception e) {
                            Logger.Error("failed to call GetHostedNetworkSupport", e);
                        }

                        try {
                            if (Ixledor.Library.OS.IsAtLeastVista()) {
                                // On Vista and later the ad-hoc modes come from the supported
                                // auth/cipher pairs. Open auth with no cipher adds ADHOC/NONE,
                                // open auth with WEP adds ADHOC/WEP, and other pairs add nothing;
                                // a repeated pair adds a repeated mode.
                                Wlan.DOT11_AUTH_CIPHER_PAIR[] adHocCipherPairs = native.GetAdHocAuthCipherPairs();

                                foreach (Wlan.DOT11_AUTH_CIPHER_PAIR pair in adHocCipherPairs) {
                                    if (pair.AuthAlgoId == Wlan.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN && pair.CipherAlgoId == Wlan.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_NONE) {
                                        supportedModes.Add(new SharingMode(SharingType.ADHOC, EncryptionMethod.NONE));
                                    } else if (pair.AuthAlgoId == Wlan.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN && pair.CipherAlgoId == Wlan.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_WEP) {
                                        supportedModes.Add(new SharingMode(SharingType.ADHOC, EncryptionMethod.WEP));
                                    }
                                }
                            } else {
                                // Before Vista both ad-hoc modes are assumed without asking the
                                // adapter.
                                supportedModes.Add(new SharingMode(SharingType.ADHOC, EncryptionMethod.NONE));
                                supportedModes.Add(new SharingMode(SharingType.ADHOC, EncryptionMethod.WEP));
                            }
                        } catch (System.Exception e) {
                            Logger.Error("failed to call GetAdHocAuthCipherPairs", e);
                        }

                        // Assigned after both queries, so a failure in either still keeps the
                        // modes gathered up to that point.
                        interf.SupportedModes = supportedModes.ToArray();

                        //get extra data
                        try {
                            if (Ixledor.Library.OS.IsAtLeastVista()) {
                                // Only on Vista and later does a WIFI entry get ExtraData, holding
                                // the adapter's current channel.
                                interf.ExtraData = new WirelessInterfaceInformation();
                                ((WirelessInterfaceInformation)interf.ExtraData).Channel = native.Channel;
                            }
                        } catch (System.Exception e) {
                            Logger.Error("hardware or software disabled", e);
                        }

                        //get disabled state
                        try {
                            if (Ixledor.Library.OS.IsAtLeastVista()) {
                                // The code treats false as off, and the hardware state wins. A
                                // false hardware state gives HARDDISABLED even when software is
                                // also false, a false software state alone gives SOFTDISABLED, and
                                // both true give ENABLED.
                                bool softwareIsDisabled = native.RadioSoftwareState;
                                bool hardwareIsDisabled = native.RadioHardwareState;

                                if (hardwareIsDisabled == false) {
                                    interf.State = InterfaceState.HARDDISABLED;
                                } else if (softwareIsDisabled == false) {
                                    interf.State = InterfaceState.SOFTDISABLED;
                                } else {
                                    interf.State = InterfaceState.ENABLED;
                                }
                            } else {
                                interf.State = InterfaceState.ENABLED;
                            }
                        } catch (System.Exception e) {
                            Logger.Error("failed to call RadioSoftwareState or RadioHardwareState", e);
                        }
                        break;
                    }
                }
            }
        }

        try {
            // Dialer plugins are merged first and attach upstream settings. An entry created here
            // can be matched again by the shareable pass, which then adds downstream settings to
            // it.
            foreach (AvailablePlugin plug in Plugins.GetInstance().AvailableDialerPlugins) {
                try {
                    // A failure in one plugin, including a failed cast of its instance, skips only
                    // that plugin.
                    var dialerPlugs = ((Ixledor.Plugin.IDialerPlugin)plug.Instance).GetAdapters();
                    foreach (PluggableAdapter adapter in dialerPlugs) {
                        var found = false;

                        // Scans a snapshot because the override branch removes entries from data
                        // during the scan.
                        foreach (InterfaceData disc in data.ToArray()) {
                            // On a GUID match, only a non-empty name, IP or MAC, a non-negative
                            // speed and a true hasInternet overwrite the existing values, while
                            // WarnNoInternet and dialerPlugin always overwrite. For example, an
                            // adapter with Speed -1 and hasInternet false leaves the entry's speed
                            // and status as they were.
                            if (Comparators.CompareGuidStrings(disc.Guid, adapter.GUID)) {
                                found = true;

                                if (String.IsNullOrEmpty(adapter.Name) == false) {
                                    disc.Name = adapter.Name;
                                }

                                if (String.IsNullOrEmpty(adapter.Ip) == false) {
                                    disc.Ip = adapter.Ip;
                                }

                                if (String.IsNullOrEmpty(adapter.Mac) == false) {
                                    disc.Mac = adapter.Mac;
                                }

                                if (adapter.Speed >= 0) {
                                    disc.Speed = adapter.Speed;
                                }

                                if (adapter.hasInternet == true) {
                                    disc.hasInternet = adapter.hasInternet;
                                }

                                disc.WarnNoInternet = adapter.WarnNoInternet;

                                disc.dialerPlugin = adapter.dialerInterface;

                                // Upstream settings are replaced, not appended: the entry ends
                                // with exactly one collection, keyed by setting name.
                                PluginSettingCollection pluginSettingCollection = new PluginSettingCollection(disc.dialerPlugin);
                                foreach (PluginSetting setting in adapter.settings) {
                                    pluginSettingCollection.settings.Add(setting.Name, setting);
                                }
                                disc.upstreamSettings.Clear();
                                disc.upstreamSettings.Add(pluginSettingCollection);

                            } else {
                                // An entry with a different GUID is removed if that GUID is in
                                // this adapter's overriddenGuids, and errors here are ignored. An
                                // entry the adapter both matches and overrides is kept, because
                                // the match branch is taken first.
                                try {
                                    foreach (String overrideGuid in adapter.overriddenGuids) {
                                        if (Comparators.CompareGuidStrings(disc.Guid, overrideGuid)) {
                                            data.Remove(disc);
                                            break;
                                        }
                                    }
                                } catch (Exception) {

                                }
                            }
                        }
                        // No entry shared the GUID, so the plugin adapter becomes a new PLUGIN
                        // entry. Its speed is set only when non-negative, and unlike the merge
                        // above, hasInternet is copied as is.
                        if (found == false) {
                            InterfaceData newInterf = new InterfaceData();
                            newInterf.Name = adapter.Name;
                            newInterf.Guid = adapter.GUID;
                            newInterf.Ip = adapter.Ip;
                            newInterf.Mac = adapter.Mac;
                            newInterf.Type = InterfaceType.PLUGIN;
                            if (adapter.Speed >= 0) {
                                newInterf.Speed = adapter.Speed;
                            }
                            newInterf.hasInternet = adapter.hasInternet;
                            newInterf.WarnNoInternet = adapter.WarnNoInternet;

                            newInterf.dialerPlugin = adapter.dialerInterface;

                            PluginSettingCollection pluginSettingCollection = new PluginSettingCollection(newInterf.dialerPlugin);
                            foreach (PluginSetting setting in adapter.settings) {
                                pluginSettingCollection.settings.Add(setting.Name, setting);
                            }
                            newInterf.upstreamSettings.Clear();
                            newInterf.upstreamSettings.Add(pluginSettingCollection);

                            data.Add(newInterf);
                        }
                    }
                } catch (Exception e) {
                    Logger.Error("could not get adapters from loaded dialer plugin", e);
                }
            }
        } catch (Exception e) {
            Logger.Error("error getting shareable plugins in ixledor adapter loop", e);
        }

        // Repeats the dialer merge with the shareable fields: it sets shareablePlugin and replaces
        // downstreamSettings, leaving upstream settings from the dialer pass in place. Because
        // this pass runs second, its non-empty name, IP and MAC win over a dialer plugin's for the
        // same GUID.
        try {
            //plugin code
            foreach (AvailablePlugin plug in Plugins.GetInstance().AvailableShareablePlugins) {
                try {
                    var sharablePlugs = ((Ixledor.Plugin.IShareablePlugin)plug.Instance).GetAdapters();
                    foreach (PluggableAdapter adapter in sharablePlugs) {
                        var found = false;

                        // Scans a snapshot for the same reason as the dialer pass; an entry added
                        // by a dialer plugin can be overridden and removed here.
                        foreach (InterfaceData disc in data.ToArray()) {
                            if (Comparators.CompareGuidStrings(disc.Guid, adapter.GUID)) {
                                found = true;

                                if (String.IsNullOrEmpty(adapter.Name) == false) {
                                    disc.Name = adapter.Name;
                                }

                                if (String.IsNullOrEmpty(adapter.Ip) == false) {
                                    disc.Ip = adapter.Ip;
                                }

                                if (String.IsNullOrEmpty(adapter.Mac) == false) {
                                    disc.Mac = adapter.Mac;
                                }

                                if (adapter.Speed >= 0) {
                                    disc.Speed = adapter.Speed;
                                }

                                if (adapter.hasInternet == true) {
                                    disc.hasInternet = adapter.hasInternet;
                                }

                                disc.WarnNoInternet = adapter.WarnNoInternet;

                                disc.shareablePlugin = adapter.shareableInterface;

                                PluginSettingCollection pluginSettingCollection = new PluginSettingCollection(disc.shareablePlugin);
                                foreach (PluginSetting setting in adapter.settings) {
                                    pluginSettingCollection.settings.Add(setting.Name, setting);
                                }
                                disc.downstreamSettings.Clear();
                                disc.downstreamSettings.Add(pluginSettingCollection);

                            } else {
                                try {
                                    foreach (String overrideGuid in adapter.overriddenGuids) {
                                        if (Comparators.CompareGuidStrings(disc.Guid, overrideGuid)) {
                                            data.Remove(disc);
                                            break;
                                        }
                                    }
                                } catch (Exception) {

                                }
                            }
                        }
                        // Entries created in this pass carry only the downstream settings
                        // collection from this plugin.
                        if (found == false) {
                            InterfaceData newInterf = new InterfaceData();
                            newInterf.Name = adapter.Name;
                            newInterf.Guid = adapter.GUID;
                            newInterf.Ip = adapter.Ip;
                            newInterf.Mac = adapter.Mac;
                            newInterf.Type = InterfaceType.PLUGIN;
                            if (adapter.Speed >= 0) {
                                newInterf.Speed = adapter.Speed;
                            }
                            newInterf.hasInternet = adapter.hasInternet;
                            newInterf.WarnNoInternet = adapter.WarnNoInternet;

                            newInterf.shareablePlugin = adapter.shareableInterface;

                            PluginSettingCollection pluginSettingCollection = new PluginSettingCollection(newInterf.shareablePlugin);
                            foreach (PluginSetting setting in adapter.settings) {
                                pluginSettingCollection.settings.Add(setting.Name, setting);
                            }
                            newInterf.downstreamSettings.Clear();
                            newInterf.downstreamSettings.Add(pluginSettingCollection);
                            data.Add(newInterf);
                        }
                    }
                } catch (Exception e) {
                    Logger.Error("could not get adapters from loaded shareable plugin", e);
                }
            }
        } catch (Exception e) {
            Logger.Error("error getting shareable plugins in ixledor adapter loop", e);
        }

        // The list may hold several entries with the same GUID, such as multiple RAS links that
        // had no .NET match.
        return data;
    }

    /// <summary>
    /// Returns the text before the first null character, or the whole string if there is none; eth
    /// followed by two nulls becomes eth. A null argument throws a NullReferenceException.
    /// </summary>
    public static string TrimNullTerminator(String str) {
        int nullPos = str.IndexOf('\0');
        if (nullPos >= 0) {
            return str.Substring(0, nullPos);
        }
        return str;
    }

    /// <summary>
    /// Starts NAT between the current internet connection and the local access point. Returns false
    /// without starting anything when no AP GUID is known, and false after logging and reporting an
    /// error if any step throws.
    /// </summary>
    public static bool TryStartNat() {
        try {
            Logger.Debug("try to start nat service");
            String localGuid = HotspotManager.GetCurrentApGuid();

            if (String.IsNullOrEmpty(localGuid)) {
                return false;
            }

            // The upstream side is read from the service's current state, and only after an AP is
            // known to exist.
            IxledorState cstate = IxledorNOWService.GetIxledorState();

            Logger.Debug("set DUALSERVER_OFFSET before starting NAT: " + DualServer.DUALSERVER_OFFSET);
            // The server offset is set before StartNatService so the service starts with it.
            NAT.SetServerOffset(DualServer.DUALSERVER_OFFSET);

            Logger.Debug("StartNatService: " + cstate.data.internet + " guid: " + cstate.data.internetGuid + " ip: " + localGuid);
            // Passes the internet value, the internet GUID and then the local AP GUID.
            NAT.StartNatService(cstate.data.internet, cstate.data.internetGuid, localGuid);

        } catch (Exception e) {
            Logger.Error("failed to start nat service", e);
            // Any exception in the try block leads to the same two reports, a numeric code and a
            // text message.
            ErrorReporter.ReportError(0xCF006002);
            ErrorReporter.ReportError("winpk is not installed correctly");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stops the NAT service and then flushes the firewall. If stopping throws, the flush is
    /// skipped and false is returned.
    /// </summary>
    public static bool StopNat() {
        try {
            NAT.StopNatService();
            NAT.FlushFirewall();
        } catch (Exception e) {
            Logger.Error("failed to stop nat service", e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the link IP of the first RAS link on a medium-3 adapter whose adapter-list MAC
    /// equals mac, or null. The MAC comes from the adapter list, not the link, so it is the same
    /// for every link and the first link always answers. The comparison is an exact string match,
    /// so mac must be in the uppercase dash form built here, such as 00-1A-2B-3C-4D-5E.
    /// </summary>
    private String matchMacWithIp(String mac) {
        Logger.Debug("matchMacWithIp");
        Win32APISPace.OSVERSIONINFO os;

        IntPtr m_Handle;
        NdisapiSpace.TCP_AdapterList lpTcpAdapterList;
        GCHandle pinnedTcpAdapterList;
        try {
            os = Win32APISPace.OSVERSIONINFO.GetVersion();

            Ndisapi.GetMTUDecrement();
            Ndisapi.GetAdaptersStartupMode();

            // Uses the same driver open and adapter query sequence as EnumerateInterfaces.
            m_Handle = Ndisapi.OpenFilterDriver(@"\\.\NDISRD");
            lpTcpAdapterList = new NdisapiSpace.TCP_AdapterList();
            pinnedTcpAdapterList = GCHandle.Alloc(lpTcpAdapterList);
            if (Ndisapi.IsDriverLoaded(m_Handle)) {
                Ndisapi.GetTcpipBoundAdaptersInfo(m_Handle, ref lpTcpAdapterList);
                //capture and format ip address
                for (int i = 0; i < lpTcpAdapterList.m_nAdapterCount; i++) {
                    try {
                        //begin iteration
                        string name = Ndisapi.ConvertAdapterName(lpTcpAdapterList.m_szAdapterNameList, i * 256, (uint)os.dwPlatformId, (uint)os.dwMajorVersion);
                        Logger.Debug("Adapter " + i + " name: " + name);

                        if (lpTcpAdapterList.m_nAdapterMediumList[i] == 3) //VPN
                        {
                            Logger.Debug("lpTcpAdapterList.m_nAdapterMediumList[i] == VPN");
                            IntPtr rasLinksptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RAS_LINKS)));

                            Ndisapi.GetRasLinks(m_Handle, lpTcpAdapterList.m_nAdapterHandle[i], rasLinksptr);
                            RAS_LINKS rasLinks = (RAS_LINKS)Marshal.PtrToStructure(rasLinksptr, typeof(RAS_LINKS));
                            Console.WriteLine("RasLinks Count: " + rasLinks.nNumberOfLinks);

                            for (int j = 0; j < rasLinks.nNumberOfLinks; j++) {
                                //capture network adapter mac addres from netadapter data
                                String macAddress = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", lpTcpAdapterList.m_czCurrentAddress[i * 6], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 1], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 2], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 3], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 4], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 5]);

                                //capture ip address from link data
                                String ipAddress = null;
                                // The condition reduces to major version 6 or later and reads
                                // bytes 584 to 587. Other versions leave ipAddress null, so a MAC
                                // match there returns null.
                                if (os.dwMajorVersion != 4 && os.dwMajorVersion >= 6) {

                                    ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[584], rasLinks.RasLinks[j].ProtocolBuffer[585], rasLinks.RasLinks[j].ProtocolBuffer[586], rasLinks.RasLinks[j].ProtocolBuffer[587]);
                                }

                                Logger.Debug("compare " + mac + " with MAC " + macAddress);

                                // On a match, the link buffer, driver handle and GC handle are
                                // released here because returning skips the cleanup below.
                                if (mac.Equals(macAddress)) {
                                    Marshal.FreeHGlobal(rasLinksptr);
                                    Ndisapi.CloseFilterDriver(m_Handle);
                                    pinnedTcpAdapterList.Free();
                                    return ipAddress;
                                }
                            }
                            //free up memory allocated
                            Marshal.FreeHGlobal(rasLinksptr);
                        }
                    }
                    catch (Exception e) {
                        // A failure on one adapter is logged and the scan continues with the next.
                        Logger.Error("some goofup", e);
                    }
                }
            } else {
                Logger.Debug("EXIT EARLY BECAUSE Driver not loaded");
            }

            Ndisapi.CloseFilterDriver(m_Handle);
            pinnedTcpAdapterList.Free();
        }
        catch (Exception e) {
            Logger.Error("some goofup", e);
        }
        return null;
    }

    /// <summary>
    /// Returns the first IPv4 DNS server of the system interface whose first IPv4 address equals a
    /// RAS link IP on the medium-3 adapter with the given MAC, or null if the driver is not loaded
    /// or nothing matches. MAC matching works as in matchMacWithIp, but here every link of a
    /// matching adapter is tried in turn. The link IP is derived for every OS version, using the
    /// same offsets as EnumerateInterfaces.
    /// </summary>
    public static String ResolveDnsServer(String mac) {
        Logger.Debug("matchMacWithIp");
        Win32APISPace.OSVERSIONINFO os;

        IntPtr m_Handle;
        NdisapiSpace.TCP_AdapterList lpTcpAdapterList;
        GCHandle pinnedTcpAdapterList;
        try {
            os = Win32APISPace.OSVERSIONINFO.GetVersion();

            Ndisapi.GetMTUDecrement();
            Ndisapi.GetAdaptersStartupMode();

            m_Handle = Ndisapi.OpenFilterDriver(@"\\.\NDISRD");
            lpTcpAdapterList = new NdisapiSpace.TCP_AdapterList();
            pinnedTcpAdapterList = GCHandle.Alloc(lpTcpAdapterList);
            if (Ndisapi.IsDriverLoaded(m_Handle)) {
                Ndisapi.GetTcpipBoundAdaptersInfo(m_Handle, ref lpTcpAdapterList);
                //capture and format ip address
                for (int i = 0; i < lpTcpAdapterList.m_nAdapterCount; i++) {
                    try {
                        //begin iteration
                        string name = Ndisapi.ConvertAdapterName(lpTcpAdapterList.m_szAdapterNameList, i * 256, (uint)os.dwPlatformId, (uint)os.dwMajorVersion);
                        Logger.Debug("Adapter " + i + " name: " + name);

                        if (lpTcpAdapterList.m_nAdapterMediumList[i] == 3) //VPN
                        {
                            Logger.Debug("lpTcpAdapterList.m_nAdapterMediumList[i] == VPN");
                            IntPtr rasLinksptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RAS_LINKS)));

                            Ndisapi.GetRasLinks(m_Handle, lpTcpAdapterList.m_nAdapterHandle[i], rasLinksptr);
                            RAS_LINKS rasLinks = (RAS_LINKS)Marshal.PtrToStructure(rasLinksptr, typeof(RAS_LINKS));
                            Logger.Debug("RasLinks Count: " + rasLinks.nNumberOfLinks);

                            // Links are tried in order until one leads to an interface that has an
                            // IPv4 DNS server.
                            for (int j = 0; j < rasLinks.nNumberOfLinks; j++) {
                                //capture network adapter mac addres from netadapter data
                                String macAddress = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", lpTcpAdapterList.m_czCurrentAddress[i * 6], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 1], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 2], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 3], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 4], lpTcpAdapterList.m_czCurrentAddress[(i * 6) + 5]);


                                //capture ip address from link data

                                string ipAddress;

                                if (os.dwMajorVersion == 4) { //NT
                                    ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[4], rasLinks.RasLinks[j].ProtocolBuffer[5], rasLinks.RasLinks[j].ProtocolBuffer[6], rasLinks.RasLinks[j].ProtocolBuffer[7]);
                                }
                                else if (os.dwMajorVersion < 6) { // pre Vista
                                    // Writes bytes 8 to 11 and then bytes 4 to 7 of the link
                                    // buffer to the console as eight dotted decimals; only bytes 8
                                    // to 11 become ipAddress.
                                    Console.WriteLine(String.Format("{0:d}.{1:d}.{2:d}.{3:d}.{4:d}.{5:d}.{6:d}.{7:d}; destination: ", rasLinks.RasLinks[j].ProtocolBuffer[8],
                                        rasLinks.RasLinks[j].ProtocolBuffer[9],
                                        rasLinks.RasLinks[j].ProtocolBuffer[10],
                                        rasLinks.RasLinks[j].ProtocolBuffer[11],
                                        rasLinks.RasLinks[j].ProtocolBuffer[4],
                                        rasLinks.RasLinks[j].ProtocolBuffer[5],
                                        rasLinks.RasLinks[j].ProtocolBuffer[6],
                                        rasLinks.RasLinks[j].ProtocolBuffer[7]));

                                    ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[8],
                                        rasLinks.RasLinks[j].ProtocolBuffer[9],
                                        rasLinks.RasLinks[j].ProtocolBuffer[10],
                                        rasLinks.RasLinks[j].ProtocolBuffer[11]);
                                }
                                else { //vista and up
                                    // As above, bytes 584 to 591 are printed, but only bytes 584
                                    // to 587 form ipAddress.
                                    Console.WriteLine(String.Format("{0:d}.{1:d}.{2:d}.{3:d}.{4:d}.{5:d}.{6:d}.{7:d}; destination: ", rasLinks.RasLinks[j].ProtocolBuffer[584],
                                        rasLinks.RasLinks[j].ProtocolBuffer[585],
                                        rasLinks.RasLinks[j].ProtocolBuffer[586],
                                        rasLinks.RasLinks[j].ProtocolBuffer[587],
                                        rasLinks.RasLinks[j].ProtocolBuffer[588],
                                        rasLinks.RasLinks[j].ProtocolBuffer[589],
                                        rasLinks.RasLinks[j].ProtocolBuffer[590],
                                        rasLinks.RasLinks[j].ProtocolBuffer[591]));

                                    ipAddress = String.Format("{0:d}.{1:d}.{2:d}.{3:d}", rasLinks.RasLinks[j].ProtocolBuffer[584],
                                        rasLinks.RasLinks[j].ProtocolBuffer[585],
                                        rasLinks.RasLinks[j].ProtocolBuffer[586],
                                        rasLinks.RasLinks[j].ProtocolBuffer[587]);
                                }

                                Logger.Debug("compare " + mac + " with MAC " + macAddress);

                                if (mac.Equals(macAddress)) {
                                    // Only the first IPv4 unicast address of each interface is
                                    // compared. The break on hasAddr stops the search at the
                                    // interface whose address is the link's.
                                    foreach (NetworkInterface netInt in NetworkInterface.GetAllNetworkInterfaces()) {
                                        bool hasAddr = false;
                                        foreach (UnicastIPAddressInformation uipInfo in netInt.GetIPProperties().UnicastAddresses) {
                                            if (uipInfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                                                hasAddr = uipInfo.Address.ToString().Equals(ipAddress);
                                                if (hasAddr) {
                                                    // If the address matches but the interface lists no
                                                    // IPv4 DNS server, control reaches the break with
                                                    // hasAddr true. The search then ends for this link
                                                    // and the next link is tried.
                                                    foreach (var dnsAddress in netInt.GetIPProperties().DnsAddresses) {
                                                        if (dnsAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                                                            // Releases all three resources before returning,
                                                            // because returning bypasses the cleanup after the
                                                            // loops.
                                                            Marshal.FreeHGlobal(rasLinksptr);
                                                            Ndisapi.CloseFilterDriver(m_Handle);
                                                            pinnedTcpAdapterList.Free();
                                                            return dnsAddress.ToString();
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        if (hasAddr)
                                            break;
                                    }
                                }
                            }
                            //free up memory allocated
                            Marshal.FreeHGlobal(rasLinksptr);
                        }
                    } catch (Exception e) {
                        Logger.Error("some goofup", e);
                    }
                }
            } else {
                Logger.Debug("EXIT EARLY BECAUSE Driver not loaded");
            }

            Ndisapi.CloseFilterDriver(m_Handle);
            pinnedTcpAdapterList.Free();
        } catch (Exception e) {
            Logger.Error("some goofup", e);
        }
        return null;
    }
}
