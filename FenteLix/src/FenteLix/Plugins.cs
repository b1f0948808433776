using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Collections;
using System.Collections.Generic;
using log4net;
using Ixledor.Branding;
using IxledorPluginInterface;
using Ixledor.Library;

namespace FenteLix
{
	public class Plugins : Ixledor.Plugin.IPluginHost, Ixledor.Plugin.IPluginHostLarge, Ixledor.Plugin.IServerPluginHost
	{
		protected static readonly ILog log = LogManager.GetLogger(typeof(Plugins));

		#region Singleton Stuff

		/// <summary>
		/// Field initializers run before the static constructor, so settings are loaded and
		/// delegates registered by the time FindPlugins runs.
		/// </summary>
		static Plugins instance = new Plugins();

		static Plugins()
		{
			// Plugins found here receive the already-constructed instance as their host.
			instance.FindPlugins();
		}

		/// <summary>
		/// Returns an instance of the IPluginHost which will gather plugin info
		/// </summary>
		/// <returns></returns>
		public static Plugins GetInstance()
		{
			return instance;
		}

        /// <summary>
        /// Holds Plugin objects that implement IDialerPlugin
        /// </summary>
        Ixledor.Plugin.AvailablePlugins availableDialerPlugins = new Ixledor.Plugin.AvailablePlugins();
        public Ixledor.Plugin.AvailablePlugins AvailableDialerPlugins
        {
			get
			{
                return availableDialerPlugins;
			}
			set
			{
                availableDialerPlugins = value;
			}
		}

		/// <summary>
		/// Holds Plugin objects that implement IStartStopPlugin
		/// </summary>
        Ixledor.Plugin.AvailablePlugins availableStartStopPlugins = new Ixledor.Plugin.AvailablePlugins();
        public Ixledor.Plugin.AvailablePlugins AvailableStartStopPlugins
        {
			get
			{
				return availableStartStopPlugins;
			}
			set
			{
				availableStartStopPlugins = value;
			}
		}


		/// <summary>
		/// Holds Plugin objects that implement IShareablePlugin
		/// </summary>
        Ixledor.Plugin.AvailablePlugins availableShareablePlugins = new Ixledor.Plugin.AvailablePlugins();
        public Ixledor.Plugin.AvailablePlugins AvailableShareablePlugins
        {
			get
			{
				return availableShareablePlugins;
			}
			set
			{
				availableShareablePlugins = value;
			}
		}
		#endregion Singleton Stuff


		Dictionary<string, Ixledor.Plugin.Settings.PluginSettingCollection> pluginPerfSettings = null;
        Ixledor.Plugin.AvailablePlugins servicePlugins = new Ixledor.Plugin.AvailablePlugins();


		/// <summary>
		/// Private constructor adds delegate that responds to client connect and disconnect events.
		/// Singleton pattern
		/// </summary>
		private Plugins()
		{
			LoadSettings();

			// The delegate is kept in a static field so the registered object stays referenced by
			// the type.
			if ( mIdleDelegate == null ) {
				mIdleDelegate = new Networking.IdleDelegate(Singleton_OnIdle);
			}
			Networking.RegisterIdleDelegate(mIdleDelegate);

			if ( mClientCountDelegate == null ) {
				mClientCountDelegate = new IxledorNOWService.ClientCountChangeDelegate(Singleton_ClientChange);
			}
			IxledorNOWService.ConnectedClientCountChange += mClientCountDelegate;
		}


		/// <summary>
		/// This method clears the list of DialerPlugins and ShareablePlugins, and attempts to find any assemblies that implement IDialerPlugin
		/// or IShareablePlugin
		/// </summary>
		public void FindPlugins()
		{
            servicePlugins = Ixledor.Plugin.PluginLoader.LoadPluginsOfType(this, "Plugins", typeof(Ixledor.Plugin.IServerPlugin));
				
			//check if any plugins where found
			if ( servicePlugins == null || servicePlugins.Count == 0 ) {				
				log.Debug("No Server Plugins Found");
				return;
			}
			
			//rebuild the lists
			availableDialerPlugins = new Ixledor.Plugin.AvailablePlugins();
			availableStartStopPlugins = new Ixledor.Plugin.AvailablePlugins();
			availableShareablePlugins = new Ixledor.Plugin.AvailablePlugins();
			
			//loop through the plugins that where found building the lists at the same time
            foreach (Ixledor.Plugin.AvailablePlugin p in servicePlugins)
			{				
				// The checks are independent, so a plugin implementing several interfaces lands in
				// each matching list as the same AvailablePlugin object.
				if (p.Instance is Ixledor.Plugin.IDialerPlugin) {
					log.Debug("Loaded Dialer Plugin: " + p.Instance.Name + "   " + p.AssemblyPath);
                    availableDialerPlugins.Add(p);
				}				
				
				if (p.Instance is Ixledor.Plugin.IStartStopPlugin) {
					log.Debug( "Loaded StartStop Plugin: " + p.Instance.Name + "   " + p.AssemblyPath);
                    availableStartStopPlugins.Add(p);
				}
				
				if (p.Instance is Ixledor.Plugin.IShareablePlugin) {
					log.Debug( "Loaded Shareable Plugin: " + p.Instance.Name + "   " + p.AssemblyPath);
                    availableShareablePlugins.Add(p);
				}
			}
		}


