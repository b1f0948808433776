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

	public static List<IxledorNOWClientData> GetClientList()
	{
		return clients;
	}

	/// <summary>
	/// Replaces the list as it is (no client is added or announced); null gives an empty list.
	/// </summary>
	public static void SetClientListWithoutInjection(List<IxledorNOWClientData> newClients)
	{
		clients = newClients ?? new List<IxledorNOWClientData>();
	}

	/// <summary>
	/// Marks the stations now associated (MAC, leased address) connected and the others
	/// disconnected; returns how many are connected.
	/// </summary>
	public static int Update(IDictionary<string, string> connected)
	{
		List<IxledorNOWClientData> list = clients;
		int count = 0;
		lock (list)
		{
			foreach (IxledorNOWClientData client in list)
			{
				client.state = connected.ContainsKey(client.MacString) ? ClientState.Connected : ClientState.Disconnected;
			}
			foreach (KeyValuePair<string, string> station in connected)
			{
				IxledorNOWClientData client = list.Find(c => c.MacString == station.Key);
				if (client == null)
				{
					client = new IxledorNOWClientData();
					client.MacString = station.Key;
					client.Name = station.Key;
					list.Add(client);
				}
				client.IP = station.Value;
				client.state = ClientState.Connected;
				client.lastSeen = System.DateTime.Now;
				count++;
			}
		}
		return count;
	}
}
