using System;
using Ixledor.Plugin.Settings;
using Ixledor.Plugin.Settings.Validation;

namespace Ixledor.Plugin {
    /// <summary>
    /// Host is assigned before Initialize only when the loading host is an IServerPluginHost.
    /// </summary>
    public interface IServerPlugin : IPlugin {
        IServerPluginHost Host { get; set; }

    }

    /// <summary>
    /// Kept identical to IDialerPlugin, so any change to one belongs in the other as well.
    /// </summary>
    public interface IShareablePlugin : IServerPlugin {
        /** \brief get a list of the adapters to manipulate 
          * supports only 1 right now
          * 
          * Maybe you can return all the dialer lans?
          * 
          */
        PluggableAdapter[] GetAdapters();

        /// <summary>
        /// A false return signals failure, and GetLastError supplies the message.
        /// </summary>
        Boolean PreStartup(PluggableAdapter adapter);

        /// <summary>
        /// Called after startup with the same adapter.
        /// </summary>
        Boolean PostStartup(PluggableAdapter adapter);

        /// <summary>
        /// Prepare the network for shutting down the adapter
        /// </summary>

        Boolean PreShutdown(PluggableAdapter adapter);

        /** \brief remove all the nat entries
          * etc, clean up the adapter
          *
          * called right after the lan is stopped
          */
        Boolean PostShutdown(PluggableAdapter adapter);

        /** \brief when a new client is attached
          * or a client leaves
          * 
          * numberConnectedClients is the description of the network 
          * before it has been called. If no clients are attached, 
          * the network will be shut down momentarily
          */
        void OnClientConnect(PluggableAdapter adapter, Int32 numberConnectedClients);

        /** \brief we are idle or busy
          * 
          * when we are idle we mean that there are no clients attached 
          * e.g. the network only works in 'fake' mode.
          * 
          * You can use this function to restart your plugin on busy,
          * or to pause it on idle so it conserves resources.
          */
        void OnIdle(PluggableAdapter adapter, Boolean idle);

        /// <summary>Retrieve the last error message, if the system returns an error code, the GUI retrieves this for an error message</summary>
        string GetLastError();

        /**
          * \brief this is called at the beginning and right after OnIdle(false)
          * to see if the plugin can 'turn back on' the network
          *
          * True usually means that the plugin has resources for the adapter
          * False or an unexpected exception will mean the plugin 'turns off' 
          * when the dialer does. While this is technically for idle, the plugin
          * can be forced onto the idle setting to conserve CPU if necessary
          */
        Boolean IsOkToPause(PluggableAdapter adapter);

    }
}
