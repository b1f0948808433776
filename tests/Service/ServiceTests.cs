using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using FenteLix;
using gma.Windows.Firewall;
using Ixledor.Library;
using NativeWifi;
using WinPkLib;
using Xunit;

namespace Ixledor.Tests.Service
{
    /// <summary>Starts the service once (as mono-service does) and talks to it over its WCF endpoint.</summary>
    public sealed class ServiceFixture : IDisposable
    {
        /// <summary>
        /// One service per test class, running in this process, so environment variables set by a
        /// test are seen by the service too.
        /// </summary>
        public readonly IxledorNOWService Service = new IxledorNOWService();
        public readonly IIxledorNOWService Client;

        public ServiceFixture()
        {
            Service.StartService(new string[0]);
            // 4194304 bytes is 4 × 1024 × 1024, raised from BasicHttpBinding's default of 65536 so
            // that larger replies are accepted.
            Client = new ChannelFactory<IIxledorNOWService>(new BasicHttpBinding { MaxReceivedMessageSize = 4194304 },
                "http://127.0.0.1:8735/IxledorNOWService").CreateChannel();
        }

        /// <summary>
        /// Runs once, after every test in the class, so tests share one running service and must
        /// each leave it stopped.
        /// </summary>
        public void Dispose() { Service.StopService(); }
    }

    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly IIxledorNOWService client;
        /// <summary>
        /// A nine-character password, above the eight-character minimum the settings screen
        /// enforces.
        /// </summary>
        private static HotspotSettings Valid() { return new HotspotSettings { ssid = "TestNet", password = "secret123" }; }

        public ServiceTests(ServiceFixture fixture) { client = fixture.Client; }

        [Fact]
        public void StartedServiceListsTheWirelessAdapterWithItsModes()
        {
            InterfaceData wifi = client.GetInterfaces().Single(i => i.Type == InterfaceType.WIFI);
            // The Guid string of the reported adapter must parse to the GUID of the first WLAN
            // interface.
            Assert.Equal(new WlanClient().Interfaces[0].InterfaceGuid, new Guid(wifi.Guid));
            Assert.Contains(wifi.SupportedModes, m => m.mode == SharingType.AP && m.enc == EncryptionMethod.WPA2);
            Assert.Contains(client.GetInterfaces(), i => i.Type == InterfaceType.LAN);
        }

        [Fact]
        public void StartWithRunsTheHostedNetworkAndStopEndsIt()
        {
            Assert.True(client.StartWith(Valid()));
            WlanClient wlan = new WlanClient();
            Assert.Equal(Wlan.WlanHostedNetworkState.Active, wlan.HostedNetworkQueryStatus().HostedNetworkState);
            Assert.Equal("TestNet", wlan.HostedNetworkSsid);
            Assert.Equal("secret123", wlan.HostedNetworkKey);
            // The hosted network's IP device must carry exactly one address, and it must be in
            // 10/8.
            string address = HostNetwork.Host.GetAddresses(wlan.HostedNetworkQueryStatus().IPDeviceID.ToString()).Single();
            Assert.StartsWith("10.", address);
            Assert.True(NAT.IsRunning && DualServer.IsRunning);
            Assert.Equal(SharingStatus.Enabled, client.GetStatus());
            Assert.True(client.GetSettings().ConfiguredToRun);

            // Stop must undo every step: the hosted network goes idle, NAT and DualServer stop,
            // the address is removed and ConfiguredToRun is cleared.
            Assert.True(client.Stop());
            Assert.Equal(Wlan.WlanHostedNetworkState.Idle, wlan.HostedNetworkQueryStatus().HostedNetworkState);
            Assert.False(NAT.IsRunning || DualServer.IsRunning);
            Assert.Empty(HostNetwork.Host.GetAddresses(wlan.HostedNetworkQueryStatus().IPDeviceID.ToString()));
            Assert.False(client.GetSettings().ConfiguredToRun);
        }

        [Fact]
        public void StartedServiceListsWiredAdaptersWithoutTheWlanService()
        {
            // Wired adapters must still be listed when the WLAN service is unavailable. The
            // variable is cleared in finally so later cases see WLAN again.
            Environment.SetEnvironmentVariable("NATIVEWIFI_NO_SERVICE", "1");
            try
            {
                Assert.Contains(client.GetInterfaces(), i => i.Type == InterfaceType.LAN);
            }
            finally
            {
                Environment.SetEnvironmentVariable("NATIVEWIFI_NO_SERVICE", null);
            }
        }

