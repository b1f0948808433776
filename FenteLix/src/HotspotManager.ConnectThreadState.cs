using System;
using NativeWifi;
using FenteLix;

internal sealed partial class HotspotManager
{
    private sealed partial class ConnectThreadState
    {
        /// <summary>
        /// Configures the hosted network (SSID, key, client limit) from the settings and starts it.
        /// </summary>
        public void StartHostedNetwork()
        {
            try
            {
                HotspotSettings settings = context.settings;
                // Starts only if configuring succeeded; reason then holds whichever call failed.
                reason = WifiHelper.Configure(settings.ssid, settings.password, settings.maxClients);
                if (reason == Wlan.WlanHostedNetworkReason.Success)
                {
                    WifiHelper.StartUsingHostedNetwork(out reason);
                }
                // A Success reason alone is not enough; the network must also report Active.
                succeeded = reason == Wlan.WlanHostedNetworkReason.Success && WifiHelper.QueryHostedNetworkStatus().HostedNetworkState == Wlan.WlanHostedNetworkState.Active;
                Log.Debug("hosted network start: " + reason + " active: " + succeeded);
                if (!succeeded)
                {
                    // The error code goes first, then the readable reason text.
                    ErrorReporter.ReportError(3472887814u);
                    ErrorReporter.ReportError(WifiHelper.ReasonText(reason));
                }
            }
            catch (Exception ex)
            {
                Log.Error("hosted network start failed", ex);
                succeeded = false;
            }
        }
    }
}
