using Ixledor.Library;
using static Ixledor.ServiceComms.IxledorNOWServiceClient;
using Scannify;

/// <summary>Display texts of the service's values.</summary>
internal static class TextHelpers
{
	public static string GetEnumText(CategoryServiceData category)
	{
		switch (category)
		{
			case CategoryServiceData.HTTP: return "Web";
			case CategoryServiceData.DNS: return "Name service";
			case CategoryServiceData.WIFI: return "Wi-Fi devices";
			case CategoryServiceData.NTP: return "Time service";
			default: return "Other";
		}
	}

	/// <summary>True when the interface is in the list as one brought by another vendor's plugin.</summary>
	public static bool InterfaceIsInList(string guid, InterfaceData[] list)
	{
		if (list != null)
			foreach (InterfaceData i in list)
				if (i != null && Comparators.CompareGuidStrings(i.Guid, guid))
					return i.Type == InterfaceType.PLUGIN;
		return false;
	}

	public static string ModeToString(SharingType mode)
	{
		switch (mode)
		{
			case SharingType.ACCESSPOINT: return "Access point";
			case SharingType.ADHOC: return "Ad hoc";
			default: return "Wi-Fi sharing";
		}
	}

	public static string MethodToString(SharingMode mode, char separator)
	{
		// Only WPA2-CCMP and WEP have names; any other method reads as "open".
		string enc = mode.enc == EncryptionMethod.WPA2_PSK_CCMP ? "WPA2" : mode.enc == EncryptionMethod.WEP ? "WEP" : "open";
		// Access point with ',' and WPA2 gives "Access point, WPA2".
		return ModeToString(mode.mode) + separator + " " + enc;
	}
}
