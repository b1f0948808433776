using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using static Ixledor.ServiceComms.IxledorNOWServiceClient;
using log4net;
using Scannify;

/// <summary>
/// The main window: hosts the hotspot settings screen and the device list, keeps the service
/// state and feeds both from the service, which it polls over WCF.
/// </summary>
internal sealed class ConnectionManager : Form
{
	public enum ServiceState { STOPPED, RUNNING, MODIFIED, FAILED, STARTING, STOPPING, INITIALIZING, RELOADING, BUSY, SERVICE_MISSING }

	/// <summary>Connection details shown in the tray tooltip.</summary>
	internal sealed class ConnectionInfo
	{
		public string hostName;
		public string ip;
		public long upTime;
		public InterfaceData upstreamInterface;
	}

	private static readonly ILog Log = LogManager.GetLogger(typeof(ConnectionManager));
	private static ConnectionManager instance;
	/// <summary>
	/// Set by callers during a start or stop, so polls do not overwrite the state shown meanwhile;
	/// SetState clears it on a settled state.
	/// </summary>
	private static volatile bool busy;
	public static volatile bool ShareNowWorking = true;
	public static int PollMilliseconds = 2000;

	private readonly TrayAppForm tray;
	private readonly HotspotSettingsControl settingsControl;
	private readonly CategoryPanel devicePanel;
	private readonly Label statusLabel;
	private ServiceState state = ServiceState.INITIALIZING;
	private SharingStatus sharingStatus = SharingStatus.ServiceUnavailable;
	private IxledorNOWClientData[] clients = new IxledorNOWClientData[0];
	private string interfaceKey;
	private bool settingsShown;
	private DateTime sharingSince;
	private bool closing;

	public IxledorState Status = new IxledorState { interfaceList = new InterfaceData[0] };
	public bool UserInitiated;

	public ConnectionManager(TrayAppForm tray, bool autoStart, FeatureFlags2 licensing)
	{
		// Instance returns the window built last.
		instance = this;
		ShareNowWorking = true;
		this.tray = tray;
		Text = AppConfig.GetTheme().NameShort;
		ClientSize = new Size(590, 440);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		StartPosition = FormStartPosition.CenterScreen;
		settingsControl = new HotspotSettingsControl { Dock = DockStyle.Left, Width = 320 };
		devicePanel = new CategoryPanel { Dock = DockStyle.Fill, AutoScroll = true };
		statusLabel = new Label { Dock = DockStyle.Bottom, Height = 36, BorderStyle = BorderStyle.Fixed3D };
		Controls.Add(devicePanel);
		Controls.Add(settingsControl);
		Controls.Add(statusLabel);
		// The handle exists before the poll thread starts, so InvokeRequired and BeginInvoke work
		// while the window has never been shown.
		CreateHandle();
		new Thread(PollService) { IsBackground = true, Name = "ServicePoll" }.Start();
	}

	public static ConnectionManager Instance() { return instance; }
	public static bool IsBusy() { return busy; }
	public static void SetBusy(bool value) { busy = value; }

	/// <summary>
	/// Paused counts as running; any unlisted status counts as stopped, or as failed when refused
	/// is set.
	/// </summary>
	public static ServiceState ToServiceState(SharingStatus status, bool refused)
	{
		switch (status)
		{
			case SharingStatus.Sharing:
			case SharingStatus.Paused: return ServiceState.RUNNING;
			case SharingStatus.Starting: return ServiceState.STARTING;
			case SharingStatus.Stopping: return ServiceState.STOPPING;
			case SharingStatus.Restarting: return ServiceState.RELOADING;
			case SharingStatus.ServiceUnavailable: return ServiceState.SERVICE_MISSING;
			case SharingStatus.Error: return ServiceState.FAILED;
			default: return refused ? ServiceState.FAILED : ServiceState.STOPPED;
		}
	}

	/// <summary>
	/// Runs the action on the window's thread; after disposal it is dropped.
	/// </summary>
	private void OnUi(MethodInvoker action)
	{
		if (IsDisposed) return;
		if (InvokeRequired) BeginInvoke(action); else action();
	}

