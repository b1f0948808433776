using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Ixledor.Library;
using log4net;

/// <summary>
/// The tray program's own settings, kept as one file in the settings folder.
/// </summary>
[DataContract]
internal sealed class AppSettings
{
	private static readonly ILog Log = LogManager.GetLogger(typeof(AppSettings));
	private static readonly object sync = new object();
	private static AppSettings instance;

	[DataMember] public string license = string.Empty;
	[DataMember] public string email = string.Empty;
	[DataMember] public bool alwaysShowAccessIcons;
	[DataMember] public int idleTimeoutMinutes = 0;
	[DataMember] public bool showPopups = true;
	[DataMember] public Dictionary<string, bool> cboxStates = new Dictionary<string, bool>();
	[DataMember] public bool showNoSharingWarning = true;
	[DataMember] public bool showSlowInternetWarning = true;
	[DataMember] public bool showNoInternetWarning = true;

	private static string FilePath { get { return Directories.Settings + "Ixledor.settings.xml"; } }

	public static bool Exists()
	{
		return File.Exists(FilePath);
	}

	public static AppSettings GetInstance()
	{
		// The file is read once, under the lock; a missing or unreadable file gives the defaults
		// instead of an exception.
		lock (sync)
		{
			if (instance == null)
			{
				try
				{
					if (Exists())
						using (FileStream fs = File.OpenRead(FilePath))
							instance = (AppSettings)new DataContractSerializer(typeof(AppSettings)).ReadObject(fs);
				}
				catch (Exception e)
				{
					Log.Error("Settings file unreadable, using defaults", e);
				}
				if (instance == null)
					instance = new AppSettings();
				// DataContractSerializer runs no field initializers or constructors, so members
				// absent from the file come back null and are set here.
				if (instance.license == null) instance.license = string.Empty;
				if (instance.cboxStates == null) instance.cboxStates = new Dictionary<string, bool>();
			}
			return instance;
		}
	}

	public static void Save()
	{
		lock (sync)
		{
			try
			{
				Directory.CreateDirectory(Directories.Settings);
				// The lock is taken again inside GetInstance, which Monitor allows; saving before
				// any read writes the file's contents or the defaults back.
				using (FileStream fs = File.Create(FilePath))
					new DataContractSerializer(typeof(AppSettings)).WriteObject(fs, GetInstance());
			}
			catch (Exception e)
			{
				Log.Error("Settings file not saved", e);
			}
		}
	}
}
