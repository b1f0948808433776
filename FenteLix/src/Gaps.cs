using System;
using System.Collections.Generic;
using System.Threading;
using NativeWifi;
using FenteLix;
using Ixledor.Branding;
using Ixledor.Plugin;
using Ixledor.Library;
using gma.Windows.Firewall;
using log4net;

/// <summary>
/// The service's hidden strings: stand-in that decodes nothing and gives each id's own decimal text.
/// </summary>
internal static class ResourceStrings
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}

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
                reason = WifiHelper.Configure(settings.ssid, settings.password, settings.maxClients);
                if (reason == Wlan.WlanHostedNetworkReason.Success)
                {
                    WifiHelper.StartUsingHostedNetwork(out reason);
                }
                succeeded = reason == Wlan.WlanHostedNetworkReason.Success && WifiHelper.QueryHostedNetworkStatus().HostedNetworkState == Wlan.WlanHostedNetworkState.Active;
                Log.Debug("hosted network start: " + reason + " active: " + succeeded);
                if (!succeeded)
                {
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

internal sealed partial class FirewallRuleCollection
{
    /// <summary>
    /// The same rules as DefaultFirewallRuleCollection.
    /// </summary>
    private static IList<Rule> LoadRules()
    {
        return new DefaultFirewallRuleCollection();
    }
}

/// <summary>
/// The network defaults: a name for a new hotspot and the theme plugins are given.
/// </summary>
internal static class NetworkDefaults
{
    public sealed class SsidSuggestion
    {
        public string DefaultSsid;
    }

    public static SsidSuggestion GenerateSSID()
    {
        SsidSuggestion suggestion = new SsidSuggestion();
        suggestion.DefaultSsid = "Ixledor" + new Random().Next(1000, 10000);
        return suggestion;
    }

    public static Theme GetTheme()
    {
        return ThemeFactory.GetCurrentTheme(Ixledor.BuildProps.Props.beta ? "beta" : string.Empty, string.Empty);
    }
}

/// <summary>
/// When sharing pauses (see PausePolicy).
/// </summary>
internal sealed class ConnectionPausing
{
    public static readonly ConnectionPausing Instance = new ConnectionPausing();
    private PausePolicy policy = PausePolicy.NEVER;

    public PausePolicy UsePausePolicy()
    {
        return policy;
    }

    public void UsePausePolicy(PausePolicy newPolicy)
    {
        policy = newPolicy;
    }
}

/// <summary>
/// Tells the registered listeners when the hotspot becomes idle (no clients) or busy.
/// </summary>
internal static class Networking
{
    public delegate void IdleDelegate(bool idle);

    private static event IdleDelegate idleChanged;

    public static void RegisterIdleDelegate(IdleDelegate listener)
    {
        idleChanged -= listener;
        idleChanged += listener;
    }

    public static void OnIdle(bool idle)
    {
        IdleDelegate handlers = idleChanged;
        if (handlers != null)
        {
            handlers(idle);
        }
    }
}

/// <summary>
/// Switches set for a run; IsDisabled keeps the settings file from being written.
/// </summary>
internal static class RuntimeFlags
{
    public static bool IsDisabled;
}

namespace FenteLix
{
    /// <summary>
    /// The upstream twin of ShareablePluginProxy: passes idle and client changes to the dialer plugin
    /// of the internet interface. Plugin exceptions are only logged.
    /// </summary>
    public class DialerPluginProxy
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(DialerPluginProxy));

        public static void OnClientConnect(int numberConnectedClients)
        {
            InterfaceData data = GetInternetInterface();
            if (data == null || data.dialerPlugin == null)
                return;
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

public enum RpcAuthnLevel
{
    Default = 0, None = 1, Connect = 2, Call = 3, Pkt = 4, PktIntegrity = 5, PktPrivacy = 6
}

public enum RpcImpLevel
{
    Default = 0, Anonymous = 1, Identify = 2, Impersonate = 3, Delegate = 4
}

[Flags]
public enum EoAuthnCap
{
    None = 0x00, MutualAuth = 0x01, SecureRefs = 0x02, AccessControl = 0x04, AppID = 0x08, Dynamic = 0x10,
    StaticCloaking = 0x20, DynamicCloaking = 0x40, AnyAuthority = 0x80, MakeFullSIC = 0x100, Default = 0x800
}

// Namespaces the files import and use nothing from.
namespace LibraryFunctions { }
namespace ErrorNumbers { }
namespace DriverLib { }
namespace PluginInterface { }
namespace IxledorPluginInterface { }
namespace NETCONLib { }
namespace NETWORKLIST { }
namespace Vendors.Ixledor.Library.Services { }
namespace Ixledor.Library.Services { }
namespace Ixledor.Updater { }
namespace Ixledor.Analytics { }
namespace Ixledor.BaseMapper { }
