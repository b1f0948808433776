using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Ixledor.Plugin.Settings.Validation;

namespace Ixledor.Plugin.Settings {
    /// <summary>
    /// Class that holds multiple settings. Used for Plugin management.
    /// Each Plugin class should have a PluginSettingCollection containing settings 
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class PluginSettingCollection {
        [DataMember]
        public string guid;
        [DataMember]
        public string name;
        /// <summary>
        /// Keyed by setting name, as filled by the loaders.
        /// </summary>
        [DataMember]
        public Dictionary<string, PluginSetting> settings;

        public PluginSettingCollection() {
            guid = "";
            name = "";
            settings = new Dictionary<string, PluginSetting>();
        }

        /// <summary>
        /// The plugin's GUID and name are copied once, so later changes to the plugin are not
        /// reflected here.
        /// </summary>
        public PluginSettingCollection(IPlugin plugin) {
            guid = plugin.GUID.ToString();
            name = plugin.Name;
            settings = new Dictionary<string, PluginSetting>();
        }
    }
}
