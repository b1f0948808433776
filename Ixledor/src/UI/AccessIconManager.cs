using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Ixledor.Library;
using static Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>Images and addresses for the device list.</summary>
internal static class AccessIconManager
{
	private static bool showAllTime;

	public static void ShowIconsAllTime(bool show) { showAllTime = show; }

	/// <summary>An image from the install folder's Images folder; a blank one when it isn't there.</summary>
	public static Image GetImage(string name)
	{
		try
		{
			string path = Directories.Install + "Images" + name;
			if (File.Exists(path))
				return new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
		}
		catch (Exception) { }
		return new Bitmap(1, 1);
	}

	public static List<string> getAllFoundAddresses(IxledorNOWClientData client)
	{
		List<string> addresses = new List<string>();
		if (client != null && !string.IsNullOrEmpty(client.IP))
			addresses.AddRange(client.IP.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
		return addresses;
	}
}
