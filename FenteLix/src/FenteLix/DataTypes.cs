using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ixledor.Plugin;
using Ixledor.Plugin.Settings;

namespace FenteLix
{
    /// <summary>
    /// The hotspot settings the UI sends and the save file keeps.
    /// </summary>
    [DataContract]
    public class HotspotSettings
    {
        [DataMember] public string ssid;
        [DataMember] public string password;
        [DataMember] public string currentAPGuid;
        [DataMember] public SharingMode currentAPMode;
        [DataMember] public bool internet;
        [DataMember] public string internetGuid;
        [DataMember] public int maxClients;
        [DataMember] public bool ConfiguredToRun;

        public HotspotSettings()
        {
            ssid = NetworkDefaults.GenerateSSID().DefaultSsid;
            password = string.Empty;
            currentAPGuid = string.Empty;
            currentAPMode = new SharingMode(SharingType.AP, EncryptionMethod.WPA2);
            internet = true;
            internetGuid = "AUTO";
            maxClients = 10;
            ConfiguredToRun = false;
        }
    }

    /// <summary>
    /// One network interface as the UI lists it.
    /// </summary>
    [DataContract]
    public class InterfaceData
    {
        [DataMember] public string Name;
        [DataMember] public string Guid;
        [DataMember] public string Mac;
        [DataMember] public string Ip;
        [DataMember] public InterfaceType Type;
        [DataMember] public double Speed;
        [DataMember] public InterfaceState State;
        [DataMember] public bool hasInternet;
        [DataMember] public bool WarnNoInternet;
        [DataMember] public SharingMode[] SupportedModes = new SharingMode[0];
        [DataMember] public InterfaceInformation ExtraData;
        [DataMember] public List<PluginSettingCollection> upstreamSettings = new List<PluginSettingCollection>();
        [DataMember] public List<PluginSettingCollection> downstreamSettings = new List<PluginSettingCollection>();
        /// <summary>The plugins that handle the adapter stay in the service.</summary>
        public IDialerPlugin dialerPlugin;
        public IShareablePlugin shareablePlugin;
    }

    /// <summary>
    /// The service's state: the settings in use, the interfaces last listed and the sharing status.
    /// </summary>
    [DataContract]
    public class IxledorState
    {
        [DataMember] public HotspotSettings data;
        [DataMember] public InterfaceData[] interfaceList = new InterfaceData[0];
        [DataMember] public SharingStatus status = SharingStatus.Disabled;
    }

    /// <summary>
    /// A device connected to the hotspot.
    /// </summary>
    [DataContract]
    public class IxledorNOWClientData
    {
        [DataMember] public string MacString;
        [DataMember] public string IP;
        [DataMember] public string Name;
        [DataMember] public string icon;
        [DataMember] public ClientState state;
        [DataMember] public DateTime lastSeen;
    }

    /// <summary>
    /// What a client may reach: the internet and the local network.
    /// </summary>
    [DataContract]
    public class ClientAccessRights
    {
        [DataMember] public bool Internet = true;
        [DataMember] public bool Local = true;
    }

    /// <summary>
    /// The advanced options kept in the save file.
    /// </summary>
    public class AdvancedOptions
    {
        public PowerManagementState powerManagement = PowerManagementState.NONE;
        public NxDomainState nxDomain = NxDomainState.ON;
        public string nxDomainIP = string.Empty;
        public bool useUPnPServer = true;
        public bool useUPnPForwarding = true;
        public PausePolicy usePausePolicy = PausePolicy.NEVER;
        public ClientAccessRights defaultAccessRights = new ClientAccessRights();
    }
}

namespace Ixledor
{
    /// <summary>
    /// An error code with its text.
    /// </summary>
    [DataContract]
    public class Errors
    {
        [DataMember] public uint errorCode;
        [DataMember] public string errorText;
    }
}
