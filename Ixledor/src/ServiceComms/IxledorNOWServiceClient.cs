using System;
using System.Configuration;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using Ixledor.Plugin.Settings;

namespace Ixledor.ServiceComms
{
/// <summary>
/// The client side of the FenteLix service: this program's names for the service's data
/// contracts, mapped onto the service's contract names and enum values on the wire.
/// </summary>
public static class IxledorNOWServiceClient
{
	internal static class Wire
	{
		/// <summary>
		/// Must equal the service's default data contract namespace, taken from its FenteLix CLR
		/// namespace, or members deserialize as defaults.
		/// </summary>
		internal const string Ns = "http://schemas.datacontract.org/2004/07/FenteLix";
	}

	/// <summary>
	/// Value gives the service's member name, e.g. ACCESSPOINT travels as "AP". A member with no
	/// Value travels under its own name, e.g. ADHOC.
	/// </summary>
	[DataContract(Name = "SharingType", Namespace = Wire.Ns)]
	public enum SharingType
	{
		[EnumMember(Value = "AP")] ACCESSPOINT,
		[EnumMember] ADHOC,
		[EnumMember(Value = "ETHER")] WIFI_SHARING
	}

	[DataContract(Name = "EncryptionMethod", Namespace = Wire.Ns)]
	public enum EncryptionMethod
	{
		[EnumMember(Value = "WPA2")] WPA2_PSK_CCMP,
		[EnumMember] WEP,
		[EnumMember(Value = "NONE")] WPA2_NONE
	}

	/// <summary>Sharing state; ServiceUnavailable, Error and NotSharing are this program's own and never sent.</summary>
	[DataContract(Name = "SharingStatus", Namespace = Wire.Ns)]
	public enum SharingStatus
	{
		[EnumMember(Value = "Disabled")] Stopped,
		[EnumMember(Value = "Enabled")] Sharing,
		[EnumMember] Starting,
		[EnumMember] Stopping,
		[EnumMember] Restarting,
		[EnumMember] Paused,
		/// <summary>
		/// These have no EnumMember, so serializing one throws; they stay local.
		/// </summary>
		ServiceUnavailable,
		Error,
		NotSharing
	}

	/// <summary>Adapter state; CONNECTED and CONNECTING are not reported by this service.</summary>
	[DataContract(Name = "InterfaceState", Namespace = Wire.Ns)]
	public enum InterfaceState
	{
		[EnumMember] ERROR,
		[EnumMember] HARDDISABLED,
		[EnumMember] SOFTDISABLED,
		[EnumMember] DISCONNECTED,
		[EnumMember] ENABLED,
		/// <summary>
		/// No EnumMember: sending either of these throws on serialization.
		/// </summary>
		CONNECTED,
		CONNECTING
	}

	/// <summary>Adapter kind: mobile broadband is the service's PPIP (wireless WAN); Bluetooth is not reported.</summary>
	[DataContract(Name = "InterfaceType", Namespace = Wire.Ns)]
	public enum InterfaceType
	{
		[EnumMember] LAN,
		[EnumMember(Value = "WIFI")] Wifi,
		[EnumMember] WAN,
		[EnumMember(Value = "PPIP")] Mobile,
		[EnumMember] PLUGIN,
		[EnumMember] ETHERNET,
		/// <summary>
		/// No EnumMember: sending this throws on serialization.
		/// </summary>
		Bluetooth
	}

	[DataContract(Name = "ClientState", Namespace = Wire.Ns)]
	public enum ClientState
	{
		[EnumMember] Connected,
		[EnumMember] Disconnected,
		[EnumMember] Removed
	}

	[DataContract(Name = "SharingMode", Namespace = Wire.Ns)]
	public class SharingMode
	{
		[DataMember] public SharingType mode;
		[DataMember] public EncryptionMethod enc;
	}

	/// <summary>
	/// Field names are the wire member names; renaming one silently drops its value.
	/// </summary>
	[DataContract(Name = "HotspotSettings", Namespace = Wire.Ns)]
	public class HotspotSettings
	{
		[DataMember] public string ssid;
		[DataMember] public string password;
		[DataMember] public string currentAPGuid;
		[DataMember] public SharingMode currentAPMode;
		[DataMember] public bool internet;
		[DataMember] public string internetGuid;
		[DataMember] public int maxClients;
		[DataMember] public bool ConfiguredToRun;
	}

	/// <summary>
	/// KnownType lets ExtraData carry either subclass; a new subclass has to be listed here too.
	/// </summary>
	[DataContract(Name = "InterfaceInformation", Namespace = Wire.Ns)]
	[KnownType(typeof(WirelessInterfaceInformation))]
	[KnownType(typeof(EthernetInterfaceInformation))]
	public class InterfaceInformation
	{
	}

	[DataContract(Name = "WirelessInterfaceInformation", Namespace = Wire.Ns)]
	public class WirelessInterfaceInformation : InterfaceInformation
	{
		[DataMember] public int Channel;
	}

	[DataContract(Name = "EthernetInterfaceInformation", Namespace = Wire.Ns)]
	public class EthernetInterfaceInformation : InterfaceInformation
	{
	}

