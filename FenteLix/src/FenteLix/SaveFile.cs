/*
 * Persists the hotspot settings, client list, IP information and advanced options as XML, and
 * restores them into the static components that own them at runtime. OpenSettings tries the main
 * file and then the backup, looking for each in the settings directory and otherwise in the
 * install directory. If nothing loads, it falls back to fresh defaults. LoadSettings reads the
 * current IxledorSaveFileXml layout, or the older DataStorage layout, and then calls Save, so
 * whatever loaded is rewritten in the current layout. Save writes the main file and then replaces
 * the backup with a copy of it.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using Ixledor;
using Ixledor.Library;
using log4net;
using WinPkLib;

namespace FenteLix
{
    public class SaveFile
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(SaveFile));

        /// <summary>
        /// Each load attempt is caught and logged, so a corrupt file only moves the search on to
        /// the next candidate.
        /// </summary>
        public static void OpenSettings()
        {
            log.Info("Loading settings from XML save file.");

            // Check if the file exists first in the more permanent/better location
            bool loadedSettings = false;
            // The install-directory copy is tried only when no settings-directory copy exists. If
            // the settings copy exists but fails to load, control goes straight to the backup
            // files.
            if (File.Exists(Directories.Settings + "IxledorSaveFile.xml"))
            {
                try
                {
                    LoadSettings(Directories.Settings + "IxledorSaveFile.xml");
                    // This is set only when LoadSettings returns without throwing. A file that
                    // throws part way may already have pushed some values into the services.
                    loadedSettings = true;
                }
                catch (Exception ex)
                {
                    log.Debug("Could not load file.  Trying to load from other location.", ex);
                }
            }
            else if (File.Exists(Directories.Install + "IxledorSaveFile.xml"))
            {
                try
                {
                    LoadSettings(Directories.Install + "IxledorSaveFile.xml");
                    loadedSettings = true;
                }
                catch (Exception ex)
                {
                    log.Debug("Could not load file.  Trying to load from other location.", ex);
                }
            }
            else
            {
                log.Debug("IxledorSaveFile.xml save file does not exist yet.  Will create a new one.");
            }

            // Backup files are tried only when no main file loaded. The backup is a copy of the
            // last main file that Save finished serializing.
            if (!loadedSettings)
            {
                if (File.Exists(Directories.Settings + "IxledorSaveFileBak.xml"))
                {
                    try
                    {
                        LoadSettings(Directories.Settings + "IxledorSaveFileBak.xml");
                        loadedSettings = true;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Could not load file.  Trying to load from other location.", ex);
                    }
                }
                else if (File.Exists(Directories.Install + "IxledorSaveFileBak.xml"))
                {
                    try
                    {
                        LoadSettings(Directories.Install + "IxledorSaveFileBak.xml");
                        loadedSettings = true;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Could not load file.  Trying to load from other location.", ex);
                    }
                }
                else
                {
                    log.Debug("IxledorSaveFileBak.xml backup save file does not exist yet.  Will create a new one.");
                }
            }

            // Only the settings, client list and IP information are reset here. Power management,
            // NxDomain, UPnP, pause policy and default access rights keep whatever values they
            // currently hold.
            if (!loadedSettings)
            {
                log.Debug("Loading settings failed.  Will create a new one instead.");
                IxledorNOWService.GetState().data = new HotspotSettings();
                ClientDataHolder.SetClientListWithoutInjection(new List<IxledorNOWClientData>());
                IpChooser.SetIpInformation(new IxledorSaveFileXml().ipInformation);
            }
        }

        /// <summary>
        /// XmlSerializer.Deserialize reports unreadable or mismatched XML as
        /// InvalidOperationException, and that triggers the retry with the old layout. Other
        /// exceptions, such as a missing or locked file, skip the retry and propagate to
        /// OpenSettings.
        /// </summary>
        private static void LoadSettings(string filename)
        {
            try
            {
                LoadSettingsFromSaveFile(filename);
                // Saving right after loading rewrites the data in the current layout under the
                // settings directory and refreshes the backup. As a result, a file found only in
                // the install directory, or only in the old layout, is migrated.
                Save();
            }
            catch (InvalidOperationException ex)
            {
                log.Debug("IxledorSaveFile failed to load.  Trying to load from old save file", ex);
                LoadSettingsFromOldSaveFile(filename);
                Save();
            }

        }

        private static void LoadSettingsFromSaveFile(string filename)
        {
            XmlSerializer reader = new XmlSerializer(typeof(IxledorSaveFileXml));
            // The reader is opened before the try, so if its constructor throws there is nothing
            // to close. Once it is open, the finally closes it whether or not deserializing
            // succeeds.
            TextReader tx = new StreamReader(filename);
            try
            {
                log.Debug("IxledorSaveFile exists.  Loading settings...");
                // Deserializing finishes before anything is applied, so an unreadable file changes
                // no runtime state.
                IxledorSaveFileXml savedata = (IxledorSaveFileXml)reader.Deserialize(tx);
                IxledorNOWService.GetState().data = savedata.settings;
                IxledorNOWService.powerManagementState = savedata.advanced.powerManagement;
                DualServer.SetNxDomainHandling(savedata.advanced.nxDomain);
                DualServer.SetNxDomainIP(savedata.advanced.nxDomainIP);
                NAT.SetUPnPServer(savedata.advanced.useUPnPServer);
                NAT.SetUPnPForwarding(savedata.advanced.useUPnPForwarding);
                ClientDataHolder.SetClientListWithoutInjection(savedata.clientInformation);
                ConnectionPausing.Instance.UsePausePolicy(savedata.advanced.usePausePolicy);
                IpChooser.SetIpInformation(savedata.ipInformation);
                IxledorNOWService.DefaultClientAccessRights = savedata.advanced.defaultAccessRights;
            }
            finally
            {
                tx.Close();
            }
        }


        private static void LoadSettingsFromOldSaveFile(string filename)
        {
            XmlSerializer reader = new XmlSerializer(typeof(DataStorage));
            TextReader tx = new StreamReader(filename);
            try
            {
                log.Debug("IxledorSaveFile exists.  Loading settings...");
                DataStorage savedata = (DataStorage)reader.Deserialize(tx);
                LoadOldData(savedata);
            }
            finally
            {
                tx.Close();
            }
        }

        /// <summary>
        /// Loads the old data.
        /// </summary>
        /// <param name="oldData">The old data.</param>
        private static void LoadOldData(DataStorage oldData)
        {
            // The settings object already held by IxledorNOWService is reused, so only the fields
            // assigned below change. A new HotspotSettings is installed only when none exists yet.
            HotspotSettings settings = IxledorNOWService.GetSettings();
            if (settings == null)
            {
                settings = new HotspotSettings();
                IxledorNOWService.GetState().data = settings;
            }
            settings.currentAPGuid = oldData.currentAPGuid;
            settings.currentAPMode = oldData.currentAPMode;
            // internet and internetGuid take the defaults of a new IxledorSaveFileXml rather than
            // values from oldData.
            settings.internet = new IxledorSaveFileXml().settings.internet;
            settings.internetGuid = new IxledorSaveFileXml().settings.internetGuid;
            settings.maxClients = oldData.maxClients;

            settings.password = oldData.password;
            // ConfiguredToRun is forced to false for every migrated configuration.
            settings.ConfiguredToRun = false;
            settings.ssid = oldData.ssid;

            DualServer.SetNxDomainHandling(oldData.nxDomain);
            NAT.SetUPnPServer(oldData.useUPnPServer);
            NAT.SetUPnPForwarding(oldData.useUPnPForwarding);
            ClientDataHolder.SetClientListWithoutInjection(oldData.clientList);

            // DataStorage has no pause policy, IP information or default access rights, so these
            // are reset to the defaults of a new IxledorSaveFileXml.
            ConnectionPausing.Instance.UsePausePolicy(new IxledorSaveFileXml().advanced.usePausePolicy);
            IpChooser.SetIpInformation(new IxledorSaveFileXml().ipInformation);
            IxledorNOWService.DefaultClientAccessRights = new IxledorSaveFileXml().advanced.defaultAccessRights;
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        public static void Save()
        {
            // When the runtime is disabled nothing is written, and that includes the save
            // LoadSettings performs after each load.
            if (RuntimeFlags.IsDisabled)
                return;

            // Every failure is logged and swallowed, so callers such as LoadSettings never see a
            // save error.
            try
            {
                XmlSerializer writer = new XmlSerializer(typeof(IxledorSaveFileXml));
                // Create the directory first
                if (!Directory.Exists(Directories.Settings))
                {
                    Directory.CreateDirectory(Directories.Settings);
                }
                // StreamWriter truncates the existing main file, so a failure inside Serialize can
                // leave it partial. The backup stays untouched in that case, because the copy
                // below runs only after Serialize returns.
                TextWriter tw = new StreamWriter(Directories.Settings + "IxledorSaveFile.xml");
                IxledorSaveFileXml savedata = new IxledorSaveFileXml();

                // Save Settings
                savedata.settings = IxledorNOWService.GetSettings();
                savedata.clientInformation = ClientDataHolder.GetClientList();
                savedata.ipInformation = IpChooser.GetIpInformation();

                // Save Advanced Settings
                savedata.advanced.nxDomain = DualServer.GetNxDomainHandling();
                savedata.advanced.nxDomainIP = DualServer.GetNxDomainIP();
                savedata.advanced.usePausePolicy = ConnectionPausing.Instance.UsePausePolicy();
                savedata.advanced.powerManagement = IxledorNOWService.powerManagementState;
                savedata.advanced.useUPnPServer = NAT.GetUPnPServer();
                savedata.advanced.useUPnPForwarding = NAT.GetUPnPForwarding();
                // Access rights are copied field by field into the object held by
                // savedata.advanced rather than by sharing the live object's reference.
                savedata.advanced.defaultAccessRights.Internet = IxledorNOWService.DefaultClientAccessRights.Internet;
                savedata.advanced.defaultAccessRights.Local = IxledorNOWService.DefaultClientAccessRights.Local;

                // Save the file
                try
                {
                    writer.Serialize(tw, savedata);
                }
                finally
                {
                    tw.Close();
                }

                // The old backup is deleted first because File.Copy without the overwrite flag
                // throws when the target exists.
                if (File.Exists(Directories.Settings + "IxledorSaveFileBak.xml"))
                    File.Delete(Directories.Settings + "IxledorSaveFileBak.xml");
                File.Copy(Directories.Settings + "IxledorSaveFile.xml", Directories.Settings + "IxledorSaveFileBak.xml");
            
            }
            catch (Exception ex)
            {
                log.Error("Could not serialize save file for Ixledor.", ex);
            }
        }

        /// <summary>
        /// This is the current on-disk layout. The constructor gives every section a fresh default,
        /// so a new instance also serves as the source of defaults, and sections missing from a
        /// file keep these defaults after deserializing.
        /// </summary>
        public class IxledorSaveFileXml
        {
            public IpChooser.IpInformation ipInformation;
            public HotspotSettings settings;
            public AdvancedOptions advanced;
            public List<IxledorNOWClientData> clientInformation;

            public IxledorSaveFileXml()
            {
                ipInformation = new IpChooser.IpInformation();
                settings = new HotspotSettings();
                advanced = new AdvancedOptions();
                clientInformation = new List<IxledorNOWClientData>();
            }
        }

        /// <summary>
        /// This is the older flat layout, read only as a fallback. XmlSerializer runs this
        /// constructor before filling in elements, so an element absent from an old file keeps the
        /// default set here, for example a maxClients of 10.
        /// </summary>
        public class DataStorage
        {
            public DataStorage()
            {
                this.clientList = new List<IxledorNOWClientData>();
                this.ssid = NetworkDefaults.GenerateSSID().DefaultSsid;
                this.password = string.Empty;
                this.currentAPGuid = string.Empty;
                this.currentAPMode = new SharingMode(SharingType.AP, EncryptionMethod.WPA2);
                this.maxClients = 10;
                this.running = false;
                this.internet = true;
                this.internetGuid = "AUTO";
                this.nxDomain = NxDomainState.ON;
                this.useUPnPServer = true;
                this.useUPnPForwarding = true;
            }

            public string ssid;
            public string password;
            public bool internet;
            public string internetGuid;
            public string currentAPGuid;
            public SharingMode currentAPMode;
            public int maxClients;
            public bool running;
            public NxDomainState nxDomain;
            public bool useUPnPServer;
            public bool useUPnPForwarding;
            public List<IxledorNOWClientData> clientList;
        }
    }
}