		/// <summary>
		/// This method disposes the found plugins.
		/// </summary>
		public void ClosePlugins()
		{
            ClosePlugins(servicePlugins);
            // After this the collections are null; FindPlugins must run again before
            // GetSetting(string, string), AddOrUpdateSetting(string, ...) or the typed list
            // getters are used.
            servicePlugins = null;
            availableDialerPlugins = null;
            availableStartStopPlugins = null;
            availableShareablePlugins = null;
		}

        public void ClosePlugins(Ixledor.Plugin.AvailablePlugins colAvailablePlugins)
		{
            foreach (Ixledor.Plugin.AvailablePlugin p in colAvailablePlugins)
			{
				// Only IPlugin instances are disposed, yet every entry has its instance cleared
				// and the collection is emptied; the typed lists hold these same entries.
				if ( p.Instance is Ixledor.Plugin.IPlugin ) {
					((Ixledor.Plugin.IPlugin)p.Instance).Dispose();
				}
				p.Instance = null;
			}
			colAvailablePlugins.Clear();
		}


		#region Misc stuff
		/// <summary>
		/// This method loads plugin performance settings from disk into a dictionary.
		/// </summary>
		void LoadSettings()
		{
			pluginPerfSettings = Ixledor.Plugin.Settings.Loaders.LoadSettings(Directories.Settings + "PluginPerfSettings.xml");
		}

		/// <summary>
		/// This method saves plugin performance settings to a dictionary that caches it to disk
		/// </summary>
		void SaveSettings()
		{
			Ixledor.Plugin.Settings.Loaders.SaveSettings(Directories.Settings + "PluginPerfSettings.xml", pluginPerfSettings);
		}


		/// <summary>
		/// This method initializes the settings for a given plugin
		/// </summary>
		/// <param name="plugin">The plugin to initialise settings for</param>
		/// <param name="setting">A setting to initialize</param>
        public void InitializeSetting(Ixledor.Plugin.IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting)
		{
			AddSetting(plugin, setting, false);
		}

		/// <summary>
		/// Initialize the setting for a given plugin.
		/// </summary>
		/// <param name="plugin">plugin to intilize settings for</param>
		/// <param name="setting">setting to initialize</param>
		/// <param name="overrwriteDiskSettings">overrwrite the settings held on disk, if any</param>
		void AddSetting(Ixledor.Plugin.IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting, bool overrwriteDiskSettings)
		{
			// Settings are keyed by the plugin GUID string; the first setting for a plugin creates
			// its collection.
			if ( !pluginPerfSettings.ContainsKey(plugin.GUID.ToString()) )
				pluginPerfSettings[plugin.GUID.ToString()] = new Ixledor.Plugin.Settings.PluginSettingCollection(plugin);

            Ixledor.Plugin.Settings.PluginSettingCollection pluginSettings = pluginPerfSettings[plugin.GUID.ToString()];
			
			// Without overwrite a value already present, such as one loaded from disk, wins, so
			// InitializeSetting only supplies defaults.
			if ( !pluginSettings.settings.ContainsKey(setting.Name) || overrwriteDiskSettings ) {
				log.Debug("Adding settings: " + setting.Name + " to plugin " + plugin.Name);
				pluginSettings.settings[setting.Name] = setting;
			}
			
			// The whole settings file is written on every call, even when nothing changed.
			SaveSettings();
		}

        public void AddOrUpdateSetting(string plugin, Ixledor.Plugin.Settings.PluginSetting setting)
		{
            // An unknown name or a non-IPlugin instance is ignored without error. Only this
            // overload calls SettingChanged; the IPlugin overload stores the value without
            // notifying.
            Ixledor.Plugin.AvailablePlugin nativePlugin = servicePlugins.Find(plugin);
			if ( nativePlugin != null ) {
				Ixledor.Plugin.IPlugin ip = nativePlugin.Instance as Ixledor.Plugin.IPlugin;
				if ( ip != null ) {
					log.Debug("Adding settings: " + setting.Name + " to plugin " + nativePlugin.Instance.Name);
					AddSetting(ip, setting, true);
					ip.SettingChanged(setting);
				}
			}								
		}

