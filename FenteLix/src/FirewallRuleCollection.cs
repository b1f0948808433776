/*
 * Wraps the Rule list that LoadRules returns at construction as a read-only collection. No member
 * here can add, remove or replace an entry. Each new instance loads its rules again. All instances
 * share one logger and a few protocol constants.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;       //For using ManagementObjectSearcher and ManagementObject
using System.Net.Sockets;      //For using Sockets 
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Channels.Ipc;
using LibraryFunctions;
using FenteLix;
using System.ServiceProcess;
using Ixledor.Updater;
using System.Security.Principal;
using NativeWifi;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using Ixledor;
using Ixledor.Library;

using log4net;
using gma.Windows.Firewall;

using WlanInterfaceState = NativeWifi.Wlan.WlanInterfaceState;
using Dot11PhyType = NativeWifi.Wlan.Dot11PhyType;
using Dot11AuthAlgorithm = NativeWifi.Wlan.Dot11AuthAlgorithm;
using Dot11CipherAlgorithm = NativeWifi.Wlan.Dot11CipherAlgorithm;
using WlanNotificationData = NativeWifi.Wlan.WlanNotificationData;
using Dot11BssType = NativeWifi.Wlan.Dot11BssType;
using WlanProfileFlags = NativeWifi.Wlan.WlanProfileFlags;
using Dot11BssPhyType = NativeWifi.Wlan.Dot11BssPhyType;
using System.Timers;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.ObjectModel;
using ErrorNumbers;
using BaseMapper=Ixledor.BaseMapper;

#region FirewallRuleCollection
/// <summary>
/// A read-only collection of all the firewall rules.
/// </summary>
internal sealed partial class FirewallRuleCollection : ReadOnlyCollection<Rule>
{
	#region internal FirewallRuleCollection()
    /// <summary>
    /// Initializes a new instance of the <see cref="FirewallRuleCollection"/> class.
    /// </summary>
    internal FirewallRuleCollection()
        : base(LoadRules())
	{
	}
	#endregion

	/// <summary>
	/// Static, so every instance writes to the same logger.
	/// </summary>
	protected static readonly ILog log = LogManager.GetLogger(typeof(FirewallRuleCollection));
	/// <summary>
	/// 6 and 17 are the standard IP protocol numbers of TCP and UDP.
	/// </summary>
	private static int TCP = 6;
    private static int UDP = 17;
    private static int ALL = 1;
}
#endregion
