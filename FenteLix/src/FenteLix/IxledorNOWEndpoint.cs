using System;
using System.ServiceModel;
using Ixledor;
using Ixledor.Plugin.Settings;

namespace FenteLix
{
    /// <summary>
    /// The endpoint's one instance; calls run one at a time.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]
    public class IxledorNOWEndpoint : IIxledorNOWService
    {
        public bool StartWith(HotspotSettings settings) { return IxledorNOWService.StartWith(settings); }
        /// <summary>
        /// A user-requested stop clears ConfiguredToRun, so the next service start stays off.
        /// </summary>
        public bool Stop() { return IxledorNOWService.StopSharing(true); }
        public bool ReloadWith(HotspotSettings settings) { return IxledorNOWService.ReloadWith(settings); }
        public SharingStatus GetStatus() { return IxledorNOWService.GetIxledorState().status; }
        public Errors GetLastError() { return ErrorReporter.GetLastError(); }
        public HotspotSettings GetSettings() { return IxledorNOWService.GetSettings(); }
        public InterfaceData[] GetInterfaces() { return IxledorNOWService.RefreshInterfaces(); }
        public IxledorState GetIxledorState() { return IxledorNOWService.GetIxledorState(); }
        /// <summary>
        /// Refreshes first, so the list reflects the hosted network now and not the last two-second
        /// tick.
        /// </summary>
        public IxledorNOWClientData[] GetClients() { IxledorNOWService.RefreshClients(); return ClientDataHolder.GetClientList().ToArray(); }
        public int GetConnectedClientCount() { return IxledorNOWService.RefreshClients(); }

        public bool SetPluginSetting(string plugin, PluginSetting setting)
        {
            // Only a setting the plugin already has can change; an unknown name returns false and
            // adds nothing.
            if (Plugins.GetInstance().GetSetting(plugin, setting.Name) == null)
                return false;
            Plugins.GetInstance().AddOrUpdateSetting(plugin, setting);
            return true;
        }
    }
}
