using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixledor.Library;
using static Ixledor.ServiceComms.IxledorNOWServiceClient;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;
using log4net;

/// <summary>The tray icon's menu (one for the program) and the menus built from it.</summary>
internal sealed class ContextMenuProvider : ContextMenuStrip
{
	private static ContextMenuProvider instance;
	private readonly ToolStripMenuItem sharingItem;

	private ContextMenuProvider()
	{
		Items.Add("Open", null, delegate { TrayAppForm.Controller.ShowMainWindow(); });
		sharingItem = new ToolStripMenuItem("Sharing is off") { Enabled = false };
		Items.Add(sharingItem);
		Items.Add(new ToolStripSeparator());
		Items.Add("Exit", null, delegate { TrayAppForm.GetInstance().ExitApplication(false); });
	}

	public static ContextMenuProvider GetInstance()
	{
		if (instance == null)
			instance = new ContextMenuProvider();
		return instance;
	}

	public void SetSharingActive(bool active)
	{
		sharingItem.Text = active ? "Sharing is on" : "Sharing is off";
		sharingItem.Checked = active;
	}

	public bool SharingActive { get { return sharingItem.Checked; } }

	/// <summary>Opens the menu at the mouse (handler of the tray balloon's click).</summary>
	public void ShowMenu(object sender, EventArgs e)
	{
		Show(Control.MousePosition);
	}

	public static ContextMenuStrip CreateMenu()
	{
		ContextMenuStrip menu = new ContextMenuStrip();
		menu.Items.Add("Open", null, delegate { TrayAppForm.Controller.ShowMainWindow(); });
		menu.Items.Add("Exit", null, delegate { TrayAppForm.GetInstance().ExitApplication(false); });
		return menu;
	}
}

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

/// <summary>An updater leaves Update.flag in the control folder when a new version waits.</summary>
internal static class UpdateChecker
{
	public static bool CheckForUpdates(FeatureFlags2 licensing)
	{
		return File.Exists(Directories.Control + "Update.flag");
	}

	public static void ShowUpdate()
	{
		TrayAppForm tray = TrayAppForm.GetInstance();
		if (tray != null)
			tray.ShowBalloon(3000, AppConfig.GetTheme().NameShort, "An update is available.", ToolTipIcon.Info);
	}
}

/// <summary>Hides the main window after the set minutes without mouse or key input (0: never).</summary>
internal static class IdleMonitor
{
	private sealed class InputFilter : IMessageFilter
	{
		public bool PreFilterMessage(ref Message m)
		{
			if ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x200 && m.Msg <= 0x20E))
				lastInput = DateTime.Now;
			return false;
		}
	}

	private static int timeoutMinutes;
	private static DateTime lastInput = DateTime.Now;
	private static Timer timer;
	private static InputFilter filter;

	public static void SetIdleTimeout(int minutes) { timeoutMinutes = minutes; }

	public static void StartCheck()
	{
		Stop();
		filter = new InputFilter();
		Application.AddMessageFilter(filter);
		timer = new Timer { Interval = 10000 };
		timer.Tick += delegate
		{
			ConnectionManager window = ConnectionManager.Instance();
			if (timeoutMinutes > 0 && window != null && window.Visible && (DateTime.Now - lastInput).TotalMinutes >= timeoutMinutes)
				window.Hide();
		};
		timer.Start();
	}

	public static void Stop()
	{
		if (timer != null) { timer.Stop(); timer.Dispose(); timer = null; }
		if (filter != null) { Application.RemoveMessageFilter(filter); filter = null; }
	}
}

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

namespace GlobalAtomTable
{
	internal static class Program
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern ushort GlobalFindAtom(string name);

		/// <summary>True when the global atom exists; where there is no atom table (not Windows) none is set.</summary>
		public static bool IsAtomSet(string name)
		{
			try { return GlobalFindAtom(name) != 0; }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}
	}
}

internal sealed partial class StartupHelper
{
	/// <summary>Turns off Internet Explorer's first-run wizard, which would stand in front of the pages opened.</summary>
	public static void KillIEPainIfRequired()
	{
		try
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main"))
			{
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
				Process.Start(string.IsNullOrEmpty(BrowserPath) ? Parameters : BrowserPath, string.IsNullOrEmpty(BrowserPath) ? string.Empty : Parameters);
			}
			catch (Exception e)
			{
				Log.Error("Browser not started", e);
			}
		}
	}
}

public static partial class NativeTaskbar
{
	public enum TaskbarEdge { Left, Top, Right, Bottom }
}

/// <summary>One copy per user: a lock on a file in the temp folder, held while the program runs.</summary>
internal static class SingleInstanceLock
{
	private static FileStream held;

	public static bool Take(string user)
	{
		try
		{
			FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), "Ixledor-" + user + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			fs.Lock(0, 1);
			held = fs;
			return true;
		}
		catch (IOException)
		{
			return false;
		}
	}
}