        public void AddOrUpdateSetting(Ixledor.Plugin.IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting)
		{
			AddSetting(plugin, setting, true);
		}

		/// <summary>
		/// This method gets a given plugin setting given the name
		/// </summary>
		/// <param name="plugin">GUID of the plugin</param>
		/// <param name="setting">Name of the setting</param>
		/// <returns>The setting if found, otherwise null</returns>
		public Ixledor.Plugin.Settings.PluginSetting GetSetting(string plugin, string setting)
		{
            Ixledor.Plugin.AvailablePlugin nativePlugin = servicePlugins.Find(plugin);
			if ( nativePlugin != null ) {
                Ixledor.Plugin.Settings.PluginSettingCollection pluginSettings;
				if ( pluginPerfSettings.ContainsKey(nativePlugin.Instance.GUID.ToString()) ) {
					pluginSettings = pluginPerfSettings[nativePlugin.Instance.GUID.ToString()];
					if ( pluginSettings.settings.ContainsKey(setting) ) {
						return pluginSettings.settings[setting];
					}
				}
			}
			return null;
		}

        public Ixledor.Plugin.Settings.PluginSetting GetSetting(Ixledor.Plugin.IPlugin plugin, Ixledor.Plugin.Settings.PluginSetting setting)
		{
            Ixledor.Plugin.Settings.PluginSettingCollection pluginSettings;
			if ( pluginPerfSettings.ContainsKey(plugin.GUID.ToString()) ) {
				pluginSettings = pluginPerfSettings[plugin.GUID.ToString()];
				if ( pluginSettings.settings.ContainsKey(setting.Name) ) {
					return pluginSettings.settings[setting.Name];
				}
			}
			// The fallback reads the same dictionary through the loaded plugin and returns null
			// when nothing matches.
			return GetSetting(plugin.GUID.ToString(), setting.Name);
		}
		#endregion Misc stuff


		#region IDialerPluginHost Members
		/// <summary>
		/// This method handles error messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		public void LogError(Ixledor.Plugin.IPlugin plugin, string message)
		{
			log.Error(plugin.Name + " reported: " + message);
		}

		/// <summary>
		/// This method handles error messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		/// <param name="exception">The exception associated with the error</param>
		public void LogError(Ixledor.Plugin.IPlugin plugin, string message, Exception exception)
		{
			log.Error(plugin.Name + " reported: " + message, exception);
		}

		/// <summary>
		/// This method handles debug messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		public void LogDebug(Ixledor.Plugin.IPlugin plugin, string message)
		{
			log.Debug(plugin.Name + " reported: " + message);
		}

		/// <summary>
		/// This method handles debug messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		/// <param name="exception">The exception associated with the message</param>
		public void LogDebug(Ixledor.Plugin.IPlugin plugin, string message, Exception exception)
		{
			log.Debug(plugin.Name + " reported: " + message, exception);
		}

		/// <summary>
		/// This method handles info messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		public void LogInfo(Ixledor.Plugin.IPlugin plugin, string message)
		{
			log.Info(plugin.Name + " reported: " + message);
		}

		/// <summary>
		/// This method handles info messages sent by the plugin
		/// </summary>
		/// <param name="plugin">The plugin raising the issue</param>
		/// <param name="message">The message to log</param>
		/// <param name="exception">The exception associated with the message</param>
		public void LogInfo(Ixledor.Plugin.IPlugin plugin, string message, Exception exception)
		{
			log.Info(plugin.Name + " reported: " + message, exception);
		}
		#endregion IDialerPluginHost Members

		#region IPluginHostLarge Members
		public void AddFirewallEntry(Ixledor.Plugin.FirewallEntry entry)
		{
			// Removing first means a repeat call for the same GUID rebuilds the entry from
			// entry.rules.
			WinPkLib.NAT.RemoveFirewallEntry(entry.GUID);
			WinPkLib.NAT.AddFirewallEntry(entry.GUID, (int)entry.action);

			foreach ( Ixledor.Plugin.FirewallRule rule in entry.rules ) {
				// The type tests are exact, so subclasses of either rule type and any other rule
				// are skipped.
				if ( rule.GetType() == typeof(Ixledor.Plugin.FirewallPortRule) ) {
                    Ixledor.Plugin.FirewallPortRule r = rule as Ixledor.Plugin.FirewallPortRule;
					if ( r != null ) {
						WinPkLib.NAT.AddFirewallPortRuleToEntry(entry.GUID, r.port);
					}
				} else
					if ( rule.GetType() == typeof(Ixledor.Plugin.FirewallProtocolRule) ) {
                    Ixledor.Plugin.FirewallProtocolRule r = rule as Ixledor.Plugin.FirewallProtocolRule;
						if ( r != null ) {
							WinPkLib.NAT.AddFirewallProtocolRuleToEntry(entry.GUID, r.protocol);
						}
					}
			}
		}


