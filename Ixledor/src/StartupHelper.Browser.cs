using System;
using System.Diagnostics;
using Microsoft.Win32;

internal sealed partial class StartupHelper
{
	/// <summary>Turns off Internet Explorer's first-run wizard, which would stand in front of the pages opened.</summary>
	public static void KillIEPainIfRequired()
	{
		try
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main"))
			{
				// Only a missing value or one that is not a DWORD is written, so a 0 or 1 the user
				// already set stays.
				if (!(key.GetValue("DisableFirstRunCustomize") is int))
					key.SetValue("DisableFirstRunCustomize", 1);
			}
		}
		catch (Exception e)
		{
			Log.Error("IE settings not written", e);
		}
	}

	private sealed partial class LaunchInfo
	{
		public void Run()
		{
			try
			{
				// Without a browser path the parameters are started on their own, for the shell to
				// open.
				Process.Start(string.IsNullOrEmpty(BrowserPath) ? Parameters : BrowserPath, string.IsNullOrEmpty(BrowserPath) ? string.Empty : Parameters);
			}
			catch (Exception e)
			{
				Log.Error("Browser not started", e);
			}
		}
	}
}