	[DataContract(Name = "InterfaceData", Namespace = Wire.Ns)]
	public class InterfaceData
	{
		[DataMember] public string Name;
		[DataMember] public string Guid;
		[DataMember] public string Mac;
		[DataMember] public string Ip;
		[DataMember] public InterfaceType Type;
		[DataMember] public double Speed;
		[DataMember] public InterfaceState State;
		[DataMember] public bool hasInternet;
		[DataMember] public bool WarnNoInternet;
		[DataMember] public SharingMode[] SupportedModes;
		[DataMember] public InterfaceInformation ExtraData;
		[DataMember] public PluginSettingCollection[] upstreamSettings;
		[DataMember] public PluginSettingCollection[] downstreamSettings;

		// The settings screen reads these arrays without null checks.
		[OnDeserialized]
		private void NoNullArrays(StreamingContext context)
		{
			if (SupportedModes == null) SupportedModes = new SharingMode[0];
			if (upstreamSettings == null) upstreamSettings = new PluginSettingCollection[0];
			if (downstreamSettings == null) downstreamSettings = new PluginSettingCollection[0];
		}
	}

	[DataContract(Name = "IxledorNOWClientData", Namespace = Wire.Ns)]
	public class IxledorNOWClientData
	{
		[DataMember] public string MacString;
		[DataMember] public string IP;
		[DataMember] public string Name;
		[DataMember] public string icon;
		[DataMember] public ClientState state;
		[DataMember] public DateTime lastSeen;
	}

	[DataContract(Name = "IxledorState", Namespace = Wire.Ns)]
	public class IxledorState
	{
		[DataMember] public HotspotSettings data;
		[DataMember] public InterfaceData[] interfaceList;
		[DataMember] public SharingStatus status;
	}

	/// <summary>
	/// A subset of the service's operations; the names and namespace must match the service
	/// contract.
	/// </summary>
	[ServiceContract(Name = "IIxledorNOWService", Namespace = "urn:ixledor:fentelix")]
	public interface IIxledorNOWService
	{
		[OperationContract] bool StartWith(HotspotSettings settings);
		[OperationContract] bool Stop();
		[OperationContract] bool ReloadWith(HotspotSettings settings);
		[OperationContract] SharingStatus GetStatus();
		[OperationContract] Ixledor.Errors GetLastError();
		[OperationContract] IxledorState GetIxledorState();
		[OperationContract] IxledorNOWClientData[] GetClients();
	}

	/// <summary>
	/// Calls the service over WCF on this machine (appSettings ServiceHost/ServicePort), one channel per call.
	/// </summary>
	internal class IxledorWCFClient
	{
		/// <summary>
		/// Built once and shared; reset to null after any failed call.
		/// </summary>
		private static ChannelFactory<IIxledorNOWService> factory;
		private bool lastCallFailed;

		private static ChannelFactory<IIxledorNOWService> Factory
		{
			get
			{
				if (factory == null)
				{
					BasicHttpBinding binding = new BasicHttpBinding();
					binding.MaxReceivedMessageSize = 4194304;
					// Max quotas, so only MaxReceivedMessageSize caps a reply.
					binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
					// Start and reload wait for the service's whole start sequence, so sends allow
					// two minutes.
					binding.SendTimeout = TimeSpan.FromMinutes(2);
					// Defaults to localhost:8735, matching the service's default port.
					string host = ConfigurationManager.AppSettings["ServiceHost"] ?? "localhost";
					string port = ConfigurationManager.AppSettings["ServicePort"] ?? "8735";
					factory = new ChannelFactory<IIxledorNOWService>(binding, new EndpointAddress("http://" + host + ":" + port + "/IxledorNOWService"));
				}
				return factory;
			}
		}

		private static T Call<T>(Func<IIxledorNOWService, T> call)
		{
			// One channel per call, closed on success. On failure it is aborted and the exception
			// goes back to the caller.
			IIxledorNOWService channel = Factory.CreateChannel();
			ICommunicationObject co = (ICommunicationObject)channel;
			try
			{
				T result = call(channel);
				// A failure while closing also lands in the catch.
				co.Close();
				return result;
			}
			catch
			{
				co.Abort();
				// Under Mono an aborted channel disposes the factory's own channel factory: the next call makes a new one.
				factory = null;
				throw;
			}
		}

		public bool StartWith(HotspotSettings settings) { return Done(Call(s => s.StartWith(settings))); }
		public bool Stop() { return Done(Call(s => s.Stop())); }
		public bool ReloadWith(HotspotSettings settings) { return Done(Call(s => s.ReloadWith(settings))); }
		public SharingStatus GetSharingStatus() { return Call(s => s.GetStatus()); }
		public Ixledor.Errors GetLastError() { return Call(s => s.GetLastError()); }
		public IxledorState GetIxledorState() { return Call(s => s.GetIxledorState()); }
		/// <summary>
		/// A null reply becomes an empty array, so callers can iterate over it.
		/// </summary>
		public IxledorNOWClientData[] GetClients() { return Call(s => s.GetClients()) ?? new IxledorNOWClientData[0]; }

		/// <summary>
		/// Only the three commands record failure; reads leave lastCallFailed as it is.
		/// </summary>
		private bool Done(bool ok)
		{
			lastCallFailed = !ok;
			return ok;
		}

		/// <summary>The service's sharing status as the main window's state; a refused request that left sharing off is FAILED.</summary>
		public ConnectionManager.ServiceState GetStatus()
		{
			return ConnectionManager.ToServiceState(GetSharingStatus(), lastCallFailed);
		}
	}
}
}