        [Fact]
        public void StartedServiceAddsEachFirewallRuleForItsOwnProtocol()
        {
            // Each rule carries its own protocol: DNS and HTTP over TCP (6), and the outbound ICMP
            // rule as 58 (ICMPv6).
            Rule[] rules = new Policy().Rules.Where(r => r.Grouping == "Ixledor v8 IPv6 (inbound)").ToArray();
            Assert.Contains(rules, r => r.Direction == RuleDirection.In && r.Protocol == 6 && r.LocalPorts == "53");
            Assert.Contains(rules, r => r.Direction == RuleDirection.In && r.Protocol == 6 && r.LocalPorts == "80");
            Assert.Equal(58, rules.Single(r => r.Name == "Ixledor v8 IPv6 (ICMP-outbound)").Protocol);
        }

        /// <summary>
        /// Each case trips one check and expects its own code: empty SSID, empty password, null
        /// password with WEP ad hoc, and an AP GUID no adapter is expected to have.
        /// </summary>
        [Theory]
        [InlineData("", "secret123", SharingType.AP, EncryptionMethod.WPA2, null, 0xCF002001u)]
        [InlineData("TestNet", "", SharingType.AP, EncryptionMethod.WPA2, null, 0xCF002002u)]
        [InlineData("TestNet", null, SharingType.ADHOC, EncryptionMethod.WEP, null, 0xCF002002u)]
        [InlineData("TestNet", "secret123", SharingType.ADHOC, EncryptionMethod.WEP, "{00000000-0000-0000-0000-000000000001}", 0xCF002004u)]
        public void BadSettingsAreRefusedWithTheirCode(string ssid, string password, SharingType mode, EncryptionMethod enc, string apGuid, uint code)
        {
            // A null apGuid becomes the empty string, so every case sends a non-null GUID.
            HotspotSettings settings = new HotspotSettings { ssid = ssid, password = password, currentAPMode = new SharingMode(mode, enc), currentAPGuid = apGuid ?? string.Empty };
            Assert.False(client.StartWith(settings));
            Assert.Equal(code, client.GetLastError().errorCode);
            // A refused start must leave sharing disabled, not half started.
            Assert.Equal(SharingStatus.Disabled, client.GetStatus());
        }

