using System;
using System.ServiceModel;
using Ixledor;
using Ixledor.Plugin.Settings;

namespace FenteLix
{
    /// <summary>
    /// What the tray program asks of the service (see README).
    /// </summary>
    [ServiceContract(Name = "IIxledorNOWService", Namespace = "urn:ixledor:fentelix")]
    public interface IIxledorNOWService
    {
        /// <summary>
        /// Name and namespace must match the client's IIxledorNOWService contract, or calls do not
        /// dispatch. Null settings restart with the current ones.
        /// </summary>
        [OperationContract] bool StartWith(HotspotSettings settings);
        [OperationContract] bool Stop();
        [OperationContract] bool ReloadWith(HotspotSettings settings);
        [OperationContract] SharingStatus GetStatus();
        [OperationContract] Errors GetLastError();
        [OperationContract] HotspotSettings GetSettings();
        [OperationContract] InterfaceData[] GetInterfaces();
        [OperationContract] IxledorState GetIxledorState();
        [OperationContract] IxledorNOWClientData[] GetClients();
        /// <summary>
        /// Refreshes the client list before counting.
        /// </summary>
        [OperationContract] int GetConnectedClientCount();
        [OperationContract] bool SetPluginSetting(string plugin, PluginSetting setting);
    }
}
