using Ixledor.Library;
using System.Runtime.Serialization;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace FenteLix
{
	/**
	 * This base class helps us understand what type of internet we plan on sharing.
	 * Its subclasses are:
	 * EthernetInterfaceInformation
	 * WirelessInterfaceInformation
	 * 
	 * Since .net serialization requires knowledge about subclasses we use a KnownTypes Attribute
	 */
	[KnownType(typeof(EthernetInterfaceInformation))]
	[KnownType(typeof(WirelessInterfaceInformation))]
	[DataContract]
	public class InterfaceInformation
	{
		
	}
}