        [Fact]
        public void ReloadAndClientsFollowTheHostedNetwork()
        {
            // Each line of the peers file is one associated MAC address. The service reports them
            // in file order, in dash-separated form.
            string peers = Path.GetTempFileName();
            File.WriteAllLines(peers, new[] { "02:00:00:00:00:0A", "02:00:00:00:00:0B" });
            Environment.SetEnvironmentVariable("NATIVEWIFI_PEERS", peers);
            try
            {
                Assert.True(client.StartWith(Valid()));
                HotspotSettings changed = Valid();
                changed.ssid = "Renamed";
                Assert.True(client.ReloadWith(changed));
                Assert.Equal("Renamed", new WlanClient().HostedNetworkSsid);
                Assert.Equal(2, client.GetConnectedClientCount());
                IxledorNOWClientData[] clients = client.GetClients();
                Assert.Equal(new[] { "02-00-00-00-00-0A", "02-00-00-00-00-0B" }, clients.Select(c => c.MacString).ToArray());
                Assert.All(clients, c => Assert.Equal(ClientState.Connected, c.state));
                // A client's IP is the lease DualServer holds for its MAC address.
                Assert.Equal(DualServer.GetLease("02-00-00-00-00-0B"), clients[1].IP);
                Assert.True(client.Stop());
                // After Stop the count drops to 0, even though the peers file still lists two
                // addresses.
                Assert.Equal(0, client.GetConnectedClientCount());
            }
            finally
            {
                Environment.SetEnvironmentVariable("NATIVEWIFI_PEERS", null);
                File.Delete(peers);
            }
        }
    }

    public class SaveFileAndIpTests
    {
        private static string RepoRoot()
        {
            // Walks up from the build output to the folder holding Ixledor.sln. TrimEnd matters:
            // GetDirectoryName("/a/b/") gives "/a/b", not "/a". If no parent holds the file, the
            // walk ends in an exception at the root.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Ixledor.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            return root;
        }

        private static string SettingsFile(string name) { return Directories.Settings + name; }

        [Fact]
        public void OldFormatIsMigratedAndBackedUp()
        {
            // Must be set before Directories.Settings is read, so the settings land in a temp
            // folder.
            Environment.SetEnvironmentVariable("IXLEDOR_ROOT", Path.Combine(Path.GetTempPath(), "fentelix-tests"));
            Directory.CreateDirectory(Directories.Settings);
            File.WriteAllText(SettingsFile("IxledorSaveFile.xml"), "<?xml version=\"1.0\"?><DataStorage><ssid>OldNet</ssid><password>oldsecret</password>"
                + "<currentAPGuid /><currentAPMode><mode>AP</mode><enc>WPA2</enc></currentAPMode><maxClients>5</maxClients><running>true</running></DataStorage>");
            // Removing any old backup ensures the backup used below is the one this migration
            // writes.
            File.Delete(SettingsFile("IxledorSaveFileBak.xml"));
            SaveFile.OpenSettings();
            Assert.Equal("OldNet", IxledorNOWService.GetSettings().ssid);
            Assert.Equal(5, IxledorNOWService.GetSettings().maxClients);
            // running=true in the old file is not carried over as ConfiguredToRun.
            Assert.False(IxledorNOWService.GetSettings().ConfiguredToRun);
            // After migration the main file is rewritten in the new format.
            Assert.Contains("<IxledorSaveFileXml", File.ReadAllText(SettingsFile("IxledorSaveFile.xml")));

            // A damaged main file falls back to the backup.
            File.WriteAllText(SettingsFile("IxledorSaveFile.xml"), "<broken");
            // Clearing the in-memory settings means OldNet can only come back from the backup.
            IxledorNOWService.GetState().data = new HotspotSettings();
            SaveFile.OpenSettings();
            Assert.Equal("OldNet", IxledorNOWService.GetSettings().ssid);
            // The damaged main file is rewritten from the backup.
            Assert.Contains("<ssid>OldNet</ssid>", File.ReadAllText(SettingsFile("IxledorSaveFile.xml")));
        }

        [Fact]
        public void IpChooserAvoidsTakenSubnetsAndRetriesStaleOnes()
        {
            IpChooser.IpInformation info = new IpChooser.IpInformation();
            info.avoidedIps.Add(new IpChooser.AvoidedIPRange("10.0.0.0", "255.255.0.0"));
            IpChooser.SetIpInformation(info);
            Assert.Matches(@"^10\.(1[6-9]|2[0-9]|3[01])\.0\.1$", IpChooser.GetUseableIp(true));

            // The whole 10/8 and 192.168/16 last seen an hour ago: the last dropped and retried, not the end.
            info = new IpChooser.IpInformation();
            // Both ranges were last seen an hour ago, so they count as stale.
            info.avoidedIps.Add(new IpChooser.AvoidedIPRange("192.168.0.0", "255.255.0.0"));
            info.avoidedIps[0].lastSeen = DateTime.Now.AddHours(-1);
            IpChooser.AvoidedIPRange stale = new IpChooser.AvoidedIPRange("10.0.0.0", "255.0.0.0");
            stale.lastSeen = DateTime.Now.AddHours(-1);
            info.avoidedIps.Add(stale);
            IpChooser.SetIpInformation(info);
            Assert.Matches(@"^10\.0\.\d+\.1$", IpChooser.GetUseableIp(true));

            // None of 10/8 may be used: another private space is taken.
            info = new IpChooser.IpInformation();
            // Unlike an avoided range, a blacklisted range is never retried, so the choice moves
            // to 192.168/16.
            info.blackListedIps.Add(new IpChooser.AvoidedIPRange("10.0.0.0", "255.0.0.0"));
            IpChooser.SetIpInformation(info);
            Assert.Matches(@"^192\.168\.\d+\.1$", IpChooser.GetUseableIp(true));
        }

        [Fact]
        public void PluginHostLoadsThePluginFromItsFolderAndHandsItTheHost()
        {
            string root = RepoRoot();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            Directory.CreateDirectory(folder);
            // ExamplePlugin must be built beforehand. Overwriting lets reruns reuse the Plugins
            // folder.
            File.Copy(Path.Combine(root, "examples/ExamplePlugin/bin/ExamplePlugin.dll"), Path.Combine(folder, "ExamplePlugin.dll"), true);

            Plugins.GetInstance().FindPlugins();
            // Exactly one shareable plugin must be found. Single fails on none or on several.
            Ixledor.Plugin.IShareablePlugin plugin = (Ixledor.Plugin.IShareablePlugin)Plugins.GetInstance().AvailableShareablePlugins.Cast<Ixledor.Plugin.AvailablePlugin>().Single().Instance;
            Assert.Same(Plugins.GetInstance(), plugin.Host);
            Assert.NotNull(Plugins.GetInstance().GetSetting(plugin.GUID.ToString(), "AdapterName"));
        }
    }
}
