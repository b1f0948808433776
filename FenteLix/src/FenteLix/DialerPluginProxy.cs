using System;
using Ixledor.Library;
using log4net;

namespace FenteLix
{
    /// <summary>
    /// The upstream twin of ShareablePluginProxy: passes idle and client changes to the dialer plugin
    /// of the internet interface. Plugin exceptions are only logged.
    /// </summary>
    public class DialerPluginProxy
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(DialerPluginProxy));

        /// <summary>
        /// Does nothing when no listed interface matches the internet GUID, or when that interface
        /// has no dialer plugin.
        /// </summary>
        public static void OnClientConnect(int numberConnectedClients)
        {
            InterfaceData data = GetInternetInterface();
            if (data == null || data.dialerPlugin == null)
                return;
            // Plugin exceptions are logged and never reach the caller.
            try
            {
                data.dialerPlugin.OnClientConnect(ShareablePluginProxy.InterfaceDataToPluggableAdapter(data), numberConnectedClients);
            }
            catch (Exception e)
            {
                log.Error("Plugin " + data.dialerPlugin.Name + " OnClientConnect Failed.", e);
            }
        }

        public static void OnIdle(bool idle)
        {
            InterfaceData data = GetInternetInterface();
            if (data == null || data.dialerPlugin == null)
                return;
            try
            {
                data.dialerPlugin.OnIdle(ShareablePluginProxy.InterfaceDataToPluggableAdapter(data), idle);
            }
            catch (Exception e)
            {
                log.Error("Plugin " + data.dialerPlugin.Name + " OnIdle Failed.", e);
            }
        }

        /// <summary>
        /// Searches the last refreshed interface list, not a fresh one; null when no entry matches
        /// state.data.internetGuid, including when the list is empty.
        /// </summary>
        private static InterfaceData GetInternetInterface()
        {
            IxledorState state = IxledorNOWService.GetIxledorState();
            foreach (InterfaceData data in state.interfaceList)
            {
                if (Comparators.CompareGuidStrings(data.Guid, state.data.internetGuid))
                {
                    return data;
                }
            }
            return null;
        }
    }
}
