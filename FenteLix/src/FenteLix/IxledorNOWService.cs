using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using Ixledor.Library;
using log4net;
using log4net.Config;
using NativeWifi;

namespace FenteLix
{
    /// <summary>
    /// The hotspot service: holds the state, starts and stops sharing, and answers the tray program
    /// over WCF on 127.0.0.1 (port: the ServicePort setting).
    /// </summary>
    public class IxledorNOWService : ServiceBase
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(IxledorNOWService));

        private static readonly object sync = new object();
        /// <summary>
        /// One state for the whole process, read by endpoint calls and the client timer; sync
        /// guards starting and stopping.
        /// </summary>
        private static readonly IxledorState state = new IxledorState { data = new HotspotSettings() };
        /// <summary>
        /// Last announced client count; swapped atomically because the timer thread and endpoint
        /// calls both refresh.
        /// </summary>
        private static int connectedCount;
        private ServiceHost host;
        private Timer clientTimer;

        /// <summary>The name of the ad hoc profile the service writes.</summary>
        public static string AdHocProfileName = "IxledorNOW";
        public static PowerManagementState powerManagementState = PowerManagementState.NONE;
        public static ClientAccessRights DefaultClientAccessRights = new ClientAccessRights();

        public delegate void ClientCountChangeDelegate(int count);
        public static event ClientCountChangeDelegate ConnectedClientCountChange;

        public IxledorNOWService()
        {
            ServiceName = "IxledorNOWService";
        }

        public static void Main(string[] args)
        {
            ServiceBase.Run(new IxledorNOWService());
        }

        public static HotspotSettings GetSettings() { return state.data; }
        public static IxledorState GetState() { return state; }
        public static IxledorState GetIxledorState() { return state; }

        /// <summary>Starts the service as the service manager does (tests and hosts).</summary>
        public void StartService(string[] args) { OnStart(args); }
        public void StopService() { OnStop(); }

        protected override void OnStart(string[] args)
        {
            try
            {
                Start();
            }
            catch (Exception e)
            {
                log.Fatal("FenteLix could not start", e);
                throw;
            }
        }

        private void Start()
        {
            // log4net reads its configuration from the service's own .config file beside the
            // assembly.
            string config = typeof(IxledorNOWService).Assembly.Location + ".config";
            string logs = Directories.Logs;
            // Set before Configure so the configuration can refer to Logs; an empty string, not
            // null, when there is no log directory.
            GlobalContext.Properties["Logs"] = logs ?? string.Empty;
            if (logs != null) Directory.CreateDirectory(logs);
            XmlConfigurator.Configure(new FileInfo(config));
            log.Info("FenteLix starting");
            try
            {
                // Process-wide COM security has to be set before COM marshals any interface, and
                // only once per process. Its HRESULT is only logged.
                int security = NativeSecurity.CoInitializeSecurity(IntPtr.Zero, -1, IntPtr.Zero, IntPtr.Zero, RpcAuthnLevel.PktPrivacy, RpcImpLevel.Impersonate, IntPtr.Zero, EoAuthnCap.DynamicCloaking, IntPtr.Zero);
                log.Debug("CoInitializeSecurity: " + security);
            }
            catch (DllNotFoundException e)
            {
                log.Warn("no COM on this host: " + e.Message);
            }

            // Settings load before anything that reads state.data: the log line, the interface
            // refresh and the auto-start check.
            SaveFile.OpenSettings();
            log.Info("settings loaded from " + Directories.Settings + ": ssid " + state.data.ssid + ", mode " + state.data.currentAPMode.mode + ", configured to run " + state.data.ConfiguredToRun);
            // Created after loading, so later saves have a directory to write into.
            if (!string.IsNullOrEmpty(Directories.Settings)) Directory.CreateDirectory(Directories.Settings);
            Plugins plugins = Plugins.GetInstance();
            log.Info("plugins searched in " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins") + ": " + (plugins.AvailableShareablePlugins == null ? 0 : plugins.AvailableShareablePlugins.Count) + " shareable, "
                + (plugins.AvailableDialerPlugins == null ? 0 : plugins.AvailableDialerPlugins.Count) + " dialer, " + (plugins.AvailableStartStopPlugins == null ? 0 : plugins.AvailableStartStopPlugins.Count) + " start/stop");
            RefreshInterfaces();
            log.Info("interfaces listed: " + state.interfaceList.Length);
            bool rules = Firewall.AddFirewallRules(new DefaultFirewallRuleCollection());
            log.Info("firewall rules added: " + rules);

            // Must match the client's ServicePort; both default to 8735. A non-numeric value
            // throws and fails the start.
            int port = int.Parse(ReadSetting("ServicePort", "8735"));
            BasicHttpBinding binding = new BasicHttpBinding();
            // 4194304 bytes is 4 MiB, so large interface or client lists fit in one message.
            binding.MaxReceivedMessageSize = 4194304;
            binding.ReaderQuotas.MaxArrayLength = 4194304;
            binding.ReaderQuotas.MaxStringContentLength = 4194304;
            // Hosting an instance requires the endpoint's InstanceContextMode.Single.
            host = new ServiceHost(new IxledorNOWEndpoint());
            host.AddServiceEndpoint(typeof(IIxledorNOWService), binding, "http://127.0.0.1:" + port + "/IxledorNOWService");
            host.Open();
            log.Info("WCF endpoint open on http://127.0.0.1:" + port + "/IxledorNOWService");

            // Polls clients every 2000 ms, starting 2 s after start, on a thread-pool thread.
            clientTimer = new Timer(delegate { RefreshClients(); }, null, 2000, 2000);
            if (state.data.ConfiguredToRun)
            {
                log.Info("configured to run: starting the hotspot");
                // Runs under sync like StartWith, because the endpoint is already open and a call
                // could race the auto-start.
                lock (sync) StartSharing();
            }
        }

        protected override void OnStop()
        {
            log.Info("FenteLix stopping");
            // Disposed first, so no new tick refreshes clients during the teardown.
            if (clientTimer != null) clientTimer.Dispose();
            if (state.status == SharingStatus.Enabled)
            {
                // Not user-requested: ConfiguredToRun stays set, so the hotspot starts again with
                // the service.
                StopSharing(false);
            }
            if (host != null)
            {
                // If the graceful close fails, Abort still releases the host.
                try { host.Close(); } catch (Exception e) { log.Error("could not close the endpoint", e); host.Abort(); }
            }
            bool rules = Firewall.RemoveFirewallRules(new DefaultFirewallRuleCollection());
            log.Info("firewall rules removed: " + rules);
            Plugins.GetInstance().ClosePlugins();
            SaveFile.Save();
            log.Info("settings saved; FenteLix stopped");
        }

        /// <summary>
        /// Any configuration read error falls back, so a missing or broken .config still starts on
        /// the default port.
        /// </summary>
        private static string ReadSetting(string key, string fallback)
        {
            try
            {
                KeyValueConfigurationElement element = ConfigurationManager.OpenExeConfiguration(typeof(IxledorNOWService).Assembly.Location).AppSettings.Settings[key];
                return element == null ? fallback : element.Value;
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        /// <summary>
        /// Replaces the array wholesale; a caller holding the old array keeps a consistent list.
        /// </summary>
        public static InterfaceData[] RefreshInterfaces()
        {
            state.interfaceList = NetworkInterfaceProvider.GetInterfaces();
            return state.interfaceList;
        }

        /// <summary>Takes the settings, saves them and starts sharing with them.</summary>
        public static bool StartWith(HotspotSettings settings)
        {
            lock (sync)
            {
                if (state.status == SharingStatus.Enabled)
                {
                    StopSharing(false);
                }
                if (settings == null)
                {
                    settings = state.data;
                }
                settings.ConfiguredToRun = false;
                state.data = settings;
                SaveFile.Save();
                return StartSharing();
            }
        }

        public static bool ReloadWith(HotspotSettings settings)
        {
            lock (sync)
            {
                // Shown to pollers until StopSharing sets Stopping. StartWith then finds Disabled
                // and does not stop again. The lock is re-entrant, so the nested locks on sync do
                // not deadlock.
                state.status = SharingStatus.Restarting;
                StopSharing(false);
                return StartWith(settings);
            }
        }

        /// <summary>
        /// Plugin PreStartup, hotspot, static address, NAT, DHCP/DNS, plugin PostStartup; a failed
        /// step undoes those before it and leaves its error for GetLastError.
        /// </summary>
        private static bool StartSharing()
        {
            ErrorReporter.Clear();
            state.status = SharingStatus.Starting;
            log.Info("starting the hotspot: ssid " + state.data.ssid + ", mode " + state.data.currentAPMode.mode + "/" + state.data.currentAPMode.enc);
            // done counts the steps passed before the one that failed, from 0 (plugin PreStartup)
            // to 5 (PostStartup). For example, DHCP failing leaves done at 4, so NAT, the IP
            // scheme and the hotspot are undone, deepest first.
            int done = 0;
            bool ok = ShareablePluginProxy.PreStartup()
                && ++done > 0 && HotspotManager.StartHotspot()
                && ++done > 0 && IpServices.SetupIPScheme()
                && ++done > 0 && NetworkInterfaceProvider.TryStartNat()
                && ++done > 0 && StartDhcp()
                && ++done > 0 && ShareablePluginProxy.PostStartup();
            if (!ok)
            {
                log.Error("the hotspot could not start (step " + done + "): " + ErrorReporter.GetLastError().errorText);
                if (done >= 5) DualServer.Stop();
                if (done >= 4) NetworkInterfaceProvider.StopNat();
                if (done >= 3) IpServices.TeardownIPScheme();
                if (done >= 2)
                {
                    // Stopping the hotspot may report errors of its own, so the step's error is
                    // saved and reported again; GetLastError then gives the real cause.
                    Ixledor.Errors error = ErrorReporter.GetLastError();
                    HotspotManager.StopHotspot();
                    ErrorReporter.ReportError(error.errorCode);
                    ErrorReporter.ReportError(error.errorText);
                }
                state.status = SharingStatus.Disabled;
                return false;
            }
            state.status = SharingStatus.Enabled;
            // Set only on success, so the next service start resumes the hotspot.
            state.data.ConfiguredToRun = true;
            SaveFile.Save();
            // Listed again because starting changes the interfaces and their addresses.
            RefreshInterfaces();
            log.Info("the hotspot is sharing on " + HotspotManager.GetCurrentApGuid() + " at " + IpChooser.GetUseableIp());
            return true;
        }

        private static bool StartDhcp()
        {
            // A fixed /24 mask around the chosen address.
            if (!DualServer.Start(IpChooser.GetUseableIp(), "255.255.255.0"))
            {
                ErrorReporter.ReportError("DHCP/DNS server could not start");
                return false;
            }
            log.Info("DHCP/DNS started on " + DualServer.ServerIp);
            return true;
        }

        /// <summary>
        /// The reverse of StartSharing. Asked by the user it also clears ConfiguredToRun, so the next
        /// service start does not start the hotspot.
        /// </summary>
        public static bool StopSharing(bool userRequested)
        {
            lock (sync)
            {
                log.Info("stopping the hotspot");
                state.status = SharingStatus.Stopping;
                ShareablePluginProxy.PreShutdown();
                DualServer.Stop();
                NetworkInterfaceProvider.StopNat();
                IpServices.TeardownIPScheme();
                bool ok = HotspotManager.StopHotspot();
                ShareablePluginProxy.PostShutdown();
                state.status = SharingStatus.Disabled;
                if (userRequested)
                {
                    state.data.ConfiguredToRun = false;
                }
                SaveFile.Save();
                // Refreshed after Disabled, so the count falls to 0 and listeners see the idle
                // change.
                RefreshClients();
                log.Info("the hotspot stopped: " + ok);
                return ok;
            }
        }

        /// <summary>
        /// Lists the stations on the hosted network with their leased addresses; announces a change
        /// in their number (ConnectedClientCountChange, idle when none). Returns the number.
        /// </summary>
        public static int RefreshClients()
        {
            // Keyed by MAC as hyphenated hex from BitConverter, e.g. 00-1A-2B-3C-4D-5E; a repeated
            // peer keeps one entry.
            Dictionary<string, string> connected = new Dictionary<string, string>();
            try
            {
                // Only a running hosted network has peers to ask; otherwise the map stays empty
                // and the count becomes 0.
                if (state.status == SharingStatus.Enabled && state.data.currentAPMode.mode == SharingType.HOSTED)
                {
                    foreach (Wlan.WlanHostedNetworkPeerState peer in WifiHelper.Peers())
                    {
                        string mac = BitConverter.ToString(peer.PeerMacAddress);
                        connected[mac] = DualServer.GetLease(mac);
                    }
                }
            }
            catch (Exception e)
            {
                // A failed listing counts as no clients instead of failing the timer tick or the
                // call.
                log.Error("could not list the hosted network's clients", e);
            }
            int count = ClientDataHolder.Update(connected);
            // Exchange makes exactly one racing caller see each change and announce it.
            int old = Interlocked.Exchange(ref connectedCount, count);
            if (old != count)
            {
                log.Info("connected clients: " + count);
                // Copied to a local, so a handler removed in between does not leave a null to
                // call.
                ClientCountChangeDelegate handlers = ConnectedClientCountChange;
                if (handlers != null) handlers(count);
                // Idle changes only across zero: 0 to 3 reports busy, 3 to 1 reports nothing, 1 to
                // 0 reports idle.
                if (count == 0 || old == 0) Networking.OnIdle(count == 0);
            }
            return count;
        }
    }
}
