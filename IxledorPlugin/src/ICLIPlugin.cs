using System;

namespace Ixledor.Plugin {
    /**
     * \class ICLIPlugin
     * 
     * brief: use this to add commands to the Ixledor CLI
     */
    public interface ICLIPlugin : IPlugin {
        /// <summary>
        /// Set by the loader before Initialize, and only when the host passed to it implements
        /// ICLIPluginHost.
        /// </summary>
        ICLIPluginHost Host { get; set; }
    
      	/* Allows the plugin to add commands to the CLI. This function allows 
        * multiple commands to be added, but it is called only once at startup.
        */
        PluggableCLICommand[] GetCommands();

        /*
         * Called when a command added by GetCommands is issued
         */
        bool CallCommand(Ixledor.Plugin.PluggableCLICommand command, String args);
    }
}
