/*
 * Forwards lifecycle and client events to the shareable plugin attached to the interface whose
 * Guid matches the current access point Guid in IxledorState. Each public method looks up that
 * interface and its plugin, returns a neutral result when there is no plugin, converts the
 * interface to a PluggableAdapter and calls the plugin inside a try. The four startup and shutdown
 * methods turn a false result or an exception into two ErrorReporter reports, a numeric code and a
 * text message, and return false. OnClientConnect and OnIdle only log failures. IsOkToPause
 * answers true whenever the plugin cannot be asked.
 */
using System;
using Ixledor;
using Ixledor.Library;
using log4net;
using Ixledor.Plugin;

namespace FenteLix
{
    /// <summary>
    /// This class is a transparent proxy for <c>Ixledor.Plugin.IShareablePlugin</c>, which logs problems,
    /// handles null objects, and  can be used from new platform classes.  Use it instead of
    /// <c>Ixledor.Plugin.IShareablePlugin</c> whenever possible.
    /// </summary>
    public class ShareablePluginProxy
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ShareablePluginProxy));

        /// <summary>
        /// These are the numeric codes sent to ErrorReporter, one per lifecycle stage. Each is
        /// always reported just before a text message from the same failure path.
        /// </summary>
        private const uint PluginPreStartupFail = 3472924673u;
        private const uint PluginPostStartupFail = 3472924674u;
        private const uint PluginPreShutdownFail = 3472924675u;
        private const uint PluginPostShutdownFail = 3472924676u;


        #region Adapter Converter

        /// <summary>
        /// Converts the <c>InterfaceData</c> to a <c>Ixledor.Plugin.PluggableAdapter</c>.
        /// </summary>
        /// <param name="input">The <c>InterfaceData</c> data.</param>
        /// <returns>A <c>Ixledor.Plugin.PluggableAdapter</c>.</returns>
        internal static Ixledor.Plugin.PluggableAdapter InterfaceDataToPluggableAdapter(InterfaceData input)
        {
            // A null input throws NullReferenceException here. Every caller invokes this inside
            // its try block, so that exception is handled like any other failure of that call.
            Ixledor.Plugin.PluggableAdapter newAdapter = new Ixledor.Plugin.PluggableAdapter();
            newAdapter.Name = input.Name;
            newAdapter.GUID = input.Guid;
            newAdapter.Ip = input.Ip;
            newAdapter.Mac = input.Mac;
            newAdapter.Medium = (int)input.Type;
            return newAdapter;
        }

        #endregion

        #region Shareable Plugin Proxy

        /// <summary>
        /// Returns true when no plugin is active, so startup is not blocked. Returns false only
        /// when the plugin answers false or throws.
        /// </summary>
        public static bool PreStartup()
        {
            // GetCurrentInterface runs twice per call, once here and once inside GetActivePlugin.
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return true;

            try
            {
                log.Debug("Calling PreStartup on plugin " + shareable.Name);
                bool results = shareable.PreStartup(InterfaceDataToPluggableAdapter(state));
                if (!results)
                {
                    // GetLastError may return null. The suffix becomes empty or " Error: <text>",
                    // giving for example "Plugin X PreStartup Failed. Error: timeout".
                    string er = shareable.GetLastError();
                    if (er == null)
                        er = String.Empty;
                    else
                        er = " Error: " + er;
                    ErrorReporter.ReportError(PluginPreStartupFail);
                    ErrorReporter.ReportError("Plugin " + shareable.Name + " PreStartup Failed." + er);
                }
                return results;
            }
            catch (Exception e)
            {
                // An exception also counts as failure. Unlike a false return, it is additionally
                // written to the log with its stack.
                log.Error("Plugin " + shareable.Name + " PreStartup Failed.", e);
                ErrorReporter.ReportError(PluginPreStartupFail);
                ErrorReporter.ReportError("Plugin " + shareable.Name + " PreStartup Failed. " + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Follows the same pattern as PreStartup, with its own error code and stage name.
        /// </summary>
        public static bool PostStartup()
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return true;
            try
            {
                log.Debug("Calling PostStartup on plugin " + shareable.Name);
                bool results = shareable.PostStartup(InterfaceDataToPluggableAdapter(state));
                if (!results)
                {
                    string er = shareable.GetLastError();
                    if (er == null)
                        er = String.Empty;
                    else
                        er = " Error: " + er;
                    ErrorReporter.ReportError(PluginPostStartupFail);
                    ErrorReporter.ReportError("Plugin " + shareable.Name + " PostStartup Failed." + er);
                }
                return results;
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " PostStartup Failed.", e);
                ErrorReporter.ReportError(PluginPostStartupFail);
                ErrorReporter.ReportError("Plugin " + shareable.Name + " PostStartup Failed. " + e.Message);
                return false;
            }
        }
        /// <summary>
        /// Follows the same pattern as PreStartup, with its own error code and stage name.
        /// </summary>
        public static bool PreShutdown()
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return true;
            try
            {
                log.Debug("Calling PreShutdown on plugin " + shareable.Name);
                bool results = shareable.PreShutdown(InterfaceDataToPluggableAdapter(state));
                if (!results)
                {
                    string er = shareable.GetLastError();
                    if (er == null)
                        er = String.Empty;
                    else
                        er = " Error: " + er;
                    ErrorReporter.ReportError(PluginPreShutdownFail);
                    ErrorReporter.ReportError("Plugin " + shareable.Name + " PreShutdown Failed." + er);
                }
                return results;
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " PreShutdown Failed.", e);
                ErrorReporter.ReportError(PluginPreShutdownFail);
                ErrorReporter.ReportError("Plugin " + shareable.Name + " PreShutdown Failed. " + e.Message);
                return false;
            }
        }
        /// <summary>
        /// Follows the same pattern as PreStartup, with its own error code and stage name.
        /// </summary>
        public static bool PostShutdown()
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return true;
            try
            {
                log.Debug("Calling PostShutdown on plugin " + shareable.Name);
                bool results = shareable.PostShutdown(InterfaceDataToPluggableAdapter(state));
                if (!results)
                {
                    string er = shareable.GetLastError();
                    if (er == null)
                        er = String.Empty;
                    else
                        er = " Error: " + er;
                    ErrorReporter.ReportError(PluginPostShutdownFail);
                    ErrorReporter.ReportError("Plugin " + shareable.Name + " PostShutdown Failed." + er);
                }
                return results;
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " PostShutdown Failed.", e);
                ErrorReporter.ReportError(PluginPostShutdownFail);
                ErrorReporter.ReportError("Plugin " + shareable.Name + " PostShutdown Failed. " + e.Message);
                return false;
            }
        }
        /// <summary>
        /// This is a notification only. A missing plugin returns silently, and an exception is
        /// logged but not sent to ErrorReporter.
        /// </summary>
        public static void OnClientConnect(int numberConnectedClients)
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return;
            try
            {
                log.Debug("Calling OnClientConnect on plugin " + shareable.Name);
                shareable.OnClientConnect(InterfaceDataToPluggableAdapter(state), numberConnectedClients);
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " OnClientConnect Failed.", e);
            }
        }

        /// <summary>
        /// Like OnClientConnect, this is notification only. Exceptions are logged and never
        /// reported or rethrown.
        /// </summary>
        public static void OnIdle(bool idle)
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return;
            try
            {
                log.Debug("Calling " + shareable.Name + ".OnIdle: " + idle);
                shareable.OnIdle(InterfaceDataToPluggableAdapter(state), idle);
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " OnIdle Failed.", e);
            }
        }

        /// <summary>
        /// Defaults to allowing the pause: returns true when no plugin is active or when the plugin
        /// throws, and otherwise returns the plugin's own answer.
        /// </summary>
        public static bool IsOkToPause()
        {
            InterfaceData state = GetCurrentInterface();
            IShareablePlugin shareable = GetActivePlugin();
            if (shareable == null)
                return true;
            try
            {
                log.Debug("Calling IsOkToPause on plugin " + shareable.Name);
                return shareable.IsOkToPause(InterfaceDataToPluggableAdapter(state));
            }
            catch (Exception e)
            {
                log.Error("Plugin " + shareable.Name + " IsOkToPause Failed.", e);
                return true;
            }
        }
        #endregion


        /// <summary>
        /// Returns current interface or null not found.
        /// </summary>
        /// <returns>The current IxledorState InterfaceData</returns>
        private static InterfaceData GetCurrentInterface()
        {
            // Stays null when the state, its interface list or a matching entry is missing. Any
            // exception during the search is swallowed, so callers only ever see null.
            InterfaceData myData = null;
            try
            {
                // Find current interface data and get IShareablePlugin
                IxledorState state = IxledorNOWService.GetIxledorState();
                // The loop does not stop at the first match, so if several entries match, the last
                // one in the list is returned.
                foreach (InterfaceData nextData in state.interfaceList)
                {
                    if (Comparators.CompareGuidStrings(nextData.Guid, state.data.currentAPGuid))
                    {
                        myData = nextData;
                    }
                }
            }
            catch (Exception)
            {
            }
            return myData;
        }


        /// <summary>
        /// This method will verify nothing is null and return the active plugin.
        /// </summary>
        /// <returns>The active plugin or null.</returns>
        private static IShareablePlugin GetActivePlugin()
        {
            // Returns null both when no current interface exists and when that interface has no
            // plugin. Callers treat both cases the same way.
            IShareablePlugin shareable = null;
            try
            {
                InterfaceData data = GetCurrentInterface();
                if (data != null)
                    shareable = data.shareablePlugin;

            }
            catch (Exception)
            {
            }
            return shareable;
        }
    }
}
