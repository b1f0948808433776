using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using gma.Windows.Firewall;

using System.Management;       //For using ManagementObjectSearcher and ManagementObject
using System.Net;              //For using Dns
using System.Timers;
using System.ServiceModel;
using System.Security.Principal;
using System.ServiceProcess;
using System.Net.NetworkInformation;
using FenteLix;
using NETCONLib;
using NETWORKLIST;
using HtmlAgilityPack;
using Ixledor;
using Ixledor.Updater;
using gma.Windows.Firewall;
using Ixledor.Analytics;
using Ixledor.Library;

using log4net;

using WlanInterfaceState = NativeWifi.Wlan.WlanInterfaceState;
using Dot11PhyType = NativeWifi.Wlan.Dot11PhyType;
using Dot11AuthAlgorithm = NativeWifi.Wlan.Dot11AuthAlgorithm;
using Dot11CipherAlgorithm = NativeWifi.Wlan.Dot11CipherAlgorithm;
using WlanNotificationData = NativeWifi.Wlan.WlanNotificationData;
using Dot11BssType = NativeWifi.Wlan.Dot11BssType;
using WlanProfileFlags = NativeWifi.Wlan.WlanProfileFlags;
using Dot11BssPhyType = NativeWifi.Wlan.Dot11BssPhyType;
using NativeWifi;

using PluginInterface;


/// <summary>
/// Holds a single static list of client data shared by every user of this type; nothing here copies
/// or locks it.
/// </summary>
public sealed class ClientDataHolder
{
	/// <summary>
	/// Initialised eagerly so readers never see null, even before any client is added.
	/// </summary>
	private static List<IxledorNOWClientData> clients = new List<IxledorNOWClientData>();
}