	/// <summary>
	/// Polls every PollMilliseconds until ShareNowWorking goes false or Shutdown runs; a failed
	/// call passes nulls, which Apply shows as the service missing.
	/// </summary>
	private void PollService()
	{
		while (ShareNowWorking && !closing)
		{
			IxledorState st = null;
			IxledorNOWClientData[] list = null;
			try
			{
				IxledorWCFClient client = new IxledorWCFClient();
				st = client.GetIxledorState();
				list = client.GetClients();
			}
			catch (Exception e)
			{
				Log.Debug("Service not reachable: " + e.Message);
			}
			try { OnUi(delegate { Apply(st, list); }); } catch (Exception e) { Log.Error("Status update failed", e); }
			Thread.Sleep(PollMilliseconds);
		}
	}

	/// <summary>Passes one answer of the service (null: unreachable) to the screens and the tray.</summary>
	private void Apply(IxledorState st, IxledorNOWClientData[] list)
	{
		if (st == null)
		{
			settingsShown = false;
			if (!busy) SetState(ServiceState.SERVICE_MISSING);
			SetSharingStatus(SharingStatus.ServiceUnavailable);
			return;
		}
		Status = st;
		if (st.interfaceList == null) st.interfaceList = new InterfaceData[0];
		ServiceState newState = ToServiceState(st.status, false);
		// sharingSince marks the switch into sharing; it is not reset while sharing or paused, so
		// the uptime spans pauses.
		if (newState == ServiceState.RUNNING && sharingStatus != SharingStatus.Sharing && sharingStatus != SharingStatus.Paused)
			sharingSince = DateTime.Now;
		string key = string.Empty;
		// One entry of GUID, state and internet flag per interface, so the list goes to the screen
		// again only when one of these changes.
		foreach (InterfaceData i in st.interfaceList) key += i.Guid + i.State + i.hasInternet + ";";
		bool settled = newState == ServiceState.RUNNING || newState == ServiceState.STOPPED;
		if (!settingsShown || (settled && newState != state && state != ServiceState.MODIFIED))
		{
			// Settings go to the screen on first contact and after each start/stop, never while the user edits.
			settingsControl.SetSettings(st.data ?? new HotspotSettings());
			settingsControl.SetInterfaces(st.interfaceList);
			interfaceKey = key;
			settingsShown = true;
		}
		else if (key != interfaceKey)
		{
			settingsControl.SetInterfaces(st.interfaceList);
			interfaceKey = key;
		}
		// A RUNNING answer does not replace MODIFIED (the user's edits), and STOPPED does not
		// replace FAILED, so the failure stays shown.
		if (!busy && !(state == ServiceState.MODIFIED && newState == ServiceState.RUNNING) && !(state == ServiceState.FAILED && newState == ServiceState.STOPPED))
			SetState(newState);
		UpdateDevices(list ?? new IxledorNOWClientData[0]);
		SetSharingStatus(st.status);
	}

	private void UpdateDevices(IxledorNOWClientData[] list)
	{
		// Devices of the last round that are no longer connected go to the panel once more with
		// their old data.
		foreach (IxledorNOWClientData old in clients)
		{
			IxledorNOWClientData now = Array.Find(list, c => c.MacString == old.MacString && c.state == ClientState.Connected);
			if (now == null)
				devicePanel.UpdateClientData(old);
		}
		List<IxledorNOWClientData> connected = new List<IxledorNOWClientData>();
		foreach (IxledorNOWClientData c in list)
		{
			// Only connected devices with a MAC are kept; GetClientCount gives their number.
			if (c.state != ClientState.Connected || c.MacString == null) continue;
			connected.Add(c);
			devicePanel.AddOrUpdateDevice(c, new BaseServiceData(CategoryServiceData.WIFI, string.IsNullOrEmpty(c.Name) ? c.MacString : c.Name));
		}
		clients = connected.ToArray();
	}

	public ServiceState GetState() { return state; }

	public void SetState(ServiceState newState)
	{
		state = newState;
		// A settled state ends the busy phase.
		if (newState == ServiceState.RUNNING || newState == ServiceState.STOPPED || newState == ServiceState.FAILED || newState == ServiceState.MODIFIED)
			busy = false;
		OnUi(delegate
		{
			settingsControl.OnServiceStateChanged(newState);
			RefreshMenu();
			// The service's last error is shown only for a failure after the user's own action,
			// and only once.
			if (newState == ServiceState.FAILED && UserInitiated)
			{
				UserInitiated = false;
				ShowLastError();
			}
		});
	}

