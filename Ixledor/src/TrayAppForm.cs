/*
 * Runs a per-user system-tray app: Main lets only one copy run per user and hands the others'
 * arguments to it, then builds the hidden form and runs its message loop. Main checks a global
 * atom, a named mutex and SingleInstanceLock. A second copy passes its arguments over a .NET
 * Remoting IPC channel to the first copy's published MyRemotableObject. The first copy builds the
 * hidden form, which sets up licensing, the tray icon, the ConnectionManager and idle monitoring,
 * and it exits when a Quit.flag file appears. Service status reaches the form through
 * UpdateSharingStatus, and license changes through AfterConnectToServer; both are moved onto the
 * UI thread before they change the icon, tooltip, balloons or settings. Both exit and restart run
 * through TerminateApplication.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows.Forms;
using Ixledor.Library;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;
using log4net;
using SharingStatus = Ixledor.ServiceComms.IxledorNOWServiceClient.SharingStatus;
using HotspotSettings = Ixledor.ServiceComms.IxledorNOWServiceClient.HotspotSettings;
using SharingType = Ixledor.ServiceComms.IxledorNOWServiceClient.SharingType;

/// <summary>
/// Hidden form that owns the tray icon and is the UI-thread target for cross-thread callbacks; its
/// static fields are shared with the static Main and the file-watcher handler.
/// </summary>
internal sealed class TrayAppForm : Form
{
	private NotifyIcon _notifyIcon;
	private System.Drawing.Icon _greyIcon = new System.Drawing.Icon(typeof(TrayAppForm).Assembly.GetManifestResourceStream("Ixledor.Icons.Ixledor_NOW_Greyed.ico"));
	/// <summary>
	/// True while the icon shows the grey state. A first client joining while this is true triggers
	/// the "users connected" balloon.
	/// </summary>
	private bool _isGrey = true;

	/// <summary>
	/// Set by Main only after the constructor returns, so GetInstance yields null while the
	/// constructor is running.
	/// </summary>
	private static TrayAppForm _instance = null;

	private System.ComponentModel.IContainer components;

	private SharingStatus _oldStatus;

	private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(TrayAppForm));

	private bool _welcomeTipPending = true;
	private ContextMenuStrip _contextMenuStrip;

	public int ClickX;
	public int ClickY;

	/// <summary>
	/// Counts status updates up to 13 and then stops. On the 12th, the tray icon is rebuilt unless
	/// it has been clicked by then.
	/// </summary>
	private int _statusUpdateCount = 0;
	/// <summary>
	/// Set by any tray click or menu click; once set, the icon is no longer rebuilt.
	/// </summary>
	private bool clicked = false;
	private bool _iconRecreated = false;

	private static Mutex _mutexAccess = null;
	private static string currentUserName;

	public FeatureFlags2 Licensing;
	public static ConnectionManager Controller = null;

	private static Ixledor.ui.MyRemotableObject _myRemotableObject = null;
	private static IpcChannel _ipcChannel = null;

	/// <summary>
	/// If no settings file exists yet, autoStart is forced on so a first run opens the main window.
	/// </summary>
	public TrayAppForm(bool autoStart)
	{
		_welcomeTipPending = true;
		string rememberedLicense = null;

		if (!AppSettings.Exists())
			autoStart = true;

		Licensing = FeatureFlags2.GetInstance();

		// A stored, non-empty license that fails validation leaves rememberedLicense set. That
		// later forces the update prompt without an update check.
		if (!(AppSettings.GetInstance().license.Equals(string.Empty))
			&& !(Licensing.ValidateLicense(AppSettings.GetInstance().license, AppSettings.GetInstance().email)))
		{
			// Oops, this really shouldn't happen, since we've already
			// validated this one.  Either their credentials are really
			// messed up, or the license server is down, or the license
			// is invalid.
			rememberedLicense = Licensing.GetLicenseKey();
		}
		// License status changes arrive through AfterConnectToServer, which queues the work onto
		// the UI thread.
		Licensing.AddStatusChanged(new FeatureFlags2.StatusCallback(AfterConnectToServer));

		if (_log.IsDebugEnabled)
			_log.Debug("Finished Licensing");
		else
			_log.Debug("Finished Licensing");

		AccessIconManager.ShowIconsAllTime(AppSettings.GetInstance().alwaysShowAccessIcons);

		_log.Debug("Setting up notification icon");
		// The icon must exist before ShowGreyNotifyIcon below uses _notifyIcon.
		SetupNotificationIcon();
		_log.Debug("Done setting up notification icon");

		// Controller is static, so ApplySharingStatus, BuildStatusText and the click handler all
		// reach this one ConnectionManager.
		Controller = new ConnectionManager(this, autoStart, Licensing);
		_log.Debug("Done creating statusNowForm");
		this.Hide();
		_log.Debug("Hiding statusNowForm");

		ShowGreyNotifyIcon(autoStart);
		_log.Debug(ResourceStrings.Get(-1639319066));
		ShellHelper.Initialize(false);

		if (autoStart)
		{
			Controller.ShowMainWindow();
			// Edition 1 may show the license dialog at startup if the theme allows it; any failure
			// there is ignored. Other editions show "Manage Connection" when no license key is
			// stored.
			if (Licensing.GetEdition() == 1)
			{
				if (AppConfig.GetTheme().LicenseDialogStartup)
				{
					try
					{
						LicenseDialog license = new LicenseDialog(true);
						license.MakeTopMost(true);
						license.Show();
					}
					catch (Exception) { }
				}
			}
			else
			{
				StartupHelper.KillIEPainIfRequired();

				if (string.IsNullOrEmpty(FeatureFlags2.GetInstance().GetLicenseKey()))
					Controller.ShowPopup("Manage Connection", null, null);
			}
		}

		if (rememberedLicense != null)
		{
			// This really shouldn't happen, but just in case...
			UpdateChecker.ShowUpdate();
		}
		else
		{
			// With a failed stored license the update prompt always shows; otherwise it shows only
			// when CheckForUpdates returns true.
			if (UpdateChecker.CheckForUpdates(Licensing))
			{
				UpdateChecker.ShowUpdate();
			}
		}

		Controller.ShowPopup("Responder Status", ResourceStrings.Get(-1639319000), "");
		// The timeout comes from settings in minutes and must be set before StartCheck begins
		// monitoring.
		IdleMonitor.SetIdleTimeout(AppSettings.GetInstance().idleTimeoutMinutes);
		IdleMonitor.StartCheck();
	}

	public static TrayAppForm GetInstance()
	{
		return _instance;
	}

	protected override void Dispose(bool disposing)
	{
		// Clean up any components being used.
		if (disposing)
		{
			// components is the container that owns the NotifyIcon, so disposing it also removes
			// the tray icon. After RecreateNotifyIcon it points to the newer container.
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates the container and NotifyIcon, then sets the form up to be invisible: zero opacity,
	/// disabled, not in the taskbar. The form exists only to own the message loop and take Invoke
	/// calls.
	/// </summary>
	private void SetupNotificationIcon()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayAppForm));

		_notifyIcon = new NotifyIcon(components);

		// The context menu is a shared instance from ContextMenuProvider, so the Name and Size set
		// below change that shared menu.
		_contextMenuStrip = ContextMenuProvider.GetInstance();

		this.SuspendLayout();
		// 
		// notifyIcon1
		// 
		_notifyIcon.ContextMenuStrip = _contextMenuStrip;

		_notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
		_notifyIcon.Text = AppConfig.GetTheme().NameShort + " Status Console";
		_notifyIcon.Visible = true;

		// 
		// contextMenu1
		// 
		_contextMenuStrip.Name = "contextMenu1";
		_contextMenuStrip.Size = new System.Drawing.Size(61, 4);
		// 
		// TrayAppForm
		// 
		this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(8, 7);
		this.ControlBox = false;
		this.Enabled = false;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmMain";
		this.Opacity = 0;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ShowIcon = false;
		this.Load += new EventHandler(TrayAppForm_Load);

		this.ResumeLayout(false);
	}

	[STAThread]
	public static void Main(string[] args)
	{
		// If the atom is already set, another instance is running or starting; this one shows a
		// message and returns before any mutex or channel is created.
		if (GlobalAtomTable.Program.IsAtomSet("Responder Status"))
		{
			System.Windows.Forms.MessageBox.Show("An instance of " + AppConfig.GetTheme().NameShort +
				" is already running or in the process of starting up.  Please leave this instance running.  " +
				"If the error persists, a reboot may be necessary if you are unable to locate and close the previous " +
				"instance.");
			Application.Exit();
			return;
		}
		bool autoStart = false;
		bool createdNew = false;

		_log.Info("The current version is " + Ixledor.BuildProps.Props.FullVersionStr + " last updated: " + DateTime.Now.ToLongDateString());

		string wId = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
		// Only the part after the backslash is kept so the IPC channel names are per user; a name
		// with no backslash (Mono) is kept whole.
		currentUserName = wId.Substring(wId.LastIndexOf('\\') + 1);//remove domain name if any

		_mutexAccess = new Mutex(true, ResourceStrings.Get(-1639318757), out createdNew); // single app mutex
		// `&=` on bools does not short-circuit, so SingleInstanceLock.Take runs even when the
		// mutex already reports another owner.
		createdNew &= SingleInstanceLock.Take(currentUserName); // Mono's named mutexes are not seen by other processes
		if (!createdNew)
		{
			_log.Debug("Another instance detected. Trying to talk to it ");

			try
			{
				// Registers a channel under the user name plus "_Auth" and then asks the running
				// instance to show. Only if one of these steps throws does the code fall through
				// to wait on the mutex.
				IpcChannel authenticateChanel = new IpcChannel(currentUserName + "_Auth");
				ChannelServices.RegisterChannel(authenticateChanel, false);

				ShowRunningInstance(args);
				return;
			}
			catch (Exception e)//cant connect to old instance
			{
				_log.Error("Related to exception", e);
			}

			// Waits up to 6000 ms to take the mutex, for example while an exiting instance
			// releases it. If it is still held, the arguments are sent once more and this process
			// returns.
			createdNew = _mutexAccess.WaitOne(6000, false); // primary thead has 6 seconds to leave
			if (!createdNew)
			{
				_log.Debug("Another instance detected. Trying to talk to it ");
				try
				{
					ShowRunningInstance(args);
				}
				catch (Exception e)
				{
					_log.Error("Related to exception", e);
				}
				return;
			}
		}

		Application.EnableVisualStyles();

		_log.Debug("Create the application remoting server");

		try
		{
			_myRemotableObject = new Ixledor.ui.MyRemotableObject();

			// The server channel is named after the user, e.g. "user1IPCServer", so each Windows
			// user has a separate instance. Failures here are only logged and startup goes on.
			string myChanelName = currentUserName + "IPCServer";
			_ipcChannel = new IpcChannel(myChanelName);
			ChannelServices.RegisterChannel(_ipcChannel, false);

			// Remoting creates its own singleton instance on the first client call; it does not
			// use the object constructed above.
			Type myType = Type.GetType(@"Ixledor.ui.MyRemotableObject");
			RemotingConfiguration.RegisterWellKnownServiceType(myType, "Statusnow.rem",
				WellKnownObjectMode.Singleton);
		}
		catch (Exception e)
		{
			_log.Error("Related to exception", e);
		}

		// Only an exact, case-sensitive "autostart" in the first argument turns autostart on.
		if (args.Length > 0 && args[0].Equals("autostart"))
		{
			autoStart = true;
		}

		Ixledor.ui.Exceptions.Init();

		_instance = new TrayAppForm(autoStart);
		try
		{
			// A leftover Update.flag from an earlier run is removed. Any failure is ignored.
			System.IO.File.Delete(Directories.Control + "Update.flag");
		}
		catch (Exception)
		{
		}
		try
		{
			if (!Directory.Exists(Directories.Control))
			{
				Directory.CreateDirectory(Directories.Control);
			}
			// Creating Quit.flag in the control directory makes OnControlFileCreated shut the app
			// down. Watcher setup failures are ignored, which leaves that signal inactive.
			FileSystemWatcher controlWatcher = new FileSystemWatcher();
			controlWatcher.Path = Directories.Control.Replace('\\', Path.DirectorySeparatorChar); // the watcher takes no backslash paths on Mono
			controlWatcher.Filter = "Quit.flag";
			controlWatcher.Created += new FileSystemEventHandler(OnControlFileCreated);
			controlWatcher.EnableRaisingEvents = true;
		}
		catch (Exception)
		{
		}

		// Blocks until Application.Exit or Restart ends the message loop.
		Application.Run(_instance);

		try
		{
			// TerminateApplication may already have released the mutex; the exception a second
			// release throws is swallowed.
			_mutexAccess.ReleaseMutex();
		}
		catch (Exception)
		{
		}
		_log.Info("The current version is " + Ixledor.BuildProps.Props.FullVersionStr + " last updated: " + DateTime.Now.ToLongDateString());
	}

	private static void ShowRunningInstance(string[] args)
	{
		Type remotableType = typeof(Ixledor.ui.MyRemotableObject);
		string chanel = currentUserName + "IPCServer";
		string uri = @"ipc://" + chanel + "/Statusnow.rem";

		_log.Debug("Conecting to " + uri);
		Ixledor.ui.MyRemotableObject myRemotableObject =
			(Ixledor.ui.MyRemotableObject)Activator.GetObject(remotableType,
			uri);

		// Any connection failure surfaces here and is handled by the caller in Main.
		myRemotableObject.Show(args);
	}

	private void AfterConnectToServer(int licenseValidationCode)
	{
		// The license callback may arrive off the UI thread, so HandleConnectToServer is queued
		// onto it through the form.
		BeginInvoke(new IntCallback(HandleConnectToServer), new object[] { licenseValidationCode });
	}

	/// <summary>
	/// Stores the current license key and activation name in settings, adjusts registry keys by
	/// edition, and saves. It restarts the app only when a stored license existed and differs from
	/// the new one.
	/// </summary>
	private void HandleConnectToServer(int licenseValidationCode)
	{
		bool licenseTypeChanged = false;
		string prevLicense = AppSettings.GetInstance().license;
		string newLicense = Licensing.GetLicenseKey();
		string email = Licensing.GetActivationName();

		AppSettings.GetInstance().license = newLicense;
		AppSettings.GetInstance().email = email;

		// Edition 1 removes HKCU\Software\Free_trial_expired if present; other editions ensure
		// HKCU\Software\App.Set.Data exists. Registry errors are only logged.
		if (Licensing.GetEdition() == 1)
		{
			// Remove existing Free trial registry key and subkeys
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software", true);
				if (key != null)
				{
					Console.WriteLine("Casey->deleting free trial expired reg keys");

					if (key.OpenSubKey(@"Free_trial_expired") != null)
					{
						key.DeleteSubKeyTree(@"Free_trial_expired");
					}
				}
			}
			catch (System.Exception e)
			{
				_log.Debug("Exception attempting to delete Free_trial_expired regkey: " + e.ToString());
			}
		}
		else
		{
			try
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\App.Set.Data");
				key.Close();
			}
			catch (System.Exception e)
			{
				_log.Debug("Exception attempting to create App.Set.Data regkey: " + e.ToString());
			}
		}
		// Persist the properties file
		AppSettings.Save();

		if (prevLicense != null)
		{
			if (!prevLicense.Equals(newLicense))
				licenseTypeChanged = true;
		}
		else
		{
			// A null previous license means a first activation, which never counts as a change.
			licenseTypeChanged = false;
		}

		if (licenseTypeChanged)
		{
			// Days since the install directory was created, e.g. created 3 days and 5 hours ago
			// gives ts.Days = 3.
			DateTime d = System.IO.File.GetCreationTime(Directories.Install);
			System.TimeSpan ts = System.DateTime.Now - d;

			Controller.ShowFirstUseScreenIfRequired("Responder Status", ResourceStrings.Get(-1639318292), ResourceStrings.Get(-1639318246), ts.Days);
			RestartApplication(true);
		}
	}

	/// <summary>
	/// Shared shutdown path: it unregisters the IPC channel so a later instance can register the
	/// same name, hides the icon, stops the monitor and releases the mutex. Each cleanup failure is
	/// swallowed.
	/// </summary>
	private void TerminateApplication(bool restart)
	{
		// remove ipc channel
		if (_ipcChannel != null)
		{
			try
			{
				ChannelServices.UnregisterChannel(_ipcChannel);
			}
			catch (Exception) { }
		}

		// Do not show the notification icon after application shutdown
		if (_notifyIcon != null)
			_notifyIcon.Visible = false;

		ConnectionManager.ShareNowWorking = false;
		// ConnectionManager.Shutdown runs only when this is true. ExitApplication passes its
		// argument through, and RestartApplication always passes false.
		if (restart)
		{
			ConnectionManager.Instance().Shutdown();
		}

		AppSettings.Save();
		IdleMonitor.Stop();

		// remove mutex
		try
		{
			_mutexAccess.ReleaseMutex();
		}
		catch (Exception) { }
	}

	public void ExitApplication(bool restart)
	{
		_log.Debug("doClose(" + restart.ToString());

		TerminateApplication(restart);
		_log.Debug("FrmMain.Close()");
		Application.Exit();
	}

	/// <summary>
	/// The argument only reaches the log. The restart path never shuts down ConnectionManager
	/// before Application.Restart.
	/// </summary>
	public void RestartApplication(bool restart)
	{
		_log.Debug(ResourceStrings.Get(-1639318186) + restart.ToString());

		TerminateApplication(false);
		_log.Debug(ResourceStrings.Get(-1639318154));
		Application.Restart();
	}

	public void OnTrayMenuClick(object sender, System.EventArgs e)
	{
		clicked = true;
		ContextMenuProvider.GetInstance().ShowMenu(sender, e);
	}

	/// <summary>
	/// Builds a new NotifyIcon in place of the current one. It keeps the current image, or the
	/// resource image if there is none, and the shared menu. The click and balloon handlers are
	/// attached again because they stay on the disposed instance.
	/// </summary>
	private void RecreateNotifyIcon()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayAppForm));

		System.Drawing.Icon icon = _notifyIcon.Icon;
		if (icon == null)
			icon = (System.Drawing.Icon)resources.GetObject("notifyIcon.Icon");

		_notifyIcon.Visible = false;
		_notifyIcon.Dispose();
		_notifyIcon = null;

		_notifyIcon = new NotifyIcon(components);
		_notifyIcon.ContextMenuStrip = _contextMenuStrip;
		_notifyIcon.Icon = icon;
		AttachNotifyIconClick();
		_notifyIcon.Visible = true;
		_notifyIcon.BalloonTipClicked += new EventHandler(OnTrayMenuClick);
	}

	private void ShowGreyNotifyIcon(bool autoStart)
	{
		if (_notifyIcon == null)
			_log.Debug(ResourceStrings.Get(-1639318136));

		_notifyIcon.Icon = _greyIcon;
		_notifyIcon.Text = AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639318102);
		_notifyIcon.Visible = true;
		// A balloon click opens the shared context menu directly and does not set clicked.
		_notifyIcon.BalloonTipClicked += new EventHandler(ContextMenuProvider.GetInstance().ShowMenu);
		AttachNotifyIconClick();
	}

	private void AttachNotifyIconClick()
	{
		_notifyIcon.Click += new EventHandler(OnClickNotificationIcon);
	}

	/// <summary>
	/// Safe to call from any thread: off the UI thread the update is queued with BeginInvoke. The
	/// catch then covers only the queuing, so exceptions inside ApplySharingStatus surface on the
	/// UI thread.
	/// </summary>
	public void UpdateSharingStatus(SharingStatus status, HotspotSettings hotspotSettings, bool hotspotIsDHCP, int numOfUsers)
	{
		try
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new SharingStatusCallback(ApplySharingStatus),
					new object[] { status, hotspotSettings, hotspotIsDHCP, numOfUsers });
			}
			else
			{
				ApplySharingStatus(status, hotspotSettings, hotspotIsDHCP, numOfUsers);
			}
		}
		catch (Exception e)
		{
			_log.Error(ResourceStrings.Get(-1639318058), e);
		}
	}

	/// <summary>
	/// Sets the icon and tooltip for the new status, mirrors the text to the main window, and
	/// decides on a balloon. The balloon choice compares against _oldStatus and _isGrey from
	/// earlier calls.
	/// </summary>
	public void ApplySharingStatus(SharingStatus status, HotspotSettings hotspotSettings, bool hotspotIsDHCP, int numOfUsers)
	{
		string balloonTitle = string.Empty;
		string suffix = string.Empty;

		if (_statusUpdateCount <= 12)
		{
			_statusUpdateCount++;
			// With no clicks, updates 1 to 11 change nothing here, update 12 rebuilds the icon,
			// and the count stops at 13. From then on every tooltip and balloon gets the suffix.
			if (_statusUpdateCount == 12 && !clicked)
			{
				_iconRecreated = true;
				RecreateNotifyIcon();
			}
		}

		if (_iconRecreated)
			suffix = ResourceStrings.Get(-1639318032);

		bool sharingMode = false;
		// The menu is marked as sharing only for ad hoc or access-point mode; a null hotspot
		// setting or mode counts as not sharing.
		if (hotspotSettings != null && hotspotSettings.currentAPMode != null)
		{
			if (hotspotSettings.currentAPMode.mode == SharingType.ADHOC
				|| hotspotSettings.currentAPMode.mode == SharingType.ACCESSPOINT)
			{
				sharingMode = true;
			}
		}

		// Each status except Sharing turns the icon grey with its own tooltip. An unlisted status
		// changes no icon and leaves balloonTitle empty.
		switch (status)
		{
			case SharingStatus.ServiceUnavailable:
				balloonTitle = ResourceStrings.Get(-1639318037);
				ShowGreyStatus(AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639318012) + suffix);
				break;
			case SharingStatus.Stopped:
				balloonTitle = ResourceStrings.Get(-1639317901);
				ShowGreyStatus(AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639317863) + suffix);
				break;
			case SharingStatus.Stopping:
				balloonTitle = ResourceStrings.Get(-1639317836);
				ShowGreyStatus(AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639317795) + suffix);
				break;
			case SharingStatus.Starting:
				balloonTitle = ResourceStrings.Get(-1639317817);
				ShowGreyStatus(AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639317780) + suffix);
				break;
			case SharingStatus.Error:
				balloonTitle = ResourceStrings.Get(-1639317738);
				ShowGreyStatus(AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639317711) + suffix);
				break;
			case SharingStatus.Sharing:
				balloonTitle = ResourceStrings.Get(-1639317667);
				string statusText = GetStatusText() + suffix;
				if (_notifyIcon != null)
				{
					string iconName = null;
					// The icon is chosen from DHCP on/off and users present/absent; a negative
					// count matches no case and leaves the icon unchanged.
					if (hotspotIsDHCP && numOfUsers > 0)
						iconName = ResourceStrings.Get(-1639317693);
					else if (hotspotIsDHCP && numOfUsers == 0)
						iconName = ResourceStrings.Get(-1639317624);
					else if (!hotspotIsDHCP && numOfUsers > 0)
						iconName = ResourceStrings.Get(-1639317550);
					else if (!hotspotIsDHCP && numOfUsers == 0)
						iconName = ResourceStrings.Get(-1639350244);

					if (iconName != null)
					{
						System.Drawing.Icon oldIcon = _notifyIcon.Icon;
						_notifyIcon.Icon = new System.Drawing.Icon(typeof(TrayAppForm).Assembly.GetManifestResourceStream(iconName));
						// The grey icon is shared for the form's lifetime, so only other replaced
						// icons are disposed.
						if (oldIcon != null && oldIcon != _greyIcon)
							oldIcon.Dispose();
					}

					SetNotifyIconText(_notifyIcon, statusText);
				}
				if (Controller != null)
					Controller.SetStatusText(statusText);
				ContextMenuProvider.GetInstance().SetSharingActive(sharingMode);
				break;
		}

		// For non-sharing states the main window copies the tooltip just set by ShowGreyStatus.
		if (Controller != null && status != SharingStatus.Sharing)
			Controller.SetStatusText(_notifyIcon.Text);

		if (_notifyIcon != null && AppSettings.GetInstance().showPopups)
		{
			// The "users connected" balloon shows once per grey-to-sharing change: _isGrey is
			// cleared even when the window is visible and no balloon shows. With 0 users the icon
			// stays grey-flagged, so the first joining user triggers it.
			if (status == SharingStatus.Sharing && numOfUsers > 0)
			{
				if (_isGrey)
				{
					if (!Controller.Visible)
					{
						if (numOfUsers == 1)
							_notifyIcon.ShowBalloonTip(1000, ResourceStrings.Get(-1639350181), BuildStatusText(false) + suffix, ToolTipIcon.Info);
						else
							_notifyIcon.ShowBalloonTip(1000, numOfUsers + ResourceStrings.Get(-1639350147), BuildStatusText(false) + suffix, ToolTipIcon.Info);
					}
					_isGrey = false;
					_welcomeTipPending = false;
				}
			}
			else if (status != _oldStatus && !Controller.Visible)
			{
				if (status == SharingStatus.Sharing)
					_notifyIcon.ShowBalloonTip(1000, balloonTitle, BuildStatusText(false) + suffix, ToolTipIcon.Info);
				else
					_notifyIcon.ShowBalloonTip(1000, balloonTitle, ResourceStrings.Get(-1639350127) + AppConfig.GetTheme().NameShort, ToolTipIcon.Info);
				_welcomeTipPending = false;
			}
		}

		// Updated last so the next call compares against this status.
		_oldStatus = status;
	}

	private void ShowGreyStatus(string statusText)
	{
		if (_notifyIcon != null)
		{
			System.Drawing.Icon oldIcon = _notifyIcon.Icon;
			_notifyIcon.Icon = _greyIcon;
			if (oldIcon != null && oldIcon != _greyIcon)
				oldIcon.Dispose();
			SetNotifyIconText(_notifyIcon, statusText);
		}
		// Re-arms the "users connected" balloon for the next time sharing has users.
		_isGrey = true;
		ContextMenuProvider.GetInstance().SetSharingActive(false);
	}

	/// <summary>
	/// Shows the welcome balloon at most once, and only if no status balloon has been shown before,
	/// the window is hidden, and no balloon title has been set yet.
	/// </summary>
	public void ShowWelcomeTip()
	{
		if (Controller == null || _notifyIcon == null)
			return;

		if (_welcomeTipPending && !Controller.Visible)
		{
			string title = _notifyIcon.BalloonTipTitle;
			if (title == null || title.Equals(string.Empty))
			{
				ShowBalloon(1000, AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639350140), ResourceStrings.Get(-1639350056), ToolTipIcon.Info);
				_welcomeTipPending = false;
			}
		}
	}

	private string GetStatusText()
	{
		return BuildStatusText(true);
	}

	/// <summary>
	/// Builds the tooltip text within a 127-character budget. The fixed parts, uptime, client
	/// count, host name and IP are subtracted first, and the upstream interface name gets what is
	/// left. The budget always counts clients and uptime, even when withDetails is false and they
	/// are left out.
	/// </summary>
	private string BuildStatusText(bool withDetails)
	{
		var info = Controller.GetConnectionInfo();
		if (info == null)
			return AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639350035);

		string ellipsis = ResourceStrings.Get(-1639363952);
		int remaining = 127;
		string header = AppConfig.GetTheme().NameShort + ResourceStrings.Get(-1639349990);
		string upstream = ResourceStrings.Get(-1639350006);
		string host = ResourceStrings.Get(-1639362423);
		string clients = string.Empty;
		string uptime = ResourceStrings.Get(-1639349958);
		remaining -= header.Length + (upstream.Length + 1) + (host.Length + 1) + clients.Length + uptime.Length;

		TimeSpan upTime = new TimeSpan(info.upTime);
		// Calling this has a side effect: during a roughly 18-second window after 20 minutes of
		// uptime, edition 2 shows the "Manage Connection" popup. Every call inside that window
		// shows it again.
		if (upTime.TotalMinutes > 20 && upTime.TotalMinutes < 20.3
			&& FeatureFlags2.GetInstance().GetEdition() == 2
			&& !FeatureFlags.DisableManagePopup)
		{
			Controller.ShowPopup("Manage Connection", null, null);
		}

		string upTimeText;
		// Days are folded into hours, e.g. 1 day 3 hours gives 27 hours. Under 100 hours this uses
		// the same format as 10 or more plain hours.
		if (upTime.Days > 0)
		{
			int hours = upTime.Days * 24 + upTime.Hours;
			string format = hours < 100 ? ResourceStrings.Get(-1639364278) : ResourceStrings.Get(-1639349973);
			upTimeText = string.Format(format, hours, upTime.Minutes, upTime.Seconds);
		}
		else if (upTime.Hours >= 10)
			upTimeText = string.Format(ResourceStrings.Get(-1639364278), upTime.Hours, upTime.Minutes, upTime.Seconds);
		else if (upTime.Hours != 0)
			upTimeText = string.Format(ResourceStrings.Get(-1639349887), upTime.Hours, upTime.Minutes, upTime.Seconds);
		else if (upTime.Minutes >= 10)
			upTimeText = string.Format(ResourceStrings.Get(-1639349861), upTime.Minutes, upTime.Seconds);
		else if (upTime.Minutes != 0)
			upTimeText = string.Format(ResourceStrings.Get(-1639349899), upTime.Minutes, upTime.Seconds);
		else if (upTime.Seconds >= 10)
			upTimeText = string.Format(ResourceStrings.Get(-1639349945), upTime.Seconds);
		else
			upTimeText = string.Format(ResourceStrings.Get(-1639349943), upTime.Seconds);

		remaining -= upTimeText.Length;
		uptime += upTimeText;

		int clientCount = Controller.GetClientCount();
		// Any count other than 1, including 0, uses the first suffix.
		if (clientCount != 1)
			clients = clientCount + ResourceStrings.Get(-1639349841);
		else
			clients = clientCount + ResourceStrings.Get(-1639349815);
		remaining -= clients.Length;

		string hostName = info.hostName ?? string.Empty;
		// Host names longer than 15 characters become their first 12 characters plus the ellipsis,
		// e.g. 20 characters become 12 plus ellipsis.
		if (hostName.Length > 15)
			hostName = hostName.Substring(0, 12) + ellipsis;
		remaining -= hostName.Length;
		host = hostName + host;

		remaining -= info.ip.Length;
		host = host + info.ip + ResourceStrings.Get(-1639325959);

		if (info.upstreamInterface != null && info.upstreamInterface.Name != null)
		{
			string interfaceName = info.upstreamInterface.Name;
			// If less room is left than the interface name needs, the name is cut to remaining - 3
			// characters (none when less than 3 are left) plus the ellipsis.
			if (interfaceName.Length > remaining)
				interfaceName = interfaceName.Substring(0, Math.Max(0, remaining - 3)) + ellipsis;
			upstream = upstream + interfaceName + "\n";
		}

		// Balloons pass false and get only the header, upstream and host lines; the tooltip passes
		// true and also gets clients and uptime.
		if (withDetails)
			return header + upstream + host + clients + uptime;

		return header + upstream + host;
	}

	private void SetNotifyIconText(NotifyIcon icon, string text)
	{
		// Text of 128 characters or more is cut to 124 characters plus the ellipsis, e.g. 130
		// characters become 124 plus the ellipsis.
		if (text.Length >= 128)
			text = text.Substring(0, 124) + ResourceStrings.Get(-1639363952);

		Type iconType = typeof(NotifyIcon);
		BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
		// The tooltip text is written into NotifyIcon's non-public fields through reflection, so
		// the public Text property's length check is skipped; the field and method names come from
		// ResourceStrings. Where the framework has no such member (Mono's NotifyIcon), the public
		// Text takes the text, cut to the 63 characters it accepts.
		FieldInfo textField = iconType.GetField(ResourceStrings.Get(-1639349776), hidden);
		if (textField == null) { icon.Text = text.Length > 63 ? text.Substring(0, 63) : text; return; }
		textField.SetValue(icon, text);
		// A non-public boolean field, also named by a ResourceStrings entry, decides whether the
		// non-public method is called with true to apply the new text.
		if ((bool)iconType.GetField(ResourceStrings.Get(-1639349779), hidden).GetValue(icon))
		{
			MethodInfo update = iconType.GetMethod(ResourceStrings.Get(-1639349735), hidden);
			update.Invoke(icon, new object[] { true });
		}
	}

	/// <summary>
	/// Any mouse button sets clicked and stores the position in ClickX and ClickY; only the left
	/// button toggles the main window.
	/// </summary>
	private void OnClickNotificationIcon(object sender, System.EventArgs e)
	{
		clicked = true;
		MouseEventArgs mouse = (MouseEventArgs)e;
		ClickX = mouse.X;
		ClickY = mouse.Y;
		if (mouse.Button == MouseButtons.Left)
			Controller.ToggleWindow();
	}

	/// <summary>
	/// Runs on the watcher's thread. It tries to delete Update.flag up to three times: two failures
	/// each wait 500 ms, and a third failure gives up. The app then exits either way.
	/// </summary>
	public static void OnControlFileCreated(object sender, FileSystemEventArgs e)
	{
		_log.Debug(ResourceStrings.Get(-1639349752));
		try
		{
			int attempts = 0;
			while (true)
			{
				try
				{
					System.IO.File.Delete(Directories.Control + "Update.flag");
					break;
				}
				catch (Exception)
				{
					attempts++;
					if (attempts > 2)
						break;
					Thread.Sleep(500);
				}
			}
			// The watcher's thread hands the exit to the UI thread, and any exception during exit
			// is swallowed.
			Ixledor.ui.UiThread.Run(delegate { _instance.ExitApplication(false); });
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Only top-level menu items are changed; separators and other item types are skipped.
	/// </summary>
	public void SetMenuDropDownDirection(ToolStripDropDownDirection direction)
	{
		foreach (ToolStripItem item in _contextMenuStrip.Items)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if (menuItem != null)
				menuItem.DropDownDirection = direction;
		}
	}

	internal ContextMenuStrip GetTrayMenu()
	{
		return _contextMenuStrip;
	}

	/// <summary>
	/// Every balloon through this method is suppressed when popups are turned off in settings.
	/// </summary>
	internal void ShowBalloon(int timeout, string title, string text, ToolTipIcon icon)
	{
		if (AppSettings.GetInstance().showPopups)
			_notifyIcon.ShowBalloonTip(timeout, title, text, icon);
	}

	private void TrayAppForm_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Matches HandleConnectToServer so it can be passed to BeginInvoke.
	/// </summary>
	private delegate void IntCallback(int value);

	public delegate void SharingStatusCallback(SharingStatus status, HotspotSettings hotspotSettings, bool hotspotIsDHCP, int numOfUsers);
}
