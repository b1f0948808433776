using System;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;

/// <summary>Starts the program with the user's session (the Run key), as "autostart".</summary>
internal static class ShellHelper
{
	private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

	public static void Initialize(bool overwrite)
	{
		try
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
			{
				// Without overwrite an existing entry is left as it is.
				if (overwrite || key.GetValue("Ixledor") == null)
					key.SetValue("Ixledor", "\"" + Application.ExecutablePath + "\" autostart");
			}
		}
		catch (Exception e)
		{
			LogManager.GetLogger(typeof(ShellHelper)).Error("Autostart entry not written", e);
		}
	}
}