		public void RemoveFirewallEntry(Ixledor.Plugin.FirewallEntry entry)
		{
			WinPkLib.NAT.RemoveFirewallEntry(entry.GUID);
		}

		public void OverrideInternetAdapterGuid(string newAdapterGuid)
		{
			try {
				// The Guid constructor only checks the format; an unparsable string throws, is
				// caught below, and the internet adapter is left unchanged. The original string,
				// not asGuid, is passed on.
				Guid asGuid = new Guid(newAdapterGuid);
				WinPkLib.NAT.SetInternetAdapter(newAdapterGuid);
			} catch ( Exception ) {
				//not a guid.
			}
		}
		#endregion IPluginHostLarge Members

		#region IServerPluginHost Members

		public string GetFolderCache()
		{
			return Directories.Cache;
		}

		public Theme GetTheme()
		{
			return NetworkDefaults.GetTheme();
		}

		public IpcServerChannel RegisterServer(Type serverType, string serverName)
		{
			IpcServerChannel oChannel = null;
			try {
				// GetServerReference builds the same port name from the type, so both sides must
				// keep the "1" prefix and FullName in step.
				String oguid = "1" + serverType.FullName;
				// The interactive-logon group is resolved to its account name because
				// authorizedGroup takes a name; only its members may use the port.
				SecurityIdentifier usersid = new SecurityIdentifier(WellKnownSidType.InteractiveSid, null);
				NTAccount usersntaccount = (NTAccount)usersid.Translate(typeof(NTAccount));
				Console.WriteLine("usersntaccount : " + usersntaccount.Value);
				IDictionary wksProperties = new Hashtable();
				wksProperties["portName"] = oguid;
				wksProperties["authorizedGroup"] = usersntaccount.Value;
				oChannel = new IpcServerChannel(wksProperties, new BinaryServerFormatterSinkProvider());
				try {
					// On a second call the channel name is already registered, so this throws; the
					// failure is logged and the service type is still registered.
					ChannelServices.RegisterChannel(oChannel, true);
				} catch (Exception ex) {
					log.Error("Could not RegisterServer(2)", ex);
				}
				// Singleton mode means one server object answers every client.
				RemotingConfiguration.RegisterWellKnownServiceType(serverType, serverName, WellKnownObjectMode.Singleton);

			} catch (Exception ex) {
				log.Error("Could not RegisterServer()", ex);
				oChannel = null;
			}
			return oChannel;
		}

		public object GetServerReference(Type serverType, string serverName)
		{
			object server = null;
			try {
				String oguid = "1" + serverType.FullName;
				String remoteChannelName = "ipc://" + oguid + "/" + serverName;
				try {
					IpcClientChannel clientChannel = new IpcClientChannel();
					try {
						// As in RegisterServer, a repeat call throws here and is only logged;
						// building the proxy carries on.
						ChannelServices.RegisterChannel(clientChannel, true);
					} catch (Exception ex) {
						log.Error("Could not registerChanel()", ex);
					}
					RemotingConfiguration.RegisterWellKnownClientType(serverType, remoteChannelName);
				} catch (Exception ex) {
					log.Error("Could not registerChanel()", ex);
				}

				// GetObject builds a proxy without contacting the server, so an absent server
				// shows up only on the first call through the proxy.
				server = Activator.GetObject(serverType, remoteChannelName);
			} catch (Exception ex) {
				log.Error("Could not getServerReference()", ex);
				server = null;
			}

			return server;
		}

		#endregion


		/// <summary>
		/// These static handlers forward to the proxies and do not touch the plugin lists, so
		/// ClosePlugins does not affect them.
		/// </summary>
		private static void Singleton_OnIdle(bool o)
		{
			log.Debug("IpcPlugins_OnIdle: " + o);
            DialerPluginProxy.OnIdle(o);
            ShareablePluginProxy.OnIdle(o);
		}

		private static void Singleton_ClientChange(int count)
		{
			log.Debug("IpcPlugins_ClientCountChange: " + count);

            DialerPluginProxy.OnClientConnect(count);
            ShareablePluginProxy.OnClientConnect(count);
		}

		private static Networking.IdleDelegate mIdleDelegate;
		private static IxledorNOWService.ClientCountChangeDelegate mClientCountDelegate;
	}
}
