/*
 * Saves and loads plugin settings as XML. XmlSerializer cannot write a Dictionary, so the
 * dictionary keyed by GUID is flattened into a list of serializable collections, each holding
 * key/value pairs. Loading reverses these steps. Both public methods catch every exception and log
 * it. They report failure through a false return or an empty dictionary, so callers never receive
 * a throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixledor.Plugin.Settings.Validation;

namespace Ixledor.Plugin.Settings {
    public class Loaders {
        protected static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(Loaders));

        // KeyValuePair is not marked serializable
        public struct StringPluginSettingPair {
            public String key;
            public PluginSetting value;
        }

        public struct SaveableSettingCollection {
            public string guid;
            public string name;
            public List<StringPluginSettingPair> settings;
        }

        /// <summary>
        /// Rebuilds the keyed form by storing each saved collection under its guid. A duplicate
        /// guid, or a duplicate setting key inside one collection, makes Dictionary.Add throw, and
        /// LoadSettings turns that into an empty result.
        /// </summary>
        private static Dictionary<string, PluginSettingCollection> saveableDictionaryToPluginSettings(List<SaveableSettingCollection> savedFile) {
            Dictionary<string, PluginSettingCollection> loadedSettings = new Dictionary<string, PluginSettingCollection>();

            foreach (SaveableSettingCollection savedCollection in savedFile) {
                PluginSettingCollection newCollection = new PluginSettingCollection();

                newCollection.guid = savedCollection.guid;
                newCollection.name = savedCollection.name;

                foreach (StringPluginSettingPair setting in savedCollection.settings) {
                    newCollection.settings.Add(setting.key, setting.value);
                }

                loadedSettings.Add(newCollection.guid, newCollection);
            }

            return loadedSettings;
        }

        private static List<SaveableSettingCollection> pluginSettingsToSaveableDictionary(Dictionary<string, PluginSettingCollection> origSettings) {
            List<SaveableSettingCollection> savedCollections = new List<SaveableSettingCollection>();

            foreach (String guid in origSettings.Keys) {
                PluginSettingCollection origCollect = origSettings[guid];

                SaveableSettingCollection savedCol = new SaveableSettingCollection();

                // Only the collection's own guid field is written, not the dictionary key it was
                // filed under. After a reload the entry is keyed by this field, so a key that
                // differed from it does not survive the round trip.
                savedCol.guid = origCollect.guid;
                savedCol.name = origCollect.name;
                savedCol.settings = new List<StringPluginSettingPair>();

                foreach (string key in origCollect.settings.Keys) {
                    PluginSetting pluginSetting = origCollect.settings[key];

                    StringPluginSettingPair newPair = new StringPluginSettingPair();

                    newPair.key = key;
                    // The PluginSetting object itself is stored, so its Value and Validation are
                    // serialized as they are. Validation subclasses can be written because of the
                    // XmlInclude list on the base class.
                    newPair.value = pluginSetting;

                    savedCol.settings.Add(newPair);
                }

                savedCollections.Add(savedCol);
            }

            return savedCollections;
        }

        public static Boolean SaveSettings(String file, Dictionary<string, PluginSettingCollection> settings) {
            try {
                log.Debug("saving pluginsettings");
                // Built for the same list type that LoadSettings reads back; the two must stay in
                // step or saved files stop loading.
                System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(List<SaveableSettingCollection>));
                // StreamWriter creates or overwrites the file. The using block closes it even when
                // Serialize throws, before the catch logs the error.
                using (System.IO.TextWriter textWriter = new System.IO.StreamWriter(file)) {
                    writer.Serialize(textWriter, pluginSettingsToSaveableDictionary(settings));
                }
                return true;
            }
            catch (Exception e) {
                log.Error("Could not save plugin settings", e);
                return false;
            }
        }

        public static Dictionary<string, PluginSettingCollection> LoadSettings(String file) {
            try {
                // A missing file is not treated as an error. It yields an empty dictionary and is
                // logged only at debug level.
                if (System.IO.File.Exists(file)) {
                    System.Xml.Serialization.XmlSerializer reader = new System.Xml.Serialization.XmlSerializer(typeof(List<SaveableSettingCollection>));
                    using (System.IO.TextReader textReader = new System.IO.StreamReader(file)) {
                        log.Debug("assigning plugin settings");
                        List<SaveableSettingCollection> savedCollections = (List<SaveableSettingCollection>)reader.Deserialize(textReader);

                        return saveableDictionaryToPluginSettings(savedCollections);
                    }
                }
                else {
                    log.Debug("initializing plugin settings");
                    return new Dictionary<string, PluginSettingCollection>();
                }
            }
            catch (Exception e) {
                log.Error("Could not load plugin settings", e);
                return new Dictionary<string, PluginSettingCollection>();
            }
        }
    }
}