	private void ShowLastError()
	{
		try
		{
			Ixledor.Errors error = new IxledorWCFClient().GetLastError();
			if (error != null && error.errorText != null)
				Ixledor.ui.Exceptions.ShowError(error, AppConfig.GetTheme().NameShort, Log);
		}
		catch (Exception e)
		{
			Log.Error("No error from service", e);
		}
	}

	public void SetSharingStatus(SharingStatus status)
	{
		// The tray gets NotSharing as Stopped and Paused as Sharing.
		if (status == SharingStatus.NotSharing) status = SharingStatus.Stopped;
		if (status == SharingStatus.Paused) status = SharingStatus.Sharing;
		sharingStatus = status;
		if (tray != null)
			tray.UpdateSharingStatus(status, Status.data, true, GetClientCount());
	}

	public void RefreshMenu()
	{
		OnUi(delegate { ContextMenuProvider.GetInstance().SetSharingActive(state == ServiceState.RUNNING || state == ServiceState.MODIFIED); });
	}

	public int GetClientCount() { return clients.Length; }

	public ConnectionInfo GetConnectionInfo()
	{
		if (sharingStatus != SharingStatus.Sharing || Status.data == null)
			return null;
		// upTime is in ticks of 100 ns: 90 seconds of sharing gives 900,000,000.
		ConnectionInfo info = new ConnectionInfo { hostName = Dns.GetHostName(), ip = string.Empty, upTime = (DateTime.Now - sharingSince).Ticks };
		foreach (InterfaceData i in Status.interfaceList)
		{
			// ip stays empty when no interface matches the access point's GUID or it has no
			// address.
			if (Ixledor.Library.Comparators.CompareGuidStrings(i.Guid, Status.data.currentAPGuid) && i.Ip != null) info.ip = i.Ip;
			if (Ixledor.Library.Comparators.CompareGuidStrings(i.Guid, Status.data.internetGuid)) info.upstreamInterface = i;
		}
		return info;
	}

	public void SetStatusText(string text) { OnUi(delegate { statusLabel.Text = text; }); }

	public void ShowMainWindow()
	{
		OnUi(delegate
		{
			Show();
			WindowState = FormWindowState.Normal;
			Activate();
		});
	}

	public void ToggleWindow()
	{
		if (Visible) Hide(); else ShowMainWindow();
	}

	/// <summary>Shows the named screen: without a text it is the main window, with one a tray balloon.</summary>
	public void ShowPopup(string name, string text, string extra)
	{
		if (string.IsNullOrEmpty(text))
			ShowMainWindow();
		else
			ShowBalloon(text, name, extra);
	}

	public void ShowBalloon(string text, string title, string extra)
	{
		OnUi(delegate { if (tray != null) tray.ShowBalloon(3000, title ?? AppConfig.GetTheme().NameShort, text + extra, ToolTipIcon.Info); });
	}

	public void ShowFirstUseScreenIfRequired(string name, string title, string text, int daysInstalled)
	{
		ShowBalloon(text, title, null);
	}

	/// <summary>An entry's labels changed: its list is sorted again.</summary>
	public void EntryLabelsChanged(DeviceEntry entry)
	{
		Ixledor.UiElements.ListPanel list = entry.Parent as Ixledor.UiElements.ListPanel;
		if (list != null) list.Update(entry);
	}

	public void Shutdown()
	{
		// Ends the poll loop and lets OnFormClosing really close the window.
		closing = true;
		OnUi(delegate { Close(); });
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		// The settings screen loads its controls when first shown; the next answer of the service fills them again.
		if (Visible) settingsShown = false;
		base.OnVisibleChanged(e);
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		// Closing the window only hides it; the program ends from the tray menu or Quit.flag.
		if (!closing && ShareNowWorking && e.CloseReason == CloseReason.UserClosing)
		{
			e.Cancel = true;
			Hide();
		}
		base.OnFormClosing(e);
	}
}
