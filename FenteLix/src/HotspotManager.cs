/*
 * Starts, stops and prepares a Wi-Fi hotspot in one of three modes read from the service settings.
 * Ad hoc mode writes a wireless profile and connects with it. Hosted mode drives the Windows
 * hosted network through WifiHelper. Ethernet mode needs no radio work here.
 * ConfigureHostedNetwork resets the hosted network, using registry-walking helpers to change
 * connection sharing and adapter state. Failures are logged, passed to ErrorReporter as a code
 * plus a text, and returned as false. BuildBssid links the ad hoc start to IsConnectedToHotspot,
 * which later rebuilds the same BSSID to recognise the network.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using NativeWifi;
using FenteLix;
using Ixledor.Library;
using log4net;

internal sealed partial class HotspotManager
{
	protected static readonly ILog Log = LogManager.GetLogger(typeof(HotspotManager));

	/// <summary>
	/// ResetXpAdapterFlag does nothing while this is false. It sets this back to false after it
	/// clears the adapter flag and restarts the service.
	/// </summary>
	private static bool xpAdapterFlagSet = false;

	public static int RetryCount = 20;

	/// <summary>
	/// Ad hoc and Ethernet modes take the GUID from the saved settings. Hosted mode reads it live
	/// from the hosted network status (IPDeviceID). Any other mode gives an empty string.
	/// </summary>
	public static string GetCurrentApGuid()
	{
		string apGuid = string.Empty;
		HotspotSettings settings = IxledorNOWService.GetSettings();
		if (settings.currentAPMode.mode == SharingType.ADHOC)
		{
			apGuid = settings.currentAPGuid;
		}
		else if (settings.currentAPMode.mode == SharingType.HOSTED)
		{
			apGuid = WifiHelper.HostedNetworkAdapterGuid();
		}
		else if (settings.currentAPMode.mode == SharingType.ETHER)
		{
			apGuid = settings.currentAPGuid;
		}
		return apGuid;
	}

	/// <summary>
	/// Stops the service unless it is already stopped, waiting up to 30 seconds, then starts it
	/// without waiting for it to run. If the wait times out, WaitForStatus throws and Start is not
	/// reached.
	/// </summary>
	private static void RestartService()
	{
		ServiceController service = new ServiceController(ResourceStrings.Get(1354754757));
		if (service.Status != ServiceControllerStatus.Stopped)
		{
			service.Stop();
			service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
		}
		service.Start();
	}

	/// <summary>
	/// Walks the subkeys of one registry key and keeps each subkey that has a child with a given
	/// name. The GUID kept is the text after the last backslash of the subkey name, or the whole
	/// name if it has no backslash. Errors are logged, and the GUIDs found so far are returned; the
	/// result is never null.
	/// </summary>
	internal static string[] GetAdapterGuids()
	{
		List<string> guids = new List<string>();
		try
		{
			RegistryKey adaptersKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ResourceStrings.Get(1354754864), false);
			if (adaptersKey != null)
			{
				foreach (string adapterName in adaptersKey.GetSubKeyNames())
				{
					// The only catch is outside both loops, so an exception on one adapter ends
					// the whole scan.
					RegistryKey adapterKey = adaptersKey.OpenSubKey(adapterName, false);
					foreach (string subKeyName in adapterKey.GetSubKeyNames())
					{
						if (subKeyName.Equals(ResourceStrings.Get(1354754936)))
						{
							string[] parts = adapterName.Split(new char[] { '\\' });
							guids.Add(parts[parts.Length - 1]);
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354754916), ex);
		}
		return guids.ToArray();
	}

	/// <summary>
	/// Picks a mode text from the two flags: both, primary only or secondary only; neither leaves
	/// it empty. It then runs one external command, with that mode and the connection name, for
	/// each connection whose adapter GUID is in adapterGuids. Connections come from the subkeys of
	/// one registry key, each read for a GUID and a name. An empty adapterGuids list does nothing.
	/// </summary>
	public static void ApplyFirewallSharing(bool primary, bool secondary, List<string> adapterGuids)
	{
		try
		{
			if (adapterGuids.Count > 0)
			{
				string mode = string.Empty;
				if (primary && secondary)
				{
					mode = ResourceStrings.Get(1354754894);
				}
				else if (primary)
				{
					mode = ResourceStrings.Get(1354755002);
				}
				else if (secondary)
				{
					mode = ResourceStrings.Get(1354754980);
				}

				RegistryKey connectionsKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ResourceStrings.Get(1354754967));
				// If the key is missing, connectionsKey is null and this throws; the outer catch
				// logs it and nothing runs.
				foreach (string subKeyName in connectionsKey.GetSubKeyNames())
				{
					// A failure on one connection is logged, and the loop moves on to the next.
					try
					{
						RegistryKey connectionKey = connectionsKey.OpenSubKey(subKeyName);
						string adapterGuid = (string)connectionKey.GetValue(ResourceStrings.Get(1354755019));
						string connectionName = (string)connectionKey.GetValue(ResourceStrings.Get(1354748988));
						foreach (string guid in adapterGuids)
						{
							if (Comparators.CompareGuidStrings(guid, adapterGuid))
							{
								if (!string.IsNullOrEmpty(connectionName))
								{
									Log.Debug(ResourceStrings.Get(1354748947) + mode + ResourceStrings.Get(1354748956) + connectionName);
									string output = string.Empty;
									string safeName = connectionName.Replace("\"", string.Empty);
									// 180 is passed to ExecuteCommand as its third argument. A
									// negative result is only logged, and this method returns no
									// status to its caller.
									int result = Commands.ExecuteCommand(ResourceStrings.Get(1354748936) + mode + ResourceStrings.Get(1354757160) + safeName, out output, 180);
									Log.Debug(output);
									if (result < 0)
									{
										Log.Debug(mode + ResourceStrings.Get(1354749035));
									}
								}
								else
								{
									Log.Debug(ResourceStrings.Get(1354748997) + guid + ResourceStrings.Get(1354749074));
								}
							}
						}
						connectionKey.Close();
					}
					catch (Exception ex)
					{
						Log.Error(ResourceStrings.Get(1354749065), ex);
					}
				}
				connectionsKey.Close();
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749146), ex);
		}
	}

	/// <summary>
	/// For each connection subkey whose adapter GUID is in adapterGuids, scans the WMI class
	/// instances. An instance matches when one of its properties starts, ignoring case, with that
	/// connection's device id. A boolean property is then set to enabled and committed with Put.
	/// </summary>
	public static void SetAdaptersEnabled(bool enabled, List<string> adapterGuids)
	{
		try
		{
			if (adapterGuids.Count > 0)
			{
				RegistryKey connectionsKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ResourceStrings.Get(1354754967));
				foreach (string subKeyName in connectionsKey.GetSubKeyNames())
				{
					try
					{
						RegistryKey connectionKey = connectionsKey.OpenSubKey(subKeyName);
						string adapterGuid = (string)connectionKey.GetValue(ResourceStrings.Get(1354755019));
						string deviceId = (string)connectionKey.GetValue(ResourceStrings.Get(1354749221));
						foreach (string guid in adapterGuids)
						{
							if (Comparators.CompareGuidStrings(guid, adapterGuid))
							{
								ManagementClass adapterClass = new ManagementClass(ResourceStrings.Get(1354749214));
								adapterClass.Scope.Path = new ManagementPath(ResourceStrings.Get(1354749307));
								// The instances are fetched again for every matching GUID, not
								// once per call.
								ManagementObjectCollection adapters = adapterClass.GetInstances();
								foreach (ManagementObject adapter in adapters)
								{
									try
									{
										// This is a prefix match, so one device id can match
										// several instances, and each one is changed.
										if (((string)adapter[ResourceStrings.Get(1354749284)]).ToLower().StartsWith(deviceId.ToLower()))
										{
											Log.Debug(ResourceStrings.Get(1354749273) + adapter[ResourceStrings.Get(1354749365)]);
											// The property is written and Put only when it differs
											// from enabled; an instance already in that state is
											// left alone.
											if ((bool)adapter[ResourceStrings.Get(1354749365)] != enabled)
											{
												Log.Debug(ResourceStrings.Get(1354749344) + enabled);
												adapter.SetPropertyValue(ResourceStrings.Get(1354749365), enabled);
												adapter.Put();
												Log.Debug(ResourceStrings.Get(1354749334) + adapter[ResourceStrings.Get(1354749365)]);
											}
										}
									}
									catch (Exception ex)
									{
										Log.Error(ResourceStrings.Get(1354749320), ex);
									}
								}
							}
						}
						connectionKey.Close();
					}
					catch (Exception)
					{
					}
				}
				connectionsKey.Close();
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749397), ex);
		}
	}

	/// <summary>
	/// Runs the full reset without the sharing steps first. It runs it again with them only if that
	/// fails, and returns true when either run gets through. This is not a passive check. Each run
	/// stops and restarts the hosted network and disables adapters. A failed run leaves its error
	/// in ErrorReporter even when the second run succeeds.
	/// </summary>
	public static bool IsHotspotSupported()
	{
		return ConfigureHostedNetwork(false) || ConfigureHostedNetwork(true);
	}

	/// <summary>
	/// Resets and restarts the hosted network step by step, and returns false only when enabling,
	/// starting, starting to use it or the final device check fails. Earlier cleanup steps log
	/// their errors and carry on, so the order runs: stop, force stop, sharing off for primary,
	/// delete key, sharing off for secondary, enable, start, disable adapters, start using, check.
	/// </summary>
	public static bool ConfigureHostedNetwork(bool includeSharing)
	{
		// Holds the GUID of each interface that lists a hosted sharing mode. Only the two sharing
		// steps use it. If enumeration fails, the list is left short or empty and the reset goes
		// on.
		List<string> hostedAdapters = new List<string>();
		try
		{
			if (includeSharing)
			{
				foreach (InterfaceData iface in NetworkInterfaceProvider.EnumerateInterfaces())
				{
					foreach (SharingMode sharingMode in iface.SupportedModes)
					{
						if (sharingMode.mode == SharingType.HOSTED)
						{
							hostedAdapters.Add(iface.Guid);
							// Stops at the first hosted mode, so an interface is added only once.
							break;
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354749458));
			Wlan.WlanHostedNetworkReason reason;
			int result = WifiHelper.StopUsingHostedNetwork(out reason);
			Log.Debug(string.Concat(ResourceStrings.Get(1354749452), result, ResourceStrings.Get(1354755841), reason.ToString()));
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749542), ex);
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354749627));
			Wlan.WlanHostedNetworkReason forceStopReason = WifiHelper.ForceStopHostedNetwork();
			Log.Debug(ResourceStrings.Get(1354749593) + forceStopReason.ToString());
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749680), ex);
		}

		try
		{
			if (includeSharing)
			{
				Log.Debug(ResourceStrings.Get(1354749642));
				ApplyFirewallSharing(true, false, hostedAdapters);
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749740), ex);
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354749796));
			Ixledor.Library.Registry.DeleteKey(Microsoft.Win32.Registry.LocalMachine, ResourceStrings.Get(1354749873), ResourceStrings.Get(1354749838));
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749930), ex);
		}

		try
		{
			if (includeSharing)
			{
				Log.Debug(ResourceStrings.Get(1354747938));
				ApplyFirewallSharing(false, true, hostedAdapters);
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354747910), ex);
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354747992));
			Wlan.WlanHostedNetworkReason enableReason = WifiHelper.EnableHostedNetwork();
			Log.Debug(ResourceStrings.Get(1354748090) + enableReason.ToString());
		}
		catch (Exception ex)
		{
			// Enabling is the first fatal step. It records the shared failure text and a code and
			// returns false, leaving whatever the cleanup steps already changed.
			Log.Error(ResourceStrings.Get(1354748050), ex);
			ErrorReporter.ReportError(ResourceStrings.Get(1354748135));
			ErrorReporter.ReportError(3472887814u);
			return false;
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354748273));
			Wlan.WlanHostedNetworkReason startReason = WifiHelper.ForceStartHostedNetwork();
			Log.Debug(ResourceStrings.Get(1354748247) + startReason.ToString());
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354748050), ex);
			ErrorReporter.ReportError(ResourceStrings.Get(1354748135));
			ErrorReporter.ReportError(3472887814u);
			return false;
		}

		try
		{
			// The GUIDs come from GetAdapterGuids, not hostedAdapters. This step therefore runs
			// even when includeSharing is false, and a failure here is only logged.
			string[] adapterGuids = GetAdapterGuids();
			Log.Debug(ResourceStrings.Get(1354748233));
			SetAdaptersEnabled(false, new List<string>(adapterGuids));
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354748313), ex);
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354748374));
			Wlan.WlanHostedNetworkReason startUsingReason;
			int startUsingResult = WifiHelper.StartUsingHostedNetwork(out startUsingReason);
			Log.Debug(string.Concat(ResourceStrings.Get(1354748464), startUsingResult, ResourceStrings.Get(1354755841), startUsingReason.ToString()));
			// Failure here needs both the unavailable code and no interface supporting the hosted
			// network. Any other result goes on to the status check, even a nonzero one.
			// IsHostedNetworkSupported caches its answer after the first call.
			if (startUsingResult == WifiHelper.HostedNetworkUnavailableCode && !WifiHelper.IsHostedNetworkSupported())
			{
				ErrorReporter.ReportError(ResourceStrings.Get(1354752308));
				ErrorReporter.ReportError(3472887817u);
				return false;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354748457), ex);
			ErrorReporter.ReportError(ResourceStrings.Get(1354748135));
			ErrorReporter.ReportError(3472887814u);
			return false;
		}

		try
		{
			Log.Debug(ResourceStrings.Get(1354748541));
			Wlan.WlanHostedNetworkStatusHeader status = WifiHelper.QueryHostedNetworkStatus();
			Log.Debug(ResourceStrings.Get(1354748482) + status.IPDeviceID.ToString());
			// If the virtual adapter GUID equals a fixed value from the resources, the network
			// counts as not started.
			if (Comparators.CompareGuidStrings(status.IPDeviceID.ToString(), ResourceStrings.Get(1354748604)))
			{
				Log.Error(ResourceStrings.Get(1354748559));
				ErrorReporter.ReportError(ResourceStrings.Get(1354748135));
				ErrorReporter.ReportError(3472887814u);
				return false;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354749542), ex);
			ErrorReporter.ReportError(ResourceStrings.Get(1354748135));
			ErrorReporter.ReportError(3472887814u);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Validates the settings, then starts by mode. Ad hoc writes a profile and connects. Hosted
	/// runs StartHostedNetwork on its own thread with a 30-second limit. Ethernet succeeds at once,
	/// and any other mode fails. Each failure records a code and a text in ErrorReporter and
	/// returns false. An unexpected exception does the same through the outer catch.
	/// </summary>
	public static bool StartHotspot()
	{
		Log.Debug(ResourceStrings.Get(1354748626));
		try
		{
			StartContext context = new StartContext();
			context.settings = IxledorNOWService.GetSettings();
			HotspotSettings settings = context.settings;

			// An SSID is required only in the two radio modes; Ethernet can start without one.
			if (settings.currentAPMode.mode == SharingType.HOSTED || settings.currentAPMode.mode == SharingType.ADHOC)
			{
				if (string.IsNullOrEmpty(settings.ssid))
				{
					ErrorReporter.ReportError(3472891905u);
					ErrorReporter.ReportError(ResourceStrings.Get(1354748636));
					return false;
				}
			}

			// A password is required in every mode unless encryption is NONE.
			if (string.IsNullOrEmpty(settings.password) && settings.currentAPMode.enc != EncryptionMethod.NONE)
			{
				ErrorReporter.ReportError(3472891906u);
				ErrorReporter.ReportError(ResourceStrings.Get(1354748698));
				return false;
			}

			if (settings.currentAPMode.mode == SharingType.ADHOC)
			{
				WlanClient.WlanInterface[] interfaces = WifiHelper.GetInterfaces();
				if (interfaces == null || interfaces.Length == 0)
				{
					Log.Debug(ResourceStrings.Get(1354748780));
					ErrorReporter.ReportError(3472891907u);
					ErrorReporter.ReportError(ResourceStrings.Get(1354748833));
					return false;
				}

				// Only the interface whose GUID matches currentAPGuid is used, and the method
				// returns from inside the loop for it. Reaching the code after the loop means no
				// interface matched.
				foreach (WlanClient.WlanInterface wlanInterface in interfaces)
				{
					if (!Comparators.CompareGuidStrings(wlanInterface.InterfaceGuid.ToString(), settings.currentAPGuid))
					{
						continue;
					}

					// Clears earlier profiles that carry the hotspot marker before the new one is
					// written.
					DeleteHotspotProfiles(wlanInterface);

					string profileXml = string.Empty;
					string profileName = IxledorNOWService.AdHocProfileName;
					string connectionType = ResourceStrings.Get(1354748813);
					string connectionMode = ResourceStrings.Get(1354748895);
					// On XP the profile name is the SSID plus a suffix, and the type and mode
					// texts differ. StopHotspot rebuilds the same name to find the connection.
					if (OS.IsXP())
					{
						profileName = settings.ssid + ResourceStrings.Get(1354751014);
						connectionType = ResourceStrings.Get(1354750993);
						connectionMode = ResourceStrings.Get(1354751071);
					}

					string profileTemplate = null;
					if (settings.currentAPMode.enc == EncryptionMethod.WPA2)
					{
						profileTemplate = ResourceStrings.Get(1354751143);
					}
					else if (settings.currentAPMode.enc == EncryptionMethod.WEP)
					{
						profileTemplate = ResourceStrings.Get(1354751509);
					}
					else if (settings.currentAPMode.enc == EncryptionMethod.NONE)
					{
						profileTemplate = ResourceStrings.Get(1354751873);
					}

					// An encryption method with no template leaves profileXml empty, and that
					// empty text is what SetProfile receives.
					if (profileTemplate != null)
					{
						// Template slots in order: {0} SSID, {1} password, {2} profile name, {3}
						// type, {4} mode. The user's text is escaped for the XML.
						profileXml = string.Format(profileTemplate, System.Security.SecurityElement.Escape(settings.ssid), System.Security.SecurityElement.Escape(settings.password), System.Security.SecurityElement.Escape(profileName), connectionType, connectionMode);
						// The log copy uses the unescaped values with the password masked.
						Log.Debug(string.Format(profileTemplate, settings.ssid, "********", profileName, connectionType, connectionMode));
					}
					else
					{
						Log.Debug(profileXml);
					}

					// Writes the profile for all users, overwriting any profile with the same
					// name.
					Wlan.WlanReasonCode reasonCode = wlanInterface.SetProfile(Wlan.WlanProfileFlags.AllUser, profileXml, true);
					if (reasonCode != Wlan.WlanReasonCode.Success)
					{
						Log.Debug(ResourceStrings.Get(1354750259) + reasonCode.ToString());
						ErrorReporter.ReportError(3472896001u);
						ErrorReporter.ReportError(ResourceStrings.Get(1354750254) + reasonCode.ToString());
						return false;
					}

					Log.Debug(ResourceStrings.Get(1354750310) + profileName);

					// XP connects by profile name alone and returns true as soon as Connect does
					// not throw.
					if (OS.IsXP())
					{
						try
						{
							wlanInterface.BssType = Wlan.Dot11BssType.Independent;
							wlanInterface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Independent, profileName);
						}
						catch (Exception ex)
						{
							ErrorReporter.ReportError(3472896001u);
							ErrorReporter.ReportError(ResourceStrings.Get(1354750276));
							Log.Error(ResourceStrings.Get(1354750383), ex);
							return false;
						}
						return true;
					}

					// Later Windows versions connect with a one-entry BSSID list. The ad hoc
					// network is thus formed with the BSSID from BuildBssid, which
					// IsConnectedToHotspot checks for later. The header uses Type 128 and Revision
					// 1, and its size is the marshalled size of the list struct.
					Wlan.NDIS_OBJECT_HEADER header = default(Wlan.NDIS_OBJECT_HEADER);
					header.Type = 128;
					header.Revision = 1;
					header.Size = (ushort)Marshal.SizeOf(typeof(Wlan.DOT11_BSSID_LIST));

					Wlan.DOT11_BSSID_LIST bssidList = default(Wlan.DOT11_BSSID_LIST);
					bssidList.Header = header;
					bssidList.uNumOfEntries = 1u;
					bssidList.uTotalNumOfEntries = 1u;

					Wlan.DOT11_MAC_ADDRESS bssid = default(Wlan.DOT11_MAC_ADDRESS);
					bssid.Dot11MacAddress = BuildBssid(settings, wlanInterface);
					bssidList.BSSIDs = new Wlan.DOT11_MAC_ADDRESS[] { bssid };

					try
					{
						// Success only means Connect did not throw; nothing here waits for the
						// network to form.
						wlanInterface.Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Independent, profileName, WlanClient.GetSSIDForString(settings.ssid), bssidList);
					}
					catch (Exception ex)
					{
						ErrorReporter.ReportError(3472896001u);
						ErrorReporter.ReportError(ResourceStrings.Get(1354750276));
						Log.Error(ResourceStrings.Get(1354750383), ex);
						return false;
					}
					return true;
				}

				// Reached only when no interface GUID matched currentAPGuid.
				Log.Debug(ResourceStrings.Get(1354748626));
				Log.Debug(ResourceStrings.Get(1354750449));
				ErrorReporter.ReportError(3472891908u);
				ErrorReporter.ReportError(ResourceStrings.Get(1354750420));
				return false;
			}

			if (settings.currentAPMode.mode == SharingType.HOSTED)
			{
				// The start runs on a separate thread, and its result is read from state.succeeded
				// after the join.
				ConnectThreadState state = new ConnectThreadState();
				state.context = context;
				Log.Debug(ResourceStrings.Get(1354750498));
				state.succeeded = false;
				Thread connectThread = new Thread(new ThreadStart(state.StartHostedNetwork));
				connectThread.Start();
				try
				{
					// Waits at most 30000 ms. On timeout the thread is aborted and the start
					// counts as failed.
					if (!connectThread.Join(30000))
					{
						Log.Debug(ResourceStrings.Get(1354750471));
						connectThread.Abort();
						ErrorReporter.ReportError(3472887816u);
						ErrorReporter.ReportError(ResourceStrings.Get(1354750564));
						state.succeeded = false;
					}
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportError(3472887808u);
					ErrorReporter.ReportError(ResourceStrings.Get(1354750696));
					state.succeeded = false;
					Log.Error(ResourceStrings.Get(1354748626), ex);
				}
				Log.Debug(ResourceStrings.Get(1354750769) + state.succeeded);
				return state.succeeded;
			}

			// Ethernet mode needs no radio setup here and counts as started at once.
			if (settings.currentAPMode.mode == SharingType.ETHER)
			{
				return true;
			}

			ErrorReporter.ReportError(3472891904u);
			ErrorReporter.ReportError(ResourceStrings.Get(1354750737));
			return false;
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354748626), ex);
			ErrorReporter.ReportError(3472887808u);
			ErrorReporter.ReportError(ResourceStrings.Get(1354750696));
			return false;
		}
	}

	/// <summary>
	/// Builds a six-byte BSSID from a fixed first byte, the two bytes of ComputeSettingsHash and
	/// the last three bytes of the adapter's MAC. The same settings on the same adapter always give
	/// the same BSSID. IsConnectedToHotspot relies on that to recognise the network.
	/// </summary>
	private static byte[] BuildBssid(HotspotSettings settings, WlanClient.WlanInterface wlanInterface)
	{
		byte[] hash = ComputeSettingsHash(settings);
		// Used when the MAC can't be read or isn't six bytes long; only its last three bytes reach
		// the result.
		byte[] physicalAddress = new byte[] { 0, 0, 0, 199, 31, 30 };
		try
		{
			byte[] adapterAddress = wlanInterface.NetworkInterface.GetPhysicalAddress().GetAddressBytes();
			if (adapterAddress.Length == 6)
			{
				physicalAddress = adapterAddress;
			}
		}
		catch (Exception)
		{
		}

		// For example, hash bytes 0x01, 0xB3 and a MAC ending AA-BB-CC give 34, 0x01, 0xB3, 0xAA,
		// 0xBB, 0xCC.
		return new byte[]
		{
			34,
			hash.Length > 0 ? hash[0] : (byte)192,
			hash.Length > 1 ? hash[1] : (byte)94,
			physicalAddress[3],
			physicalAddress[4],
			physicalAddress[5]
		};
	}

	/// <summary>
	/// Adds up the UTF-16 code units of the SSID, the encryption method's enum name and, unless
	/// encryption is NONE, the password. It keeps the low 16 bits as two bytes, high byte first.
	/// For example, SSID "AB" (131) with NONE (304) gives 435 = 0x01B3, so the result is {0x01,
	/// 0xB3}. Null settings give {0, 0}. Bits above 16 are dropped, so an overflowing sum still
	/// yields two bytes.
	/// </summary>
	private static byte[] ComputeSettingsHash(HotspotSettings settings)
	{
		uint sum = 0u;
		if (settings != null)
		{
			if (settings.ssid != null)
			{
				foreach (char character in settings.ssid)
				{
					sum += character;
				}
			}
			foreach (char character in settings.currentAPMode.enc.ToString())
			{
				sum += character;
			}
			if (settings.currentAPMode.enc != EncryptionMethod.NONE)
			{
				foreach (char character in settings.password)
				{
					sum += character;
				}
			}
		}

		return new byte[]
		{
			(byte)((sum & 0xFF00u) >> 8),
			(byte)(sum & 0xFFu)
		};
	}

	/// <summary>
	/// Reads the XML of every saved profile and deletes each one that has an element of a given tag
	/// whose text equals a given marker. A profile that can't be read or parsed is logged and
	/// skipped.
	/// </summary>
	private static void DeleteHotspotProfiles(WlanClient.WlanInterface wlanInterface)
	{
		try
		{
			foreach (Wlan.WlanProfileInfo profileInfo in wlanInterface.GetProfiles())
			{
				try
				{
					string profileXml = wlanInterface.GetProfileXml(profileInfo.profileName);
					XmlDocument document = new XmlDocument();
					// With no resolver, loading the XML does not fetch any external resource it
					// refers to.
					document.XmlResolver = null;
					document.LoadXml(profileXml);
					bool isHotspotProfile = false;
					foreach (XmlNode node in document.GetElementsByTagName(ResourceStrings.Get(1354750843)))
					{
						if (node.InnerText == ResourceStrings.Get(1354750830))
						{
							isHotspotProfile = true;
						}
					}
					if (isHotspotProfile)
					{
						wlanInterface.DeleteProfile(profileInfo.profileName);
					}
				}
				catch (Exception ex)
				{
					Log.Error(ResourceStrings.Get(1354750811), ex);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354750811), ex);
		}
	}

	/// <summary>
	/// Reverses StartHotspot by mode. Ad hoc disconnects the matching interface if its current
	/// profile has the hotspot name, then deletes the hotspot profiles and resets the BSS type to
	/// Any. Hosted mode stops using the network only while it is active. Ethernet mode has nothing
	/// to stop. After an unexpected exception, it still tries to stop using the hosted network,
	/// whatever the mode, and returns whether that worked.
	/// </summary>
	public static bool StopHotspot()
	{
		Log.Debug(ResourceStrings.Get(1354750881));
		try
		{
			HotspotSettings settings = IxledorNOWService.GetSettings();

			if (settings.currentAPMode.mode == SharingType.ADHOC)
			{
				foreach (WlanClient.WlanInterface wlanInterface in WifiHelper.GetInterfaces())
				{
					if (Comparators.CompareGuidStrings(wlanInterface.InterfaceGuid.ToString(), settings.currentAPGuid))
					{
						try
						{
							string profileName = IxledorNOWService.AdHocProfileName;
							if (OS.IsXP())
							{
								profileName = settings.ssid + ResourceStrings.Get(1354751014);
							}
							// Any error while checking or disconnecting is ignored, so the profile
							// cleanup below still runs.
							if (wlanInterface.CurrentConnection.profileName.Equals(profileName))
							{
								wlanInterface.Disconnect();
							}
						}
						catch (Exception)
						{
						}
						DeleteHotspotProfiles(wlanInterface);
						wlanInterface.BssType = Wlan.Dot11BssType.Any;
					}
				}
				// Returns true even when no interface matched currentAPGuid.
				return true;
			}

			if (settings.currentAPMode.mode == SharingType.HOSTED)
			{
				Wlan.WlanHostedNetworkStatusHeader status = WifiHelper.QueryHostedNetworkStatus();
				// Any state other than Active counts as already stopped and returns true.
				if (status.HostedNetworkState == Wlan.WlanHostedNetworkState.Active)
				{
					Wlan.WlanHostedNetworkReason reason;
					WifiHelper.StopUsingHostedNetwork(out reason);
					Log.Debug(string.Concat(ResourceStrings.Get(1354750864), reason, ResourceStrings.Get(1354757153), WifiHelper.ReasonText(reason)));
					if (reason != Wlan.WlanHostedNetworkReason.Success)
					{
						ErrorReporter.ReportError(3472887815u);
						ErrorReporter.ReportError(WifiHelper.ReasonText(reason));
						return false;
					}
				}
				return true;
			}

			if (settings.currentAPMode.mode == SharingType.ETHER)
			{
				return true;
			}

			ErrorReporter.ReportError(3472891904u);
			ErrorReporter.ReportError(ResourceStrings.Get(1354750960));
			return false;
		}
		catch (Exception ex)
		{
			try
			{
				Log.Error(ResourceStrings.Get(1354750881), ex);
				Wlan.WlanHostedNetworkReason reason;
				WifiHelper.StopUsingHostedNetwork(out reason);
				Log.Debug(string.Concat(ResourceStrings.Get(1354750864), reason, ResourceStrings.Get(1354757153), WifiHelper.ReasonText(reason)));
				if (reason != Wlan.WlanHostedNetworkReason.Success)
				{
					ErrorReporter.ReportError(3472887815u);
					ErrorReporter.ReportError(WifiHelper.ReasonText(reason));
					return false;
				}
				return true;
			}
			catch (Exception stopEx)
			{
				Log.Error(ResourceStrings.Get(1354750943), stopEx);
			}
			return false;
		}
	}

	/// <summary>
	/// On XP only, finds the registry subkey whose name matches currentAPGuid. Returns true when
	/// bit 0x8000 of its flags value is clear: 0x0004 gives true and 0x8004 does not. Other
	/// systems, no match, a set bit, a missing value or any error give false.
	/// </summary>
	public static bool IsXpAdapterEnabled()
	{
		if (OS.IsXP())
		{
			try
			{
				HotspotSettings settings = IxledorNOWService.GetSettings();
				RegistryKey adaptersKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ResourceStrings.Get(1354750924), false);
				if (adaptersKey != null)
				{
					foreach (string adapterGuid in adaptersKey.GetSubKeyNames())
					{
						Log.Debug(string.Concat(ResourceStrings.Get(1354744838), adapterGuid, ResourceStrings.Get(1354744950), settings.currentAPGuid, ResourceStrings.Get(1354744934)));
						if (Comparators.CompareGuidStrings(adapterGuid, settings.currentAPGuid))
						{
							RegistryKey adapterKey = adaptersKey.OpenSubKey(adapterGuid, true);
							int flags = (int)adapterKey.GetValue(ResourceStrings.Get(1354744926));
							Log.Debug(ResourceStrings.Get(1354745011) + flags.ToString(ResourceStrings.Get(1354744997)));
							if ((flags & 0x8000) == 0)
							{
								return true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ResourceStrings.Get(1354745005), ex);
			}
		}
		return false;
	}

	/// <summary>
	/// Runs on XP only, and only while xpAdapterFlagSet is true. For the adapter matching the AP
	/// GUID in the service state rather than the settings, it clears bit 0x8000 of the flags value.
	/// It then restarts a service and resets the gate.
	/// </summary>
	public static void ResetXpAdapterFlag()
	{
		if (!OS.IsXP())
		{
			return;
		}

		Log.Debug(ResourceStrings.Get(1354745074) + xpAdapterFlagSet.ToString());
		if (!xpAdapterFlagSet)
		{
			return;
		}

		try
		{
			IxledorState state = IxledorNOWService.GetIxledorState();
			RegistryKey adaptersKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ResourceStrings.Get(1354750924), false);
			if (adaptersKey != null)
			{
				foreach (string adapterGuid in adaptersKey.GetSubKeyNames())
				{
					Log.Debug(string.Concat(ResourceStrings.Get(1354744838), adapterGuid, ResourceStrings.Get(1354744950), state.data.currentAPGuid, ResourceStrings.Get(1354744934)));
					if (Comparators.CompareGuidStrings(adapterGuid, state.data.currentAPGuid))
					{
						RegistryKey adapterKey = adaptersKey.OpenSubKey(adapterGuid, true);
						int flags = (int)adapterKey.GetValue(ResourceStrings.Get(1354744926));
						Log.Debug(ResourceStrings.Get(1354745011) + flags.ToString(ResourceStrings.Get(1354744997)));
						if ((flags & 0x8000) != 0)
						{
							Log.Debug(ResourceStrings.Get(1354745071));
							Log.Debug(ResourceStrings.Get(1354745143) + (flags ^ 0x8000).ToString(ResourceStrings.Get(1354744997)));
							// XOR runs only after the bit is seen set, so it always clears it; for
							// example, 0x8004 becomes 0x0004.
							adapterKey.SetValue(ResourceStrings.Get(1354744926), flags ^ 0x8000);
							Log.Debug(ResourceStrings.Get(1354745011) + ((int)adapterKey.GetValue(ResourceStrings.Get(1354744926))).ToString(ResourceStrings.Get(1354744997)));
							// If RestartService throws, the gate stays true. The bit is already
							// clear by then, so the next call finds nothing to change.
							RestartService();
							xpAdapterFlagSet = false;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ResourceStrings.Get(1354745005), ex);
		}
	}

	/// <summary>
	/// On Vista or later, returns true when the interface is connected or has formed an ad hoc
	/// network, and its current BSSID matches, byte for byte, the one BuildBssid derives from the
	/// current settings. Any error counts as not connected. Before Vista, an Independent BSS type
	/// is enough.
	/// </summary>
	internal static bool IsConnectedToHotspot(WlanClient.WlanInterface wlanInterface)
	{
		if (OS.IsAtLeastVista())
		{
			try
			{
				if (wlanInterface.InterfaceState == Wlan.WlanInterfaceState.AdHocNetworkFormed || wlanInterface.InterfaceState == Wlan.WlanInterfaceState.Connected)
				{
					byte[] currentBssid = wlanInterface.CurrentConnection.wlanAssociationAttributes.dot11Bssid;
					byte[] hotspotBssid = BuildBssid(IxledorNOWService.GetSettings(), wlanInterface);
					if (currentBssid != null && hotspotBssid != null && currentBssid.Length == hotspotBssid.Length)
					{
						bool matches = true;
						for (int index = 0; index < currentBssid.Length; index++)
						{
							if (currentBssid[index] != hotspotBssid[index])
							{
								matches = false;
								break;
							}
						}
						if (matches)
						{
							return true;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		else if (wlanInterface.BssType == Wlan.Dot11BssType.Independent)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Carries the settings object that StartHotspot read to the start thread, so both work from
	/// the same object.
	/// </summary>
	private sealed class StartContext
	{
		public HotspotSettings settings;
	}

	private sealed partial class ConnectThreadState
	{
		public StartContext context;
		public Wlan.WlanHostedNetworkReason reason;
		/// <summary>
		/// Set to false before the thread starts and read after the join. A start that never sets
		/// it, or that times out, counts as failed.
		/// </summary>
		public bool succeeded;
	}
}
