using System;
using Ixledor.Plugin;
using Ixledor.Plugin.Settings;

namespace Ixledor.Examples
{
    /// <summary>
    /// A shareable plugin offering one adapter to share the connection on. Its one setting,
    /// AdapterName, names the adapter; the host keeps it between runs.
    /// </summary>
    public class ExamplePlugin : IShareablePlugin
    {
        /// <summary>
        /// Fixed, so every call to GetAdapters gives the adapter the same GUID.
        /// </summary>
        public const string AdapterGuid = "{E7A3C1B2-5D4F-4A6B-8C9D-0E1F2A3B4C5D}";
        private PluginSetting adapterName = new PluginSetting("AdapterName", "Adapter name", "The name the example adapter is listed under.", "Example plugin adapter");

        public string Name { get { return "Example plugin"; } }
        public string Description { get { return "Shows how a server plugin is loaded and called."; } }
        public string Author { get { return "Ixledor"; } }
        public string Version { get { return "1.0"; } }
        public Guid GUID { get { return new Guid("3F2B9C1A-7E6D-4B5A-9C8D-1A2B3C4D5E6F"); } }
        public IServerPluginHost Host { get; set; }

        public void Initialize()
        {
            Host.InitializeSetting(this, adapterName);
            // GetSetting may give null; then the default instance is kept, so adapterName stays
            // usable.
            adapterName = Host.GetSetting(this, adapterName) ?? adapterName;
            Host.LogInfo(this, "initialized, AdapterName = " + adapterName.Value);
        }

        public void Dispose() { Host.LogInfo(this, "disposed"); }

        public void SettingChanged(PluginSetting setting)
        {
            // Only a setting with the same name replaces the field; every setting is logged.
            if (setting.Name == adapterName.Name) adapterName = setting;
            Host.LogInfo(this, "setting " + setting.Name + " = " + setting.Value);
        }

        public PluggableAdapter[] GetAdapters()
        {
            PluggableAdapter adapter = new PluggableAdapter();
            adapter.GUID = AdapterGuid;
            // Read on every call, so a changed name shows up the next time; a null value gives an
            // empty name.
            adapter.Name = Convert.ToString(adapterName.Value);
            adapter.Mac = "02-EE-00-00-00-01";
            adapter.Speed = -1;
            adapter.shareableInterface = this;
            adapter.settings.Add(adapterName);
            return new PluggableAdapter[] { adapter };
        }

        public bool PreStartup(PluggableAdapter adapter) { return Called("PreStartup", adapter); }
        public bool PostStartup(PluggableAdapter adapter) { return Called("PostStartup", adapter); }
        public bool PreShutdown(PluggableAdapter adapter) { return Called("PreShutdown", adapter); }
        public bool PostShutdown(PluggableAdapter adapter) { return Called("PostShutdown", adapter); }
        public void OnClientConnect(PluggableAdapter adapter, int numberConnectedClients) { Called("OnClientConnect(" + numberConnectedClients + ")", adapter); }
        public void OnIdle(PluggableAdapter adapter, bool idle) { Called("OnIdle(" + idle + ")", adapter); }
        public string GetLastError() { return null; }
        public bool IsOkToPause(PluggableAdapter adapter) { return true; }

        /// <summary>
        /// Logs the adapter's name and GUID and always gives true, so every hook above reports
        /// success.
        /// </summary>
        private bool Called(string what, PluggableAdapter adapter)
        {
            Host.LogInfo(this, what + " on " + adapter.Name + " " + adapter.GUID);
            return true;
        }
    }
}
