using NativeWifi;
using log4net;

internal sealed class WifiHelper
{
	private static WlanClient wlanClient;

	/// <summary>
	/// Result code from the hosted-network calls that ConfigureHostedNetwork treats as "hosted
	/// network unavailable".
	/// </summary>
	public static int HostedNetworkUnavailableCode = 5023;

	/// <summary>
	/// Null means the support check has not run yet; true or false caches its answer.
	/// </summary>
	private static bool? hostedNetworkSupported = null;

	protected static readonly ILog Logger = LogManager.GetLogger(typeof(WifiHelper));

	private static WlanClient Client
	{
		get
		{
			if (wlanClient == null)
			{
				wlanClient = new WlanClient();
			}
			return wlanClient;
		}
	}

	/// <summary>The GUID of the hosted network's virtual adapter.</summary>
	public static string HostedNetworkAdapterGuid() { return QueryHostedNetworkStatus().IPDeviceID.ToString(); }

	/// <summary>The hosted network's status.</summary>
	public static Wlan.WlanHostedNetworkStatusHeader QueryHostedNetworkStatus() { return Client.HostedNetworkQueryStatus(); }

	/// <summary>The wireless interfaces.</summary>
	public static WlanClient.WlanInterface[] GetInterfaces() { return Client.Interfaces; }

	/// <summary>Allows the hosted network.</summary>
	public static Wlan.WlanHostedNetworkReason EnableHostedNetwork() { return Client.HostedNetworkSetEnabled(true); }

	/// <summary>Stops using the hosted network; returns the Win32 result.</summary>
	public static int StopUsingHostedNetwork(out Wlan.WlanHostedNetworkReason reason) { return Client.HostedNetworkStopUsing(out reason); }

	/// <summary>Force-stops the hosted network.</summary>
	public static Wlan.WlanHostedNetworkReason ForceStopHostedNetwork() { return Client.HostedNetworkForceStop(); }

	/// <summary>Force-starts the hosted network.</summary>
	public static Wlan.WlanHostedNetworkReason ForceStartHostedNetwork() { return Client.HostedNetworkForceStart(); }

	/// <summary>Starts using the hosted network; returns the Win32 result (HostedNetworkUnavailableCode when it can't).</summary>
	public static int StartUsingHostedNetwork(out Wlan.WlanHostedNetworkReason reason) { return Client.HostedNetworkStartUsing(out reason); }

	/// <summary>Whether a wireless interface supports the hosted network (asked once).</summary>
	public static bool IsHostedNetworkSupported()
	{
		if (hostedNetworkSupported == null)
		{
			bool supported = false;
			foreach (WlanClient.WlanInterface wlanInterface in GetInterfaces())
			{
				supported |= wlanInterface.GetHostedNetworkSupport();
			}
			hostedNetworkSupported = supported;
		}
		return hostedNetworkSupported.Value;
	}

	/// <summary>The text for a hosted network reason.</summary>
	public static string ReasonText(Wlan.WlanHostedNetworkReason reason) { return "hosted network: " + reason; }

	/// <summary>Sets the hosted network's SSID, key and client limit.</summary>
	public static Wlan.WlanHostedNetworkReason Configure(string ssid, string key, int maxClients)
	{
		Logger.Debug("configure hosted network " + ssid + " for " + maxClients + " clients");
		return Client.HostedNetworkSetProperties(ssid, key, maxClients);
	}

	/// <summary>The stations associated with the hosted network.</summary>
	public static Wlan.WlanHostedNetworkPeerState[] Peers() { return Client.HostedNetworkPeers(); }
}
