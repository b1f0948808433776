// Stand-in for the NDIS filter driver API (ndisapi.dll, NdisapiSpace): the driver reports itself loaded and lists this machine's interfaces (and the stand-in Wi-Fi adapters) as TCP/IP-bound adapters.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace NdisapiSpace
{
    public struct TCP_AdapterList
    {
        public uint m_nAdapterCount;
        public byte[] m_szAdapterNameList;     // 32 names of 256 bytes
        public IntPtr[] m_nAdapterHandle;
        public uint[] m_nAdapterMediumList;    // 0 = 802.3, 3 = WAN (RAS)
        public byte[] m_czCurrentAddress;      // 32 MACs of 6 bytes
        public ushort[] m_usMTU;
    }

    public struct ADAPTER_MODE
    {
        public IntPtr hAdapterHandle;
        public uint dwFlags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAS_LINK_INFO
    {
        public uint LinkSpeed;
        public uint MaximumTotalSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] RemoteAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] LocalAddress;
        public uint ProtocolBufferLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)] public byte[] ProtocolBuffer;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAS_LINKS
    {
        public uint nNumberOfLinks;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public RAS_LINK_INFO[] RasLinks;
    }

    public static class Ndisapi
    {
        private static readonly IntPtr DriverHandle = new IntPtr(0x4E44);
        // Friendly names by the handle given out in the last adapter listing.
        private static readonly Dictionary<IntPtr, string> friendly = new Dictionary<IntPtr, string>();

        public static uint GetMTUDecrement() { return 0; }
        public static uint GetAdaptersStartupMode() { return 0; }
        public static IntPtr OpenFilterDriver(string driverName) { return DriverHandle; }
        /// <summary>
        /// This stub's body is empty, so the handle stays valid and IsDriverLoaded still reports
        /// true after closing. The real call closes the driver handle.
        /// </summary>
        public static void CloseFilterDriver(IntPtr handle) { }
        public static bool IsDriverLoaded(IntPtr handle) { return handle == DriverHandle; }

        /// <summary>Lists the host's interfaces except loopback, named "\DEVICE\{GUID}", at most 32.</summary>
        public static bool GetTcpipBoundAdaptersInfo(IntPtr handle, ref TCP_AdapterList list)
        {
            if (handle != DriverHandle) return false;
            list.m_szAdapterNameList = new byte[32 * 256];
            list.m_nAdapterHandle = new IntPtr[32];
            list.m_nAdapterMediumList = new uint[32];
            list.m_czCurrentAddress = new byte[32 * 6];
            list.m_usMTU = new ushort[32];
            uint count = 0;
            foreach (NetworkInterface ni in HostNetwork.Host.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback || count >= 32) continue;
                byte[] name = Encoding.ASCII.GetBytes(@"\DEVICE\" + ni.Id);
                Array.Copy(name, 0, list.m_szAdapterNameList, count * 256, Math.Min(name.Length, 255));
                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                Array.Copy(mac, 0, list.m_czCurrentAddress, count * 6, Math.Min(mac.Length, 6));
                list.m_nAdapterHandle[count] = new IntPtr(0x1000 + count);
                // Every adapter gets MTU 1500 here, not the MTU the driver would report for it.
                list.m_usMTU[count] = 1500;
                lock (friendly) friendly[list.m_nAdapterHandle[count]] = ni.Name;
                count++;
            }
            list.m_nAdapterCount = count;
            return true;
        }

        /// <summary>The interface's friendly name for the adapter name at offset.</summary>
        public static string ConvertAdapterName(byte[] names, int offset, uint platformId, uint majorVersion)
        {
            string id = Encoding.ASCII.GetString(names, offset, 256).Split('\0')[0];
            id = id.Substring(id.LastIndexOf('\\') + 1);
            foreach (NetworkInterface ni in HostNetwork.Host.GetAllNetworkInterfaces())
                if (ni.Id == id) return ni.Name;
            return id;
        }

        public static bool GetAdapterMode(IntPtr handle, ref ADAPTER_MODE mode)
        {
            // Flags always read 0 in this stub. The real call returns the adapter's current mode.
            mode.dwFlags = 0;
            lock (friendly) return friendly.ContainsKey(mode.hAdapterHandle);
        }

        /// <summary>This machine has no RAS (dial-up/VPN) links: writes an empty RAS_LINKS.</summary>
        public static bool GetRasLinks(IntPtr handle, IntPtr adapterHandle, IntPtr rasLinks)
        {
            Marshal.WriteInt32(rasLinks, 0);
            return true;
        }
    }
}

namespace Win32APISPace
{
    public struct OSVERSIONINFO
    {
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
        public string szCSDVersion;

        public static OSVERSIONINFO GetVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            return new OSVERSIONINFO { dwMajorVersion = os.Version.Major, dwMinorVersion = os.Version.Minor, dwBuildNumber = os.Version.Build, dwPlatformId = (int)os.Platform, szCSDVersion = os.ServicePack };
        }
    }
}
