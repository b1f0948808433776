using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

namespace Ixledor.Plugin {
    /// <summary>
    /// The list holds only assemblies that gave at least one plugin, and the resolver below
    /// searches only that list.
    /// </summary>
    public class PluginLoader {
        static private List<FileInfo> PluginDlls = new List<FileInfo>();

        protected static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(PluginLoader));

        // although Assembly.LoadFrom supersedes this, I'll keep this around because it's simpler and doesn't use File.Copy
        static PluginLoader() {
            // Dependencies of a plugin are looked up among the DLLs that already loaded, with the
            // assembly name matched to the file name.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            string fileDll = args.Name.Split(new string[] { "," }, StringSplitOptions.None)[0];

            string fileToFind = fileDll + ".dll";

            lock(PluginDlls)
            foreach (FileInfo file in PluginDlls) {
                // The match is case-sensitive on the file name. Returning null lets other
                // resolvers or the default failure take over.
                if (file.Name.Equals(fileToFind)) {
                    return Assembly.LoadFrom(file.FullName);
                }
            }
            return null;
        }

        private static void AddPlugin(IPluginHost host, string FileName, Type type, AvailablePlugins colAvailablePlugins) {
            Assembly pluginAssembly = Assembly.LoadFrom(FileName);
            bool success = false;

            // GetTypes throws if a type can't load, and FindPlugins catches and logs that for the
            // whole file.
            foreach (Type pluginType in pluginAssembly.GetTypes()) {
                if (!pluginType.IsPublic || pluginType.IsAbstract) continue; // only bother with public, non-abstract classes
                // The interface is looked up by full name with case ignored, so a type that
                // implements a derived interface also matches.
                Type typeInterface = pluginType.GetInterface(type.FullName, true);

                if (typeInterface != null) {
                    try {
                        AvailablePlugin newPlugin = new AvailablePlugin();
                        newPlugin.AssemblyPath = FileName;
                        // A failure to construct or cast is logged for this one type, and the loop
                        // goes on to the next type.
                        newPlugin.Instance = (Plugin.IPluginBase)Activator.CreateInstance(pluginAssembly.GetType(pluginType.ToString()));
                        // The host is set before Initialize so the plugin can use it from that
                        // call on. A host of another kind leaves Host unset.
                        if (newPlugin.Instance is Plugin.IServerPlugin && host is IServerPluginHost) {
                            ((Plugin.IServerPlugin)newPlugin.Instance).Host = (IServerPluginHost)host;
                        } else if (newPlugin.Instance is IClientPlugin && host is IClientPluginHost) {
                                ((IClientPlugin)newPlugin.Instance).Host = (IClientPluginHost)host;
                        } else if (newPlugin.Instance is ICLIPlugin && host is ICLIPluginHost) {
                            ((Plugin.ICLIPlugin)newPlugin.Instance).Host = (ICLIPluginHost)host;
                        }
                        if (newPlugin.Instance is Plugin.IPlugin) {
                            ((Plugin.IPlugin)newPlugin.Instance).Initialize();
                        }
                        colAvailablePlugins.Add(newPlugin);
                        log.Debug("added plugin " + newPlugin.Instance.Name);
                        success = true;
                        newPlugin = null;
                    } catch (Exception e) {
                        log.Error("could not load plugin from " + FileName, e);
                    }
                }
                typeInterface = null;
            }

            // The file is recorded only if it gave a plugin, so assemblies that failed completely
            // are never offered to the resolver.
            if (success) {
                lock (PluginDlls)
                PluginDlls.Add(new FileInfo(FileName));
            }

            pluginAssembly = null;
        }

        private static AvailablePlugins FindPlugins(IPluginHost host, string Path, Type type) {
            AvailablePlugins colAvailablePlugins = new AvailablePlugins();
            // The path is relative to the application base directory, not the working directory.
            string pathPluginPath = AppDomain.CurrentDomain.BaseDirectory + "\\" + Path;
            if (!Directory.Exists(pathPluginPath)) {
                return colAvailablePlugins; // if the dir doesn't exist then there's no dialer plugins
            }

            foreach (string strFileName in Directory.GetFiles(pathPluginPath)) {
                // load dll's in the plugin directory and, not the executable dirs
                FileInfo fileinfo = new FileInfo(strFileName);
                // A DLL that also sits in the base directory is skipped, so shared libraries
                // copied into the folder don't load twice. The extension check is case-sensitive.
                if (fileinfo.Extension.Equals(".dll") &&
                    !File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\" + fileinfo.Name)) {
                    try {
                        AddPlugin(host, strFileName, type, colAvailablePlugins);
                    } catch (Exception e) {
                        log.Error("AddPlugin failed for " + strFileName, e);
                    }
                }
            }
            return colAvailablePlugins;
        }

        // Gets a list of all plugins that implement the interface specified by the type parameter.
        public static AvailablePlugins LoadPluginsOfType(IPluginHost host, String path, Type type) {
            log.Debug("LoadPluginsOfType(" + path + "," + type.ToString() + "), working directory=" + Directory.GetCurrentDirectory());
            return FindPlugins(host, path, type);
        }
    }

    /// <summary>
    /// Each call of LoadPluginsOfType loads the assemblies again, makes new instances and returns
    /// a fresh collection.
    /// </summary>
    public class AvailablePlugins : System.Collections.CollectionBase {

        /// <summary>
        /// Appends a new plugin to the list of available plugins. This is used when loading
        /// plugins, so you probably don't need to call this function in your plugin
        /// </summary>
        public void Add(AvailablePlugin pluginToAdd) {
            List.Add(pluginToAdd);
        }

        /// <summary>
        /// Removes a plugin from the master list of plugins. This probably isn't necessary in 
        /// most plugins
        /// </summary>
        public void Remove(AvailablePlugin pluginToRemove) {
            List.Remove(pluginToRemove);
        }

        /// <summary>
        /// Finds a plugin based on the assembly path it is loaded from, or its
        /// name or its guid.
        /// </summary>
        public AvailablePlugin Find(String pluginNamePathGuid) {
            AvailablePlugin plugToReturn = null;
            foreach (AvailablePlugin plug in this.List) {
                // The first plugin whose GUID, name or assembly path matches wins, and null means
                // nothing matched. An instance with a null Name throws here.
                if (plug.Instance.GUID.ToString().Equals(pluginNamePathGuid) ||
                    plug.Instance.Name.Equals(pluginNamePathGuid) ||
                    plug.AssemblyPath.Equals(pluginNamePathGuid)) {
                    plugToReturn = plug;
                    break;
                }
            }
            return plugToReturn;
        }
    }

    public class AvailablePlugin {
        private IPluginBase myInstance;
        public IPluginBase Instance {
            get { return myInstance; }
            set { myInstance = value; }
        }

        private String myAssemblyPath = "";
        public String AssemblyPath {
            get { return myAssemblyPath; }
            set { myAssemblyPath = value; }
        }
    }
}
