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
}
