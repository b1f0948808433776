/*
 * Hosts the hotspot settings form and drives start, stop and reload of the background service from
 * it. The service pushes its state through SetSettings and SetInterfaces. RefreshView then
 * rebuilds the adapter, mode and uplink boxes and runs the five validators, which fill the red
 * labels, icons and tooltips. Each edit fires a change handler that reruns the affected validators
 * and checkStopAllowance; that method compares the form against hotspotSettings to move
 * ConnectionManager between RUNNING and MODIFIED. bt_start_Click validates, copies the form into
 * hotspotSettings and starts a worker thread. The worker runs WarnAndExecute, which shows the
 * warnings and calls ExecuteStateChange. OnServiceStateChanged enables or disables the controls to
 * match the ConnectionManager state.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;

using log4net;

using NdisapiSpace;

using Ixledor.Library;
using Ixledor.ServiceComms;
using Ixledor.UiElements;
using Ixledor.UiElements.vbAccelerator.Components.Controls;
using Ixledor.BuildProps;
using Ixledor.Branding;
using Ixledor.Plugin.Settings;

internal sealed class HotspotSettingsControl:UserControl {
	#region PInvokes
	[System.Runtime.InteropServices.DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);
	#endregion //PInvokes

	#region vars
	private static readonly ILog log=LogManager.GetLogger(typeof(HotspotSettingsControl));
	/// <summary>
	/// Static, so its value is shared by every instance of the control. SetInterfaces sets it to
	/// true for an empty interface array and false for a non-empty one, and leaves it unchanged
	/// when given null. bt_start_Click and start_validateInternetConnection read it.
	/// </summary>
	public static bool NoInterfaces=false;
	/// <summary>
	/// start_validateInternetConnection writes this whenever an interface entry is checked for
	/// internet access. WarnAndExecute reads it to decide whether to show the no-internet warning
	/// before a start or reload.
	/// </summary>
	public bool InternetReachable=true;
	/// <summary>
	/// Holds the settings last received from the service through SetSettings. bt_start_Click
	/// overwrites its fields with the form values just before a start or reload. The validators and
	/// checkStopAllowance compare the form against it, so it is the baseline for "modified".
	/// </summary>
	private IxledorNOWServiceClient.HotspotSettings hotspotSettings;
	/// <summary>
	/// Holds the interface list last pushed by SetInterfaces. RefreshView passes it to setAdapters
	/// and setInternetConnections, which build both combo boxes from it.
	/// </summary>
	private IxledorNOWServiceClient.InterfaceData[] interfaceDatas;
	/// <summary>
	/// Created on first use and reused, so every downstream dialog gets the same delegate instance,
	/// which points at OnPluginSettingsApplied.
	/// </summary>
	private SettingsDialog.SettingsAppliedHandler downstreamHandler;
	/// <summary>
	/// Same as downstreamHandler, for the uplink plugin dialog; both end in
	/// OnPluginSettingsApplied.
	/// </summary>
	private SettingsDialog.SettingsAppliedHandler upstreamHandler;
	private System.ComponentModel.IContainer components;
	private TableLayoutPanel tlp_body;
	private Button bt_start;
	private TableLayoutPanel tlp_settings;
	private ImagedComboBox icb_primary_connection;
	private ExtensionedTextBox tb_password;
	private ExtensionedTextBox tb_ssid;
	private FlowLayoutPanel flowLayoutPanel1;
	private Label l_ssid;
	private ErrorBox i_ssid_error;
	private ErrorBox i_ssid_warning;
	private Label l_s_error;
	private FlowLayoutPanel flowLayoutPanel2;
	private Label l_password;
	private ErrorBox i_password_error;
	private Label l_p_error;
	private TableLayoutPanel tableLayoutPanel1;
	private FlowLayoutPanel flowLayoutPanel5;
	private Label l_internet;
	private ErrorBox i_internet_error;
	private ErrorBox i_internet_warning;
	private Label l_internet_error;
	private FlowLayoutPanel flowLayoutPanel6;
	private PictureBox pb_logo;
	private Label l_adapter_settings;
	private TableLayoutPanel tlp_adapter_settings;
	private ImagedComboBox cbMode;
	private ImagedComboBox icb_secondary_connection;
	private ToolTip toolTip1;
	private CollapsiblePanel cb_hotspot_settings;
	private FlowLayoutPanel flowLayoutPanel7;
	private Label l_mode;
	private ErrorBox i_mode_error;
	private FlowLayoutPanel flowLayoutPanel4;
	private Label l_adapter;
	private ErrorBox i_adapter_error;
	private ErrorBox i_adapter_warning;
	private Label l_adapter_error;
	private ImageList imgl_state;
	private Button bt_down_plugin;
	private Button bt_up_plugin;
	private Label l_mode_error;
	#endregion vars

	#region Constructor
	public HotspotSettingsControl() {
		InitializeComponent();
		AdaptToBranding();

		// The four images go in at indices 0 to 3 in this order. The GetIconIndex overloads return
		// indices into this list, so reordering these lines changes the icon every combo item
		// shows.
		Assembly asm=Assembly.GetExecutingAssembly();
		imgl_state.Images.Add(new Bitmap(asm.GetManifestResourceStream("Ixledor.res.img.ok.bmp")));
		imgl_state.Images.Add(new Bitmap(asm.GetManifestResourceStream("Ixledor.res.img.warning.bmp")));
		imgl_state.Images.Add(new Bitmap(asm.GetManifestResourceStream("Ixledor.res.img.errorGL.ico")));
		imgl_state.Images.Add(new Bitmap(asm.GetManifestResourceStream("Ixledor.res.img.info.bmp")));

		// The saved open or closed state is restored only when a value exists; otherwise the
		// designer default Open=true stays. The Opened handler is attached after the restore, so
		// the restore itself is never written back through cb_hotspot_settings_Opened.
		if(AppSettings.GetInstance().cboxStates.ContainsKey("hotspotSettings")) {
			cb_hotspot_settings.Open=AppSettings.GetInstance().cboxStates["hotspotSettings"];
		}
		cb_hotspot_settings.Opened+=new CollapsibleBox.OpenedHandler(cb_hotspot_settings_Opened);
	}
	#endregion //Constructor

	/// <summary>
	/// Statusspeicher für den "Ausklapp"-Zustand der Einstellungen
	/// </summary>
	/// <param name="o_sender"></param>
	/// <param name="b_open"></param>
	private void cb_hotspot_settings_Opened(CollapsibleBox o_sender, bool b_open) {
		// Each toggle is written and saved immediately, so the state survives even if the
		// application ends without a regular shutdown.
		AppSettings.GetInstance().cboxStates["hotspotSettings"]=b_open;
		AppSettings.Save();
	}

	#region Form-Styling
	/// <summary>
	/// Styling nach Vorgabe Theme
	/// </summary>
	private void AdaptToBranding() {
		// Runs after InitializeComponent, so these theme colors and the logo replace the designer
		// defaults.
		Theme theme=AppConfig.GetTheme();
		cb_hotspot_settings.BackColor=theme.ColorBackMediumDark;
		l_adapter_settings.ForeColor=theme.ColorFontDark;
		l_mode.ForeColor=theme.ColorFontDark;
		l_adapter.ForeColor=theme.ColorFontDark;
		pb_logo.Image=theme.LogoBox;
		tb_password.BorderColor=theme.ColorSettingBorder;
		tb_ssid.BorderColor=theme.ColorSettingBorder;
		icb_primary_connection.BorderColor=theme.ColorSettingBorder;
		icb_secondary_connection.BorderColor=theme.ColorSettingBorder;
		cbMode.BorderColor=theme.ColorSettingBorder;
		bt_start.BackColor=theme.ColorButton;
		bt_up_plugin.BackColor=theme.ColorButton;
	}

	/// <summary>
	/// Setzt das Admin-Schild für den "Starten"-Button
	/// </summary>
	/// <param name="btn">Button</param>
	/// <param name="enabled">Enabled</param>
	public static void SetButtonShield(Button btn, bool enabled) {
		// The native button draws the elevation shield only with FlatStyle.System, so the style is
		// switched before the message is sent.
		btn.FlatStyle=FlatStyle.System;
		// A cast of -1 to uint gives 0xFFFFFFFF, which is sent as lParam for "show"; 0 hides the
		// shield.
		SendMessage(btn.Handle, 0x160C, 0, (uint)(enabled ? -1 : 0));
	}

	/// <summary>
	/// Prüft, ob der Benutzer Administrator ist
	/// </summary>
	private bool IsAdministrator() {
		// OnServiceStateChanged uses this to show the shield on the start button in
		// SERVICE_MISSING only when the current Windows user is not in the built-in Administrators
		// role.
		WindowsIdentity identity=WindowsIdentity.GetCurrent();
		WindowsPrincipal principal=new WindowsPrincipal(identity);
		return principal.IsInRole(WindowsBuiltInRole.Administrator);
	}

	/// <summary>
	/// Zeichnet die Linie um die Comboboxen
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">Parameter</param>
	private void HotspotSettingsControl_Paint(object sender, PaintEventArgs e) {
		// Draws a 2-pixel black frame on each of the three combo boxes. It goes through each box's
		// own Graphics object, and the using blocks release every Graphics and Pen after drawing.
		using(Graphics g=icb_secondary_connection.CreateGraphics())
		using(Pen p=new Pen(Brushes.Black, 2)) {
			g.DrawRectangle(p, icb_secondary_connection.ClientRectangle);
		}

		using(Graphics g1=icb_primary_connection.CreateGraphics())
		using(Pen p1=new Pen(Brushes.Black, 2)) {
			g1.DrawRectangle(p1, icb_primary_connection.ClientRectangle);
		}

		using(Graphics g2=cbMode.CreateGraphics())
		using(Pen p2=new Pen(Brushes.Black, 2)) {
			g2.DrawRectangle(p2, cbMode.ClientRectangle);
		}
	}
	#endregion Form-Styling

	#region Form-Interaction

	/// <summary>
	/// HotspotModus wählen Menü öffnen
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">Parameter</param>
	private void pb_logo_Click(object sender, EventArgs e) {
		// The cursor position is converted into pb_logo coordinates because Show expects a point
		// relative to that control. The menu is assigned in HotspotSettingsControl_Load, so it
		// exists only after Load has run.
		this.pb_logo.ContextMenuStrip.Show(this.pb_logo, this.pb_logo.PointToClient(Cursor.Position));
	}

	/// <summary>
	/// Deklariert Inhalte des ConnectTo-Comboboxen
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">Parameter</param>
	private void HotspotSettingsControl_Load(object sender, EventArgs e) {
		// In the designer no service, settings or feature flags are available, so all setup below
		// is skipped.
		if(DesignMode) {
			return;
		}

		//ICB items connect to
		ImagedComboBoxItem item=new ImagedComboBoxItem();
		// Fixed entries carry Tag=null. The rest of the class uses the null Tag to tell them apart
		// from interface entries, whose Tag is an InterfaceData.
		item.Text="Runs without WiFi";
		item.Tag=null;
		icb_primary_connection.Items.Add(item);

		item=new ImagedComboBoxItem();
		item.Text=GetHotspotModusString();
		item.Tag=null;
		icb_primary_connection.Items.Add(item);

		// Index 1 is the hotspot-without-internet entry added just above, so it is preselected
		// until setInternetConnections picks the saved uplink.
		icb_primary_connection.SelectedIndex=1;

		// Empty placeholders, so hotspotSettings and interfaceDatas are never null before the
		// service pushes data through SetSettings and SetInterfaces.
		hotspotSettings=new IxledorNOWServiceClient.HotspotSettings();
		interfaceDatas=new IxledorNOWServiceClient.InterfaceData[0];

		// Without feature 4, the SSID box gets a fixed extension, placed in front of the typed
		// text. A theme extension replaces the default only if it has at least 5 characters, and a
		// trailing '-' is added when missing. For example, "Brand" becomes "Brand-", while "Ab" is
		// too short and "_NoProxyEl" stays.
		if(!FeatureFlags2.GetInstance().IsFeatureAvailable(4)) {
			string extension="_NoProxyEl";
			if(!string.IsNullOrEmpty(AppConfig.GetTheme().SsidExtension)&&AppConfig.GetTheme().SsidExtension.Length>=5) {
				extension=AppConfig.GetTheme().SsidExtension;
				if(extension[extension.Length-1]!='-') {
					extension+='-';
				}
			}
			tb_ssid.SetExtension(extension);
			tb_ssid.SetPrepend(true);
		}

		toolTip1.SetToolTip(bt_start, "The next reboots are not yet applicable and Ixledor Hotspot will reload after stopped");
		// A fresh menu is built on each Load; pb_logo_Click shows it.
		pb_logo.ContextMenuStrip=ContextMenuProvider.CreateMenu();
	}

	/// <summary>
	/// Event-Handler für SSID-Änderungen
	/// </summary>
	private void tb_ssid_TextChanged(object sender, EventArgs e) {
		ssidChanged();
	}

	/// <summary>
	/// Event-Handler für Passwort-Änderungen
	/// </summary>
	private void tb_password_TextChanged(object sender, EventArgs e) {
		passwordChanged();
	}

	/// <summary>
	/// Event-Handler für Adapter-Auswahl
	/// </summary>
	private void icb_secondary_connection_SelectedIndexChanged(object sender, EventArgs e) {
		// The adapter is validated first. updateDownPluginButton then reads the same selection to
		// decide whether the downstream plugin button appears.
		adapterChanged();
		updateDownPluginButton();
	}

	/// <summary>
	/// Event-Handler für Internetverbindungs-Auswahl
	/// </summary>
	private void icb_primary_connection_SelectedIndexChanged(object sender, EventArgs e) {
		// internetConnectionChanged validates the new uplink and updates the stop and reload
		// state. updateUpPluginButton then shows the plugin button only for an interface with
		// upstream settings.
		internetConnectionChanged();
		updateUpPluginButton();
	}

	/// <summary>
	/// Event-Handler für Mode-Auswahl
	/// </summary>
	/// <param name="sender">Auslöser</param>
	/// <param name="e">Event-Parameter</param>
	private void cbMode_SelectedIndexChanged(object sender, EventArgs e) {
		// The enable states come first because start_validateSSID does nothing while tb_ssid is
		// disabled. Password and internet are then revalidated because the password rules depend
		// on the encryption and the uplink-equals-downlink check depends on the mode.
		setSSIDEnabled();
		setPasswordEnabled();
		modeChanged();
		passwordChanged();
		internetConnectionChanged();
	}

	/// <summary>
	/// Zeigt das Passwort im Klartext, solange das Feld den Fokus hat
	/// </summary>
	private void tb_password_Enter(object sender, EventArgs e) {
		Console.WriteLine(ResourceStrings.GetString(-1639329020));
		// '\0' turns off masking, so the text is readable while the box has focus;
		// tb_password_Leave puts the mask back.
		tb_password.PasswordChar='\0';
	}

	/// <summary>
	/// Verbirgt das Passwort beim Verlassen des Feldes
	/// </summary>
	private void tb_password_Leave(object sender, EventArgs e) {
		Console.WriteLine(ResourceStrings.GetString(-1639328981));
		tb_password.PasswordChar='•';
		// Leaving the box reruns the password and SSID validation, just as a text change does.
		tb_password_TextChanged(sender, e);
	}

	/// <summary>
	/// Öffnet die Pluginseinstellungen im vorgabegemäßen Popup
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">Parameter</param>
	private void bt_up_plugin_Click(object sender, EventArgs e) {
		// Works only when the selected uplink entry is a real interface; the fixed entries have no
		// Tag and are ignored.
		if(icb_primary_connection.SelectedItem!=null) {
			ImagedComboBoxItem item=icb_primary_connection.SelectedItem;
			if(item!=null&&item.Tag!=null&&item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData i_interface=(IxledorNOWServiceClient.InterfaceData)item.Tag;

				// The dialog edits the interface's own upstreamSettings array. The title is the
				// uplink label text followed by a resource suffix.
				SettingsDialog frm=new SettingsDialog(l_internet.Text+ResourceStrings.GetString(-1639328930), i_interface.Guid, i_interface.upstreamSettings);
				if(upstreamHandler==null) {
					upstreamHandler=new SettingsDialog.SettingsAppliedHandler(OnPluginSettingsApplied);
				}
				frm.AddAppliedHandler(upstreamHandler);

				// The form is first placed at the cursor and shown, so that its size is known. It
				// is then moved so its bottom-right corner sits at the cursor. For example, with
				// the cursor at (800,600) and a 300x200 dialog, it ends at (500,400).
				frm.Location=Control.MousePosition;
				frm.Show();
				Point p=new Point(Control.MousePosition.X, Control.MousePosition.Y);
				p.X-=frm.Size.Width;
				p.Y-=frm.Size.Height;
				frm.Location=p;
			}
		}
	}

	/// <summary>
	/// Reaktion auf Änderungen in den Pluginseinstellungen
	/// </summary>
	/// <param name="s_name">Name</param>
	/// <param name="appliedSettings">neue Einstellungen</param>
	void OnPluginSettingsApplied(string s_name, PluginSettingCollection[] appliedSettings) {
		// Both dialogs report here, so the applied collections are merged into every interface in
		// both combo boxes, matched by plugin GUID. Afterwards only the side that actually
		// received values is revalidated. The b_error and s_error locals are thrown away; only the
		// labels and icons change.
		bool internetSettingsApplied=false;
		bool adapterSettingsApplied=false;
		foreach(ImagedComboBoxItem item in this.icb_primary_connection.Items) {
			if(item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				// The call comes before the || so it runs for every item. With the flag first,
				// short-circuiting would skip all later interfaces once one had matched.
				internetSettingsApplied=ApplyNewSettings(appliedSettings, interfaceData)||internetSettingsApplied;
			}
		}
		foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
			if(item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				adapterSettingsApplied=ApplyNewSettings(appliedSettings, interfaceData)||adapterSettingsApplied;
			}
		}
		if(internetSettingsApplied) {
			bool b_error=false;
			string s_error="";
			start_validateInternetConnection(ref b_error, ref s_error);
		}
		if(adapterSettingsApplied) {
			bool b_error=false;
			string s_error="";
			start_validateNetwork(ref b_error, ref s_error);
		}
	}

	/// <summary>
	/// Wendet neue Einstellungen an
	/// </summary>
	/// <param name="appliedSettings">neue Einstellungen</param>
	/// <param name="interfaceData">Interface</param>
	/// <returns>gibt an, ob die Einstellungen angewandt wurden</returns>
	private static bool ApplyNewSettings(PluginSettingCollection[] appliedSettings, IxledorNOWServiceClient.InterfaceData interfaceData) {
		// For each plugin collection of the interface whose GUID matches an applied collection, it
		// copies the applied values for keys the interface already has; keys unknown to the
		// interface are ignored. It returns true if at least one key was overwritten, even with an
		// equal value.
		bool applied=false;
		// Upstream and downstream are handled in separate try blocks, so an exception in one (for
		// example a null appliedSettings) is logged and the other still runs.
		try {
			if(interfaceData.upstreamSettings!=null) {
				for(int i=0;i<interfaceData.upstreamSettings.Length;i++) {
					for(int j=0;j<appliedSettings.Length;j++) {
						PluginSettingCollection interfaceSettings=interfaceData.upstreamSettings[i];
						PluginSettingCollection dialogSettings=appliedSettings[j];

						if(Comparators.CompareGuidStrings(interfaceSettings.guid, dialogSettings.guid)) {
							// The keys are copied into an array first. The dialog may hand back
							// the same dictionary it was given, and writing into it while
							// enumerating its Keys would end the enumeration with an exception.
							string[] keys=new string[dialogSettings.settings.Keys.Count];
							dialogSettings.settings.Keys.CopyTo(keys, 0);
							foreach(string key in keys) {
								if(interfaceSettings.settings.ContainsKey(key)) {
									interfaceSettings.settings[key]=dialogSettings.settings[key];
									applied=true;
								}
							}
						}
					}
				}
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328901), e);
		}
		try {
			if(interfaceData.downstreamSettings!=null) {
				for(int i=0;i<interfaceData.downstreamSettings.Length;i++) {
					for(int j=0;j<appliedSettings.Length;j++) {
						PluginSettingCollection interfaceSettings=interfaceData.downstreamSettings[i];
						PluginSettingCollection dialogSettings=appliedSettings[j];

						if(Comparators.CompareGuidStrings(interfaceSettings.guid, dialogSettings.guid)) {
							string[] keys=new string[dialogSettings.settings.Keys.Count];
							dialogSettings.settings.Keys.CopyTo(keys, 0);
							foreach(string key in keys) {
								if(interfaceSettings.settings.ContainsKey(key)) {
									interfaceSettings.settings[key]=dialogSettings.settings[key];
									applied=true;
								}
							}
						}
					}
				}
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328901), e);
		}
		return applied;
	}

	/// <summary>
	/// Öffnet die Downstream-Pluginseinstellungen im passenden Popup
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">Parameter</param>
	private void bt_down_plugin_Click(object sender, EventArgs e) {
		// Mirrors bt_up_plugin_Click for the adapter box: it edits the selected adapter's
		// downstreamSettings and goes through the same positioning and shared handler.
		if(icb_secondary_connection.SelectedItem!=null) {
			ImagedComboBoxItem item=icb_secondary_connection.SelectedItem;
			if(item!=null&&item.Tag!=null&&item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData i_interface=(IxledorNOWServiceClient.InterfaceData)item.Tag;

				SettingsDialog frm=new SettingsDialog(l_adapter.Text+ResourceStrings.GetString(-1639328930), i_interface.Guid, i_interface.downstreamSettings);
				if(downstreamHandler==null) {
					downstreamHandler=new SettingsDialog.SettingsAppliedHandler(OnPluginSettingsApplied);
				}
				frm.AddAppliedHandler(downstreamHandler);

				frm.Location=Control.MousePosition;
				frm.Show();
				Point p=new Point(Control.MousePosition.X, Control.MousePosition.Y);
				p.X-=frm.Size.Width;
				p.Y-=frm.Size.Height;
				frm.Location=p;
			}
		}
	}

	/// <summary>
	/// Startet, stoppt oder lädt den Hotspot neu
	/// </summary>
	/// <param name="sender">Auslöser</param>
	/// <param name="e">Event-Parameter</param>
	private void bt_start_Click(object sender, EventArgs e) {
		// Edition 2 without a stored license only shows a balloon; the click still goes on.
		if(FeatureFlags2.GetInstance().GetEdition()==2&&string.IsNullOrEmpty(AppSettings.GetInstance().license)) {
			ConnectionManager.Instance().ShowBalloon(ResourceStrings.GetString(-1639328684), null, null);
		}
		// With no service installed, the click runs the install command in the install directory
		// instead of starting anything. A non-zero exit code shows an error. In both cases the UI
		// thread waits 5 seconds, the state becomes INITIALIZING and the handler returns.
		if(ConnectionManager.Instance().GetState()==ConnectionManager.ServiceState.SERVICE_MISSING) {
			ConnectionManager.Instance().Hide();
			int exitCode=Commands.ExecuteCommand(ResourceStrings.GetString(-1639328703), Directories.Install);
			if(exitCode!=0) {
				Ixledor.Errors error=new Ixledor.Errors();
				error.errorCode=3473940481u;
				error.errorText=ResourceStrings.GetString(-1639328663);
				Ixledor.ui.Exceptions.ShowError(error, ResourceStrings.GetString(-1639328514), log);
				ConnectionManager.Instance().RefreshMenu();
			}
			Thread.Sleep(5000);
			ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.INITIALIZING);
			ConnectionManager.Instance().RefreshMenu();
			return;
		}
		// A click while ConnectionManager reports busy is ignored, so a second request cannot
		// overlap one still in progress.
		if(ConnectionManager.IsBusy()) {
			return;
		}
		try {
			// With no interfaces, the filter driver is probed only to pick the error code.
			// 3473989634 means the driver could not be opened or is not loaded, and 3473989633
			// means it is loaded. The handle is closed in both branches, and both throw into the
			// outer catch, which logs and clears busy, so no worker starts.
			if(NoInterfaces) {
				IntPtr driver=Ndisapi.OpenFilterDriver(ResourceStrings.GetString(-1639328488));
				if(driver==IntPtr.Zero||!Ndisapi.IsDriverLoaded(driver)) {
					if(driver!=IntPtr.Zero) {
						Ndisapi.CloseFilterDriver(driver);
					}
					Ixledor.Errors error=new Ixledor.Errors();
					error.errorCode=3473989634u;
					error.errorText=GetDriverErrorText();
					Ixledor.ui.Exceptions.ShowError(error, AppConfig.GetTheme().NameShort+ResourceStrings.GetString(-1639328272), log);
					throw new Exception(AppConfig.GetTheme().NameShort+ResourceStrings.GetString(-1639328272));
				}
				if(driver!=IntPtr.Zero) {
					Ndisapi.CloseFilterDriver(driver);
				}
				Ixledor.Errors driverError=new Ixledor.Errors();
				driverError.errorCode=3473989633u;
				driverError.errorText=GetDriverErrorText();
				Ixledor.ui.Exceptions.ShowError(driverError, AppConfig.GetTheme().NameShort+ResourceStrings.GetString(-1639328272), log);
				throw new Exception(AppConfig.GetTheme().NameShort+ResourceStrings.GetString(-1639328272));
			}
			ConnectionManager.ServiceState state=ConnectionManager.Instance().GetState();
			// Only these three states lead to a start or reload and need validated input copied
			// into hotspotSettings. In RUNNING the click means stop, and the worker starts
			// directly with the settings unchanged.
			if(state==ConnectionManager.ServiceState.MODIFIED||state==ConnectionManager.ServiceState.STOPPED||state==ConnectionManager.ServiceState.FAILED) {
				string s_btn_start_error;
				// A validation failure shows the collected per-field messages and throws into the
				// outer catch, so no worker thread starts.
				if(!start_ValidateInputdata(out s_btn_start_error)) {
					Ixledor.Errors error=new Ixledor.Errors();
					error.errorCode=3473932288u;
					error.errorText=ResourceStrings.GetString(-1639328287)+s_btn_start_error;
					Ixledor.ui.Exceptions.ShowError(error, ResourceStrings.GetString(-1639328224), log);
					ConnectionManager.Instance().RefreshMenu();
					throw new Exception(ResourceStrings.GetString(-1639328224));
				}
				try {
					hotspotSettings.ssid=tb_ssid.Text;
					hotspotSettings.password=tb_password.Text;
					// Each field has its own try, so a failure in one shows its error code and the
					// other fields are still copied. These errors do not stop the worker from
					// starting below.
					try {
						ImagedComboBoxItem item=icb_secondary_connection.SelectedItem;
						IxledorNOWServiceClient.InterfaceData i_ap=(IxledorNOWServiceClient.InterfaceData)item.Tag;
						hotspotSettings.currentAPGuid=i_ap.Guid;
					} catch(Exception ex) {
						Ixledor.Errors error=new Ixledor.Errors();
						error.errorCode=3473932290u;
						error.errorText=ResourceStrings.GetString(-1639328183);
						Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
						ConnectionManager.Instance().RefreshMenu();
					}
					try {
						ImagedComboBoxItem item=icb_primary_connection.SelectedItem;
						// The fixed entries have no interface GUID, so they map to marker values.
						// Text containing the resource fragment gives "DISABLED" with
						// internet=true. Any other fixed entry gives the resource marker value
						// with internet=false. checkStopAllowance and setInternetConnections map
						// them back the same way.
						if(item.Tag==null) {
							if(item.Text.ToString().Contains(ResourceStrings.GetString(-1639328138))) {
								hotspotSettings.internetGuid="DISABLED";
								hotspotSettings.internet=true;
							} else {
								hotspotSettings.internetGuid=ResourceStrings.GetString(-1639359999);
								hotspotSettings.internet=false;
							}
						} else {
							IxledorNOWServiceClient.InterfaceData i_internet=(IxledorNOWServiceClient.InterfaceData)item.Tag;
							hotspotSettings.internetGuid=i_internet.Guid;
							hotspotSettings.internet=true;
						}
					} catch(Exception ex) {
						Ixledor.Errors error=new Ixledor.Errors();
						error.errorCode=3473932291u;
						error.errorText=ResourceStrings.GetString(-1639328157);
						Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
						ConnectionManager.Instance().RefreshMenu();
					}
					try {
						ImagedComboBoxItem item=cbMode.SelectedItem;
						IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
						hotspotSettings.currentAPMode=sm;
					} catch(Exception ex) {
						Ixledor.Errors error=new Ixledor.Errors();
						error.errorCode=3473932292u;
						error.errorText=ResourceStrings.GetString(-1639328123);
						Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
						ConnectionManager.Instance().RefreshMenu();
					}
				} catch(Exception ex) {
					Ixledor.Errors error=new Ixledor.Errors();
					error.errorCode=3473932288u;
					error.errorText=ResourceStrings.GetString(-1639328095);
					Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
					ConnectionManager.Instance().RefreshMenu();
				}
			}
			// WarnAndExecute may show dialogs and then calls the service, so it runs on a separate
			// thread and the click handler returns at once.
			Thread worker=new Thread(new ThreadStart(WarnAndExecute));
			worker.Start();
		} catch(Exception ex) {
			log.Error(ResourceStrings.GetString(-1639328060), ex);
			ConnectionManager.SetBusy(false);
		}
	}

	/// <summary>
	/// Fehlertext für einen nicht geladenen Treiber
	/// </summary>
	private static string GetDriverErrorText() {
		string s_name=AppConfig.GetTheme().NameShort;
		// The theme's short name is put in three times, between three resource fragments, in this
		// order.
		return s_name+ResourceStrings.GetString(-1639328503)+s_name+ResourceStrings.GetString(-1639328400)+s_name+ResourceStrings.GetString(-1639328308);
	}

	/// <summary>
	/// Zeigt Warnungen an und führt danach den Zustandswechsel aus
	/// </summary>
	private void WarnAndExecute() {
		// Warnings are shown only when the request is a start or reload. When the service is
		// RUNNING the request is a stop and goes straight to ExecuteStateChange.
		if(ConnectionManager.Instance().GetState()!=ConnectionManager.ServiceState.RUNNING) {
			// The uplink holds the marker value for the no-sharing entry. Each warning follows the
			// same pattern: it is shown only while its AppSettings flag is on. OK continues and
			// turns the flag off if "don't show again" was ticked. Any other result turns the flag
			// back on and returns without a state change.
			if(hotspotSettings.internetGuid.Equals(ResourceStrings.GetString(-1639359999))) {
				string s_text=ResourceStrings.GetString(-1639328022);
				string s_title=AppConfig.GetTheme().NameShort;
				if(AppSettings.GetInstance().showNoSharingWarning) {
					WarningDialogResult result=WarningDialogs.Show(s_title, s_text);
					if(result.Result==DialogResult.OK) {
						AppSettings.GetInstance().showNoSharingWarning=!result.DontShowAgain;
					} else {
						AppSettings.GetInstance().showNoSharingWarning=true;
						return;
					}
				}
			} else if(!hotspotSettings.internetGuid.Equals("DISABLED")) {
				// This warning is shown when InterfaceIsInList finds the chosen uplink GUID in the
				// service status list. "DISABLED" skips this check and the no-internet check.
				if(TextHelpers.InterfaceIsInList(hotspotSettings.internetGuid, ConnectionManager.Instance().Status.interfaceList)) {
					string s_text=ResourceStrings.GetString(-1639327877);
					string s_title=AppConfig.GetTheme().NameShort;
					if(AppSettings.GetInstance().showSlowInternetWarning) {
						WarningDialogResult result=WarningDialogs.Show(s_title, s_text);
						if(result.Result==DialogResult.OK) {
							AppSettings.GetInstance().showSlowInternetWarning=!result.DontShowAgain;
						} else {
							AppSettings.GetInstance().showSlowInternetWarning=true;
							return;
						}
					}
				}
				if(!InternetReachable) {
					// The default is to warn. The interface's WarnNoInternet flag replaces it when
					// its GUID is found, and with several matches the last one wins. An exception
					// while reading the status list is swallowed and keeps the default.
					bool b_warn=true;
					try {
						foreach(IxledorNOWServiceClient.InterfaceData interfaceData in ConnectionManager.Instance().Status.interfaceList) {
							if(Comparators.CompareGuidStrings(interfaceData.Guid, hotspotSettings.internetGuid)) {
								b_warn=interfaceData.WarnNoInternet;
							}
						}
					} catch(Exception) {
					}
					if(b_warn) {
						string s_text=ResourceStrings.GetString(-1639327602);
						string s_title=AppConfig.GetTheme().NameShort;
						if(AppSettings.GetInstance().showNoInternetWarning) {
							WarningDialogResult result=WarningDialogs.Show(s_title, s_text);
							if(result.Result==DialogResult.OK) {
								AppSettings.GetInstance().showNoInternetWarning=!result.DontShowAgain;
							} else {
								AppSettings.GetInstance().showNoInternetWarning=true;
								return;
							}
						}
					}
				}
			}
		}
		ExecuteStateChange();
	}

	/// <summary>
	/// Prüft die Registry auf störende Software
	/// </summary>
	private void CheckConflictingSoftware() {
		log.Debug(ResourceStrings.GetString(-1639327396));
		// Opened read-only under HKEY_LOCAL_MACHINE; a missing key gives null and nothing is
		// checked. Only value names that contain the first fragment are read, and their string
		// data is searched for the second fragment. The first hit shows one warning and stops the
		// scan.
		RegistryKey key=Registry.LocalMachine.OpenSubKey(ResourceStrings.GetString(-1639327376), false);
		if(key!=null) {
			foreach(string s_name in key.GetValueNames()) {
				if(s_name.Contains(ResourceStrings.GetString(-1639327265))) {
					string s_value=(string)key.GetValue(s_name);
					if(s_value.Contains(ResourceStrings.GetString(-1639327282))) {
						Ixledor.ui.Exceptions.ShowWarning(log, ResourceStrings.GetString(-1639327238), ResourceStrings.GetString(-1639327080));
						break;
					}
				}
			}
			key.Close();
		}
	}

	/// <summary>
	/// Teilt dem Service den gewünschten Zustand mit
	/// </summary>
	private void ExecuteStateChange() {
		// FAILED and STOPPED both map to STARTING, RUNNING to STOPPING and MODIFIED to RELOADING.
		// Any other state is left unchanged, so none of the three client calls below is made; only
		// GetStatus is queried.
		switch(ConnectionManager.Instance().GetState()) {
			case ConnectionManager.ServiceState.FAILED:
				ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.STARTING);
				break;
			case ConnectionManager.ServiceState.STOPPED:
				ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.STARTING);
				break;
			case ConnectionManager.ServiceState.RUNNING:
				ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.STOPPING);
				break;
			case ConnectionManager.ServiceState.MODIFIED:
				ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.RELOADING);
				break;
		}
		// The registry check runs only for a fresh start, not for a stop or reload.
		if(ConnectionManager.Instance().GetState()==ConnectionManager.ServiceState.STARTING) {
			CheckConflictingSoftware();
		}
		// The request is marked user-initiated and busy before the service call, so further clicks
		// are ignored by bt_start_Click's busy check.
		ConnectionManager.Instance().UserInitiated=true;
		ConnectionManager.SetBusy(true);
		IxledorNOWServiceClient.IxledorWCFClient client=new IxledorNOWServiceClient.IxledorWCFClient();
		try {
			if(ConnectionManager.Instance().GetState()==ConnectionManager.ServiceState.STARTING) {
				client.StartWith(hotspotSettings);
			} else if(ConnectionManager.Instance().GetState()==ConnectionManager.ServiceState.STOPPING) {
				client.Stop();
			} else if(ConnectionManager.Instance().GetState()==ConnectionManager.ServiceState.RELOADING) {
				client.ReloadWith(hotspotSettings);
			}
			// On success the state shown comes from what the service reports, not from the state
			// requested above.
			ConnectionManager.Instance().SetState(client.GetStatus());
		} catch(Exception ex) {
			// On any failure the user sees error 3473940482, sharing status is forced to
			// NotSharing and busy is cleared so the button can be used again. A failure while
			// clearing busy is only logged.
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639327102);
			error.errorCode=3473940482u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			ConnectionManager.Instance().SetSharingStatus(IxledorNOWServiceClient.SharingStatus.NotSharing);
			try {
				ConnectionManager.SetBusy(false);
			} catch(Exception ex2) {
				log.Error(ResourceStrings.GetString(-1639327027), ex2);
			}
		}
	}

	#region State checking

	/// <summary>
	/// (De-) Aktiviert den Stop-Button
	/// </summary>
	private void checkStopAllowance() {
		// Outside RUNNING and MODIFIED there is no active hotspot to compare against, so the state
		// is left alone.
		if(ConnectionManager.Instance().GetState()!=ConnectionManager.ServiceState.RUNNING&&ConnectionManager.Instance().GetState()!=ConnectionManager.ServiceState.MODIFIED) {
			return;//nothing to do
		}
		// Each field is compared in its own try, so one failure is logged and the other fields are
		// still checked. Any single difference gives MODIFIED; no difference gives RUNNING, so
		// undoing an edit puts the button back to stop.
		bool modified=false;
		try {
			string ssid=tb_ssid.Text;
			if(!ssid.Equals(hotspotSettings.ssid)) {			//ssid changed
				Console.WriteLine("ssid changed.");
				modified=true;
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328892), e);
		}
		try {
			string password=tb_password.Text;
			if(!password.Equals(hotspotSettings.password)) {	//password changed
				Console.WriteLine("password changed.");
				modified=true;
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328892), e);
		}
		try {
			if(icb_secondary_connection.SelectedItem!=null) {
				ImagedComboBoxItem item=icb_secondary_connection.SelectedItem;
				if(item.Tag is IxledorNOWServiceClient.InterfaceData) {
					IxledorNOWServiceClient.InterfaceData secondary_interface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					if(!Comparators.CompareGuidStrings(secondary_interface.Guid, hotspotSettings.currentAPGuid)) { //currentAP changed
						Console.WriteLine("currentAP changed.");
						modified=true;
					}
				}
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328892), e);
		}
		try {
			if(cbMode.SelectedItem!=null) {
				ImagedComboBoxItem item=cbMode.SelectedItem;
				if(item.Tag is IxledorNOWServiceClient.SharingMode) {
					IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
					if(!sm.mode.Equals(hotspotSettings.currentAPMode.mode)||!sm.enc.Equals(hotspotSettings.currentAPMode.enc)) { //Mode or encryption changed
						Console.WriteLine("Mode or encryption changed.");
						modified=true;
					}
				}
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328892), e);
		}
		try {
			if(icb_primary_connection.SelectedItem!=null) {
				ImagedComboBoxItem item=icb_primary_connection.SelectedItem;
				// The fixed entries are compared through the same mapping bt_start_Click uses. The
				// hotspot entry must match "DISABLED", and "Runs without WiFi" must match the
				// resource marker value.
				if(item.Tag==null) {
					if(isAccessPointModus(item.Text.ToString())) {
						if(!hotspotSettings.internetGuid.Equals("DISABLED")) {
							Console.WriteLine("Mode or encryption changed.");
							modified=true;
						}
					}
					if(item.Text.ToString().Equals("Runs without WiFi")) {
						if(!hotspotSettings.internetGuid.Equals(ResourceStrings.GetString(-1639359999))) {
							Console.WriteLine("Mode or encryption changed.");
							modified=true;
						}
					}
				} else if(item.Tag is IxledorNOWServiceClient.InterfaceData) {
					IxledorNOWServiceClient.InterfaceData internetInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					if(!internetInterface.Guid.Equals(hotspotSettings.internetGuid)) {
						Console.WriteLine("Mode or encryption changed.");
						modified=true;
					}
				}
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639328892), e);
		}

		Console.WriteLine("stopButton is set to: "+modified);

		if(modified) {
			ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.MODIFIED);
		} else {
			ConnectionManager.Instance().SetState(ConnectionManager.ServiceState.RUNNING);
		}

	}
	/// <summary>
	/// Prüft, ob der Eintrag der Hotspot-Eintrag ohne Internet ist
	/// </summary>
	/// <param name="text">Text des Eintrags</param>
	/// <returns>ist das Interface im Modus "Hotspot"</returns>
	private bool isAccessPointModus(string text) {
		// Both strings that GetHotspotModusString can return are accepted, so the check works
		// whether or not feature 2 is on.
		return text.Equals("No Internet [Shared Hotspot]")||text.Equals("No Internet");
	}
	/// <summary>
	/// Gibt den Text für den Hotspot-Eintrag zurück
	/// </summary>
	/// <returns>String, "Shared Hotspot"/"Hotspot"</returns>
	private string GetHotspotModusString() {
		// Feature 2 selects the longer label. The text matters beyond display, because
		// isAccessPointModus and the fixed-entry mapping compare against these exact strings.
		if(FeatureFlags2.GetInstance().IsFeatureAvailable(2)) {
			return "No Internet [Shared Hotspot]";
		} else {
			return "No Internet";
		}
	}
	/// <summary>
	/// Validieren User-Input
	/// </summary>
	/// <param name="s_btn_start_error">Fehler als Ausgeabe</param>
	/// <returns>gibt aus, ob alle Validierungen Erfolg hatten</returns>
	private bool start_ValidateInputdata(out string s_btn_start_error) {
		bool failed=false;
		s_btn_start_error="";
		string fieldError="";

		// fieldError is reset to "" after each validator. Otherwise a message from one field would be
		// appended again under the next field.
		start_validateSSID(ref failed, ref fieldError);
		// Every message gets its own line. For example, a failing SSID and password give "<ssid
		// message>\n<password message>\n", and passing fields add nothing.
		if(!fieldError.Equals("")) {
			s_btn_start_error=s_btn_start_error+fieldError+"\n";
		}
		fieldError="";

		start_validatePassword(ref failed, ref fieldError);
		if(!fieldError.Equals("")) {
			s_btn_start_error=s_btn_start_error+fieldError+"\n";
		}
		fieldError="";

		start_validateNetwork(ref failed, ref fieldError);
		if(!fieldError.Equals("")) {
			s_btn_start_error=s_btn_start_error+fieldError+"\n";
		}
		fieldError="";

		start_validateMode(ref failed, ref fieldError);
		if(!fieldError.Equals("")) {
			s_btn_start_error=s_btn_start_error+fieldError+"\n";
		}
		fieldError="";

		start_validateInternetConnection(ref failed, ref fieldError);
		if(!fieldError.Equals("")) {
			s_btn_start_error=s_btn_start_error+fieldError+"\n";
		}

		// failed starts false and each validator sets it true on failure, so the method returns true
		// only if none failed. All five validators always run, so every field's label and icon are
		// refreshed, not just the first failing one.
		return !failed;
	}

	/// <summary>
	/// Baut einen Hilfe-Link zusammen
	/// </summary>
	/// <param name="s_page">Seite</param>
	private static string GetHelpUrl(string s_page) {
		string s_modifier=AppConfig.GetTheme().URLModifier;
		// The URL is joined in this order: resource prefix, Props.webSub, a resource separator,
		// Props.baseUrl, then the page. A resource marker and the theme's URLModifier are appended
		// only when the modifier is not empty.
		return ResourceStrings.GetString(-1639366511)+Props.webSub+ResourceStrings.GetString(-1639366513)+Props.baseUrl+s_page+(string.IsNullOrEmpty(s_modifier) ? string.Empty : ResourceStrings.GetString(-1639366438)+s_modifier);
	}

	/// <summary>
	/// Weiter Validierungsroutine User-Input "Internetverbindung"
	/// </summary>
	/// <param name="b_error">gibt es bisher Error</param>
	/// <param name="s_error_input">Fehler, falls bisher gemeldet</param>
	private void start_validateInternetConnection(ref bool b_error, ref string s_error_input) {
		// s_error is the short text for the red label, and the exception message becomes
		// s_error_input, which feeds the error icon and tooltip. On success s_error_input stays as
		// passed in and is still written to the icon, so callers pass "" to clear it. b_error is
		// only ever set to true.
		string s_error="";
		Color c=SystemColors.WindowText;
		try {
			if(NoInterfaces) {
				s_error=ResourceStrings.GetString(-1639325967);
				// The detailed message is five resource lines joined with Environment.NewLine,
				// while the label gets the short text set just above.
				throw new Exception(ResourceStrings.GetString(-1639325933)+Environment.NewLine+ResourceStrings.GetString(-1639325913)+Environment.NewLine+ResourceStrings.GetString(-1639325845)+Environment.NewLine+ResourceStrings.GetString(-1639325764)+Environment.NewLine+ResourceStrings.GetString(-1639325757));
			}
			if(icb_primary_connection.SelectedItem==null) {
				throw new Exception("Please select a valid connection.");
			}
			ImagedComboBoxItem item=icb_primary_connection.SelectedItem;
			if(item==null) {
				throw new Exception(ResourceStrings.GetString(-1639325656));
			}
			// The hotspot-without-internet entry is an error unless feature 2 is available.
			if(isAccessPointModus(item.Text.ToString())&&!FeatureFlags2.GetInstance().IsFeatureAvailable(2)) {
				s_error=ResourceStrings.GetString(-1639325625);
				throw new Exception(ResourceStrings.GetString(-1639325588));
			}
			if(item.Tag!=null) {
				if(!(item.Tag is IxledorNOWServiceClient.InterfaceData)) {
					throw new Exception(ResourceStrings.GetString(-1639325656));
				}
				IxledorNOWServiceClient.InterfaceData internetInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				// Mobile uplinks are an error unless feature flag 3 is enabled.
				// setInternetConnections marks these entries with an extra text suffix.
				if(internetInterface.Type==IxledorNOWServiceClient.InterfaceType.Mobile&&!FeatureFlags2.GetInstance().IsFeatureAvailable(3)) {
					s_error=ResourceStrings.GetString(-1639325625);
					throw new Exception(ResourceStrings.GetString(-1639325525));
				}
				// Only when the interface has no internet and asks to be warned is
				// InternetReachable cleared; every other path through here sets it true. These
				// cases are warnings: the label keeps the normal color and b_error is not set.
				if(!internetInterface.hasInternet&&internetInterface.WarnNoInternet) {
					InternetReachable=false;
					i_internet_warning.SetError(ResourceStrings.GetString(-1639325418)+internetInterface.Name, GetHelpUrl(ResourceStrings.GetString(-1639325458)));
					s_error="No internet connection for your selected Internet connection. ";
					c=SystemColors.WindowText;
				} else {
					InternetReachable=true;
					if(TextHelpers.InterfaceIsInList(internetInterface.Guid, ConnectionManager.Instance().Status.interfaceList)) {
						i_internet_warning.SetError("Internet connections from other vendors are not supported. You may not get an internet connection using that one.", GetHelpUrl(ResourceStrings.GetString(-1639325352)));
						s_error="Your connection type is not in our interface list. ";
						c=SystemColors.WindowText;
					} else {
						i_internet_warning.SetError(null);
					}
				}

				// The uplink may not be the selected downlink only in ACCESSPOINT and WIFI_SHARING
				// modes; in other modes the same adapter on both sides is accepted.
				if(cbMode.SelectedItem!=null&&cbMode.SelectedItem.Tag is IxledorNOWServiceClient.SharingMode) {
					IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)cbMode.SelectedItem.Tag;
					if(sm.mode==IxledorNOWServiceClient.SharingType.ACCESSPOINT||sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING) {
						if(icb_secondary_connection.SelectedItem!=null&&icb_secondary_connection.SelectedItem.Tag is IxledorNOWServiceClient.InterfaceData) {
							IxledorNOWServiceClient.InterfaceData adapter=(IxledorNOWServiceClient.InterfaceData)icb_secondary_connection.SelectedItem.Tag;
							if(adapter!=null&&Comparators.CompareGuidStrings(adapter.Guid, internetInterface.Guid)) {
								s_error="Your chosen uplink is the same as your selected downlink. ";
								throw new Exception(TextHelpers.ModeToString(sm.mode)+ResourceStrings.GetString(-1639325311));
							}
						}
					}
				}
				// Each plugin setting with a validator is checked. IsValid returns null for a
				// valid value and a message otherwise. All failures are collected into one message
				// before a single throw, so the tooltip lists every bad setting.
				if(internetInterface.upstreamSettings.Length>0) {
					string pluginErrors=l_internet.Text+" contain no valid values:\n";
					bool invalid=false;
					foreach(PluginSettingCollection psc in internetInterface.upstreamSettings) {
						foreach(string s in psc.settings.Keys) {
							PluginSetting ps=psc.settings[s];
							if(ps!=null&&ps.Validation!=null) {
								string s_err=ps.Validation.IsValid(ps.Value);
								if(s_err!=null) {
									invalid=true;
									s_error="Your plugin settings contain error:";
									pluginErrors+=ResourceStrings.GetString(-1639325121)+ps.Name+ResourceStrings.GetString(-1639325138)+s_err;
								}
							}
						}
					}
					if(invalid) {
						throw new Exception(pluginErrors);
					}
				}
			} else {
				i_internet_warning.SetError(null);
			}
		} catch(Exception e) {
			s_error_input=e.Message;
			c=Color.Red;
			// On an error the warning icon is cleared, so only the error icon shows.
			i_internet_warning.SetError(null);
			b_error=true;
		}
		l_internet_error.Text=s_error;
		l_internet_error.ForeColor=c;
		toolTip1.SetToolTip(l_internet_error, s_error_input);
		i_internet_error.SetError(s_error_input);
	}

	/// <summary>
	/// Weiter Validierungsroutine User-Input "Modus"
	/// </summary>
	/// <param name="b_error">gibt es bisher Error</param>
	/// <param name="s_error_input">Fehler, falls bisher gemeldet</param>
	private void start_validateMode(ref bool b_error, ref string s_error_input) {
		string s_error="";
		Color c=SystemColors.WindowText;
		try {
			// Returning here leaves the method at once, so the mode label, icon and tooltip below
			// keep whatever they showed before.
			if(!cbMode.Enabled) {
				return;
			}
			if(cbMode.Items.Count<1) {
				return;
			}
			if(cbMode.SelectedItem==null) {
				throw new Exception("Please select a valid connection.");
			}
			ImagedComboBoxItem item=cbMode.SelectedItem;
			if(item==null) {
				throw new Exception(ResourceStrings.GetString(-1639325116));
			}
			if(!(item.Tag is IxledorNOWServiceClient.SharingMode)) {
				throw new Exception("Please select a valid connection.");
			}
			IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
			// WIFI_SHARING needs feature 9; without it the mode is reported as an error.
			if(sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING&&!FeatureFlags2.GetInstance().IsFeatureAvailable(9)) {
				s_error=ResourceStrings.GetString(-1639325625);
				throw new Exception(ResourceStrings.GetString(-1639325075));
			}
		} catch(Exception e) {
			c=Color.Red;
			s_error_input=e.Message;
			b_error=true;
		}
		i_mode_error.SetError(s_error_input);
		toolTip1.SetToolTip(l_mode_error, s_error_input);
		l_mode_error.Text=s_error;
		l_mode_error.ForeColor=c;
	}

	/// <summary>
	/// Weiter Validierungsroutine User-Input "Passwort"
	/// </summary>
	/// <param name="b_error">gibt es bisher Error</param>
	/// <param name="s_error_input">Fehler, falls bisher gemeldet</param>
	private void start_validatePassword(ref bool b_error, ref string s_error_input) {
		string s_error="";
		Color c=SystemColors.WindowText;

		try {
			string s_tb_password=tb_password.Text;
			// With no modes loaded the password is not checked at all; otherwise the rules follow
			// the encryption of the selected mode.
			if(cbMode.Items.Count>=1) {
				if(cbMode.SelectedItem==null) {
					throw new Exception("Please select a encryption type.");
				}
				ImagedComboBoxItem item=cbMode.SelectedItem;
				if(item==null) {
					throw new Exception("Please select a encryption type.");
				}
				if(!(item.Tag is IxledorNOWServiceClient.SharingMode)) {
					throw new Exception("Please select a valid connection.");
				}
				IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
				if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WPA2_PSK_CCMP) {
					#region PSK
					if(s_tb_password.Length==0) {
						s_error="Please enter a password.";
						throw new Exception("Please enter a password.");
					}
					// WPA2-PSK passphrases must have 8 to 63 characters, which matches
					// tb_password.MaxLength=63. A 7-character entry fails here, and a 64-character
					// one fails at the next check.
					if(s_tb_password.Length<8) {
						s_error="Password must have at least 8 characters.";
						throw new Exception("Password must have at least 8 characters.");
					}
					if(s_tb_password.Length>63) {
						s_error="Password must be less 64 characters.";
						throw new Exception("Password must be less 64 characters.");
					}
					foreach(char c_password_char in s_tb_password.ToCharArray()) {
						// Only printable ASCII from space (32) to '~' (126) is accepted. The first
						// character outside that range is named in the message.
						if(c_password_char<Convert.ToChar(32)||c_password_char>Convert.ToChar(126)) {
							s_error="\""+c_password_char.ToString()+"\" is not a valid character in this case.";
							throw new Exception(ResourceStrings.GetString(-1639324339)+c_password_char.ToString()+"\" is not a valid character in this case.");
						}
					}
					#endregion //PSK
				} else if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WEP) {
					#region WEP
					if(s_tb_password.Length==0) {
						s_error="Please enter a WEP key.";
						throw new Exception(ResourceStrings.GetString(-1639324288));
					}
					// The character check runs before the length checks. So "xyz" is reported for
					// invalid characters rather than for being too short.
					foreach(char c_password_char in s_tb_password.ToCharArray()) {
						if((c_password_char<Convert.ToChar(48)||c_password_char>Convert.ToChar(57))//0 - 9
							&&(c_password_char<Convert.ToChar(65)||c_password_char>Convert.ToChar(70))//A - F
							&&(c_password_char<Convert.ToChar(97)||c_password_char>Convert.ToChar(102))) {//a - f
							s_error="Invalid characters. Only 0-9, a-f and A-F are allowed values.";
							throw new Exception("Invalid characters. Only 0-9, a-f and A-F are allowed values.");
						}
					}

					if(s_tb_password.Length<5) {
						s_error="WEP key is too small";
						throw new Exception(ResourceStrings.GetString(-1639324288));
					}
					// Only 5, 10 or 26 hex digits are accepted. For example, "abc12" (5) and
					// "abcdef1234" (10) pass, while 8 digits fail here with the actual length
					// added to the label.
					if(s_tb_password.Length!=5&&s_tb_password.Length!=10&&s_tb_password.Length!=26) {
						s_error=ResourceStrings.GetString(-1639324074)+s_tb_password.Length;
						throw new Exception(ResourceStrings.GetString(-1639324288));
					}
					#endregion //WEP
				}
			}
		} catch(Exception e) {
			s_error_input=e.Message;
			c=Color.Red;
			b_error=true;
		}
		//set error message
		l_p_error.Text=s_error;
		l_p_error.ForeColor=c;
		toolTip1.SetToolTip(l_p_error, s_error_input);
		i_password_error.SetError(s_error_input);
	}

	/// <summary>
	/// Weiter Validierungsroutine User-Input "SSID"
	/// </summary>
	/// <param name="b_error">gibt es bisher Error</param>
	/// <param name="s_error_input">Fehler, falls bisher gemeldet</param>
	private void start_validateSSID(ref bool b_error, ref string s_error_input) {
		string s_error="";
		Color c=SystemColors.WindowText;
		try {
			// A disabled box (WIFI_SHARING) is not checked and its label and icon are refreshed
			// empty. The WIFI_SHARING return further down leaves the method before the label
			// updates, so they keep their earlier content.
			if(tb_ssid.Enabled) {
				string s_tb_ssid=tb_ssid.Text;
				IxledorNOWServiceClient.SharingMode sm=null;
				IxledorNOWServiceClient.SharingMode oldsm=null;
				if(cbMode.Items.Count>=1&&cbMode.SelectedItem!=null) {
					ImagedComboBoxItem item=cbMode.SelectedItem;
					if(item!=null&&item.Tag is IxledorNOWServiceClient.SharingMode) {
						sm=((IxledorNOWServiceClient.SharingMode)item.Tag);
					}
				}

				// oldsm is the mode of the settings last received or started, used to detect a
				// change from one access-point configuration to another.
				oldsm=hotspotSettings.currentAPMode;
				if(sm!=null&&sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING) {
					return;
				}
				if(s_tb_ssid.Length<1) {
					s_error="Please enter a network name.";
					throw new Exception("Please enter a network name.");
				}
				// The characters are checked before the length, so a 40-character name with a
				// non-ASCII character reports the character first. The box's MaxLength of 32
				// normally keeps longer names out.
				foreach(char c_ssid_char in s_tb_ssid.ToCharArray()) {
					if(c_ssid_char<Convert.ToChar(32)||c_ssid_char>Convert.ToChar(126)) {
						s_error="\""+c_ssid_char.ToString()+"\" is not a valid character in this case.";
						throw new Exception(ResourceStrings.GetString(-1639323959)+c_ssid_char.ToString()+"\" is not a valid character in this case.");
					}
				}
				if(s_tb_ssid.Length>32) {
					s_error="Network name must be less than 33 characters.";
					throw new Exception("Network name must be less than 33 characters.");
				}
				// An AP that stays an AP needs a new name if its encryption changes, or if the
				// password changes under the same encryption. For example, switching a running
				// "Home" network from WPA2 to WEP without renaming it fails here.
				if(sm!=null&&oldsm!=null&&sm.mode==IxledorNOWServiceClient.SharingType.ACCESSPOINT&&oldsm.mode==IxledorNOWServiceClient.SharingType.ACCESSPOINT) {
					if(sm.enc!=oldsm.enc) {
						if(s_tb_ssid.Equals(hotspotSettings.ssid)) {
							s_error="Please type a different network name before reestablishing a network with a different encryption.";
							throw new Exception("Please type a different network name before reestablishing a network with a different encryption.");
						}
					} else if(!tb_password.Text.Equals(hotspotSettings.password)&&s_tb_ssid.Equals(hotspotSettings.ssid)) {
						s_error="Please type a different network name before reestablishing a network with a different encryption.";
						throw new Exception("Please type a different network name before reestablishing a network.");
					}
				}
			}
		} catch(Exception e) {
			s_error_input=e.Message;
			c=Color.Red;
			b_error=true;
		}
		//set error messages
		l_s_error.Text=s_error;
		l_s_error.ForeColor=c;
		toolTip1.SetToolTip(l_s_error, s_error_input);
		i_ssid_error.SetError(s_error_input);
	}

	/// <summary>
	/// Weiter Validierungsroutine User-Input "Netzwerkadapter"
	/// </summary>
	/// <param name="b_error">gibt es bisher Error</param>
	/// <param name="s_error_input">Fehler, falls bisher gemeldet</param>
	private void start_validateNetwork(ref bool b_error, ref string s_error_input) {
		string s_error="";
		Color c=SystemColors.WindowText;
		try {
			// Returning here skips the label and icon updates below, so a disabled adapter box
			// keeps its previous messages.
			if(!icb_secondary_connection.Enabled) {
				return;
			}
			if(icb_secondary_connection.SelectedItem==null) {
				s_error="Please select a network adaptor.";
				throw new Exception("Please select a network adaptor.");
			}
			ImagedComboBoxItem item=icb_secondary_connection.SelectedItem;
			if(item==null) {
				s_error=ResourceStrings.GetString(-1639324976);
				throw new Exception("Can't get Item.");
			}
			if(item.Tag==null) {
				s_error=ResourceStrings.GetString(-1639324976);
				throw new Exception("Can't get Item.");
			}
			if(!(item.Tag is IxledorNOWServiceClient.InterfaceData)) {
				s_error="Please select a network adaptor.";
				throw new Exception("Please select a network adaptor.");
			}
			IxledorNOWServiceClient.InterfaceData adapter=(IxledorNOWServiceClient.InterfaceData)item.Tag;
			bool b_adhoc=false;
			// The adapter counts as ad-hoc capable if any of its supported modes is ADHOC.
			foreach(IxledorNOWServiceClient.SharingMode sm in adapter.SupportedModes) {
				if(sm.mode==IxledorNOWServiceClient.SharingType.ADHOC) {
					b_adhoc=true;
				}
			}
			// A Wi-Fi adapter without ad-hoc support on Windows 7 or later gets only a warning
			// with a help link; a later warning can replace the label text.
			if(adapter.Type==IxledorNOWServiceClient.InterfaceType.Wifi&&!b_adhoc&&OS.IsAtLeastWin7()) {
				i_adapter_warning.SetError(ResourceStrings.GetString(-1639324870), GetHelpUrl(ResourceStrings.GetString(-1639324898)));
				c=SystemColors.WindowText;
				s_error=ResourceStrings.GetString(-1639324889);
			}
			// A Wi-Fi adapter that is connected or connecting cannot be used as the hotspot
			// adapter, so this is an error rather than a warning.
			if(adapter.State==IxledorNOWServiceClient.InterfaceState.CONNECTED||adapter.State==IxledorNOWServiceClient.InterfaceState.CONNECTING) {
				if(adapter.Type==IxledorNOWServiceClient.InterfaceType.Wifi) {
					s_error=ResourceStrings.GetString(-1639324852);
					throw new Exception(ResourceStrings.GetString(-1639324813));
				}
			}

			#region Modern channel checking
			if(adapter.Type==IxledorNOWServiceClient.InterfaceType.Wifi) {
				IxledorNOWServiceClient.WirelessInterfaceInformation wifi=adapter.ExtraData as IxledorNOWServiceClient.WirelessInterfaceInformation;
				// Channels above 30 give only a warning. Its label text replaces any earlier
				// warning text.
				if(wifi!=null&&wifi.Channel>30) {
					i_adapter_warning.SetError(ResourceStrings.GetString(-1639324724), GetHelpUrl(ResourceStrings.GetString(-1639324710)));
					c=SystemColors.WindowText;
					s_error="Channel Setup may take some time to reestablish connection.";
				}
			}
			#endregion // modern channel checking

			// Same collection approach as the uplink plugins: all invalid downstream settings are
			// listed in one message before a single throw.
			if(adapter.downstreamSettings.Length>0) {
				string pluginErrors=l_adapter.Text+" contain no valid values:\n";
				bool invalid=false;
				foreach(PluginSettingCollection psc in adapter.downstreamSettings) {
					foreach(string s in psc.settings.Keys) {
						PluginSetting ps=psc.settings[s];
						if(ps!=null&&ps.Validation!=null) {
							string s_err=ps.Validation.IsValid(ps.Value);
							if(s_err!=null) {
								invalid=true;
								s_error="Your plugin settings contain error:";
								pluginErrors+=ResourceStrings.GetString(-1639325121)+ps.Name+ResourceStrings.GetString(-1639324666)+s_err;
							}
						}
					}
				}
				if(invalid) {
					throw new Exception(pluginErrors);
				}
			}
		} catch(Exception e) {
			s_error_input=e.Message;
			c=Color.Red;
			b_error=true;
		}
		l_adapter_error.Text=s_error;
		l_adapter_error.ForeColor=c;
		// The warning icon is cleared only when no label text remains. So an error keeps a warning
		// icon set earlier in the same run, unlike the internet validator.
		if(string.IsNullOrEmpty(s_error)) {
			i_adapter_warning.SetError(null);
		}
		i_adapter_error.SetError(s_error_input);
		toolTip1.SetToolTip(l_adapter_error, s_error_input);
	}

	/// <summary>
	/// Validiert die Internetverbindung nach einer Änderung
	/// </summary>
	private void internetConnectionChanged() {
		// Runs the uplink validator, then lets checkStopAllowance decide between RUNNING and
		// MODIFIED. Unexpected exceptions show error 3473932291 instead of escaping the event
		// handler.
		try {
			bool b_error=true;
			string s_btn_start_error="";
			start_validateInternetConnection(ref b_error, ref s_btn_start_error);

			if(!b_error) {
				l_internet.Visible=true;
				icb_primary_connection.Visible=true;
			}

			checkStopAllowance();
		} catch(Exception ex) {
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639323675);
			error.errorCode=3473932291u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			Console.WriteLine(ResourceStrings.GetString(-1639323586));
		}
	}

	/// <summary>
	/// Validiert den Modus nach einer Änderung
	/// </summary>
	private void modeChanged() {
		try {
			bool b_error=true;
			string s_btn_start_error="";
			start_validateMode(ref b_error, ref s_btn_start_error);

			if(!b_error) {
				l_mode.Visible=true;
				cbMode.Visible=true;
			}
			// The SSID is revalidated after the mode, because the SSID rules depend on the
			// selected mode.
			start_validateSSID(ref b_error, ref s_btn_start_error);
			setPasswordToolTip();
			setSsidToolTip();
			checkStopAllowance();
		} catch(Exception ex) {
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639323609);
			error.errorCode=3473932292u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			Console.WriteLine(ResourceStrings.GetString(-1639323580));
		}
	}

	/// <summary>
	/// Validiert Passwort und SSID nach einer Änderung
	/// </summary>
	private void passwordChanged() {
		try {
			bool b_error=true;
			string s_btn_start_error="";
			start_validatePassword(ref b_error, ref s_btn_start_error);
			// The message is reset between the two validators. Otherwise the SSID validator would
			// receive the password message and show it on the SSID icon even when the SSID passes.
			s_btn_start_error="";
			start_validateSSID(ref b_error, ref s_btn_start_error);
			checkStopAllowance();
		} catch(Exception ex) {
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639323539);
			error.errorCode=3473932289u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			Console.WriteLine(ResourceStrings.GetString(-1639323502));
		}
	}

	/// <summary>
	/// Validiert den Adapter nach einer Änderung
	/// </summary>
	private void adapterChanged() {
		// The adapter is validated and the stop state updated before setModeValues reloads cbMode.
		// Reloading changes the mode selection, which fires cbMode_SelectedIndexChanged and its
		// validators.
		try {
			bool b_error=true;
			string s_btn_start_error="";
			start_validateNetwork(ref b_error, ref s_btn_start_error);

			if(!b_error) {
				l_adapter.Visible=true;
				icb_secondary_connection.Visible=true;
			}
			checkStopAllowance();
			// After the adapter changes, its modes are reloaded and the password and SSID tooltips
			// refresh through setModeValues.
			setModeValues();
		} catch(Exception ex) {
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639323461);
			error.errorCode=3473932290u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			Console.WriteLine(ResourceStrings.GetString(-1639323427));
		}
	}

	/// <summary>
	/// Validiert die SSID nach einer Änderung
	/// </summary>
	private void ssidChanged() {
		try {
			bool b_error=true;
			string s_btn_start_error="";
			// Only the SSID is checked here. Its shared-name rules read tb_password.Text, but the
			// password itself is validated only through passwordChanged.
			start_validateSSID(ref b_error, ref s_btn_start_error);
			checkStopAllowance();
		} catch(Exception ex) {
			Ixledor.Errors error=new Ixledor.Errors();
			error.errorText=ResourceStrings.GetString(-1639323454);
			error.errorCode=3473932293u;
			Ixledor.ui.Exceptions.ShowErrorForException(error, ResourceStrings.GetString(-1639363435), log, ex);
			ConnectionManager.Instance().RefreshMenu();
			Console.WriteLine(ResourceStrings.GetString(-1639323411));
		}
	}
	#endregion // State checking

	#endregion //Form-Interaction

	#region Refresh Lists and Settings
	/// <summary>Füllt die Combobox der Internetverbindungen</summary>
	/// <param name="s_connection_name">Guid der Internetverbindung</param>
	/// <param name="interfaceDatas">zu übergebende Interface</param>
	private void setInternetConnections(string s_connection_name, IxledorNOWServiceClient.InterfaceData[] interfaceDatas) {
		this.icb_primary_connection.SuspendLayout();
		// An empty or null interface list resets the box to the two fixed entries, with "no
		// internet" selected, as HotspotSettingsControl_Load does.
		if(interfaceDatas==null||interfaceDatas.Length<1) {
			this.icb_primary_connection.Items.Clear();

			ImagedComboBoxItem item=new ImagedComboBoxItem();
			item.Text="Runs without WiFi";
			item.Tag=null;
			this.icb_primary_connection.Items.Add(item);
			item=new ImagedComboBoxItem();
			item.Text=GetHotspotModusString();
			item.Tag=null;
			this.icb_primary_connection.Items.Add(item);
			this.icb_primary_connection.SelectedIndex=1;
		} else {
			// The items are copied into an array first, because removing from Items while
			// enumerating it would end the enumeration with an exception.
			var items = new ImagedComboBoxItem[icb_primary_connection.Items.Count];
			int itemIndex=0;
			foreach(ImagedComboBoxItem item in this.icb_primary_connection.Items) {
				items[itemIndex]=item;
				itemIndex++;
			}
			foreach(ImagedComboBoxItem item in items) {
				bool b_in=false;
				try {
					// Fixed entries are always kept. An interface entry stays only if its GUID is
					// in the new list. A Tag that is not an InterfaceData throws on the cast, is
					// swallowed and leaves b_in false, so that item is removed.
					if(item.Tag==null) {
						b_in=true;
					} else {
						IxledorNOWServiceClient.InterfaceData listedInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
						foreach(IxledorNOWServiceClient.InterfaceData interfaceData in interfaceDatas) {
							if(Comparators.CompareGuidStrings(listedInterface.Guid, interfaceData.Guid)) {
								b_in=true;
								break;
							}
						}
					}
				} catch(Exception) {
				}
				if(!b_in) {
					this.icb_primary_connection.Items.Remove(item);
				}
			}
			Graphics g=this.icb_primary_connection.CreateGraphics();
			float f_width=this.icb_primary_connection.Width;
			foreach(IxledorNOWServiceClient.InterfaceData interfaceData in interfaceDatas) {
				if(interfaceData==null) {
					continue;
				}
				bool b_is_there=false;

				foreach(ImagedComboBoxItem item in this.icb_primary_connection.Items) {
					if(item.Tag!=null) {
						IxledorNOWServiceClient.InterfaceData listedInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
						if(Comparators.CompareGuidStrings(listedInterface.Guid, interfaceData.Guid)) {
							// Known interfaces get the fresh InterfaceData, so later reads see
							// current state. The selected one is revalidated at once because its
							// data may have changed.
							item.Tag=interfaceData;
							b_is_there=true;
							if(this.icb_primary_connection.SelectedItem==item) {
								bool b_error=false;
								string s_error="";
								start_validateInternetConnection(ref b_error, ref s_error);
							}
							break;
						}
					}
				}
				if(!b_is_there) {
					try {
						ImagedComboBoxItem item=new ImagedComboBoxItem();
						item.Text=interfaceData.Name;
						// Without feature 3, mobile uplinks are still listed but get a suffix.
						// start_validateInternetConnection rejects them when chosen.
						if(interfaceData.Type==IxledorNOWServiceClient.InterfaceType.Mobile&&!FeatureFlags2.GetInstance().IsFeatureAvailable(3)) {
							item.Text=item.Text+ResourceStrings.GetString(-1639323374);
						}
						item.Icon=GetIconIndex(interfaceData.Type);
						item.Tag=interfaceData;
						Console.WriteLine(ResourceStrings.GetString(-1639323335)+item.Text.ToString());
						this.icb_primary_connection.Items.Add(item);
						// Only newly added names are measured. The drop-down widens to the longest
						// one but never shrinks below the box width. For example, a 294-pixel box
						// and a 350-pixel name give DropDownWidth 350.
						float w=g.MeasureString(interfaceData.Name, this.icb_primary_connection.Font).Width;
						if(w>f_width) {
							f_width=w;
						}
					} catch(Exception e) {
						System.Console.WriteLine(MethodInfo.GetCurrentMethod().Name);
						System.Console.WriteLine(e.ToString());
					}
				}
			}
			g.Dispose();

			int index=0;
			foreach(ImagedComboBoxItem item in this.icb_primary_connection.Items) {
				if(item.Tag==null) {
					// The fixed entries are matched back from hotspotSettings.internetGuid through
					// the same marker values bt_start_Click writes. SelectedIndex is set only when
					// it differs, which avoids a redundant SelectedIndexChanged and its
					// validation.
					if((this.hotspotSettings.internetGuid==ResourceStrings.GetString(-1639359999)&&item.Text.ToString()=="Runs without WiFi")||(this.hotspotSettings.internetGuid=="DISABLED"&&this.isAccessPointModus(item.Text.ToString()))) {
						if(this.icb_primary_connection.SelectedIndex!=index) {
							this.icb_primary_connection.SelectedIndex=index;
						}
						break;
					}
				} else {
					IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					if(Comparators.CompareGuidStrings(interfaceData.Guid, this.hotspotSettings.internetGuid)) {
						if(this.icb_primary_connection.SelectedIndex!=index) {
							this.icb_primary_connection.SelectedIndex=index;
						}
						break;
					}
				}
				index++;
			}

			// index reaches Count only when the loop finished without a match. In that case the
			// first entry, "Runs without WiFi", is selected.
			if(index==this.icb_primary_connection.Items.Count&&this.icb_primary_connection.Items.Count>0) {
				this.icb_primary_connection.SelectedIndex=0;
			}
			this.icb_primary_connection.DropDownWidth=Convert.ToInt32(f_width);
		}
		updateUpPluginButton();
		showInternetControls();
		this.icb_primary_connection.ResumeLayout();
	}

	/// <summary>
	/// Icon-Index für einen Interface-Typ
	/// </summary>
	private int GetIconIndex(IxledorNOWServiceClient.InterfaceType type) {
		// Wi-Fi gets image 1, Bluetooth and Mobile image 2, everything else image 0, all indices
		// into imgl_state.
		switch(type) {
			case IxledorNOWServiceClient.InterfaceType.Wifi:
				return 1;
			case IxledorNOWServiceClient.InterfaceType.Bluetooth:
			case IxledorNOWServiceClient.InterfaceType.Mobile:
				return 2;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Zeigt den Plugin-Button der Internetverbindung, falls Einstellungen vorhanden sind
	/// </summary>
	private void updateUpPluginButton() {
		// The button is shown and enabled together, only for a selected interface that has at
		// least one upstream plugin collection.
		bool b_visible=false;
		if(icb_primary_connection.SelectedItem!=null) {
			ImagedComboBoxItem item=icb_primary_connection.SelectedItem;
			if(item!=null&&item.Tag!=null&&item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				if(interfaceData.upstreamSettings.Length>0) {
					b_visible=true;
				}
			}
		}
		bt_up_plugin.Visible=b_visible;
		bt_up_plugin.Enabled=b_visible;
	}

	/// <summary>
	/// Zeigt den Plugin-Button des Adapters, falls Einstellungen vorhanden sind
	/// </summary>
	private void updateDownPluginButton() {
		// Same rule as updateUpPluginButton, for the selected adapter's downstream settings.
		bool b_visible=false;
		if(icb_secondary_connection.SelectedItem!=null) {
			ImagedComboBoxItem item=icb_secondary_connection.SelectedItem;
			if(item!=null&&item.Tag!=null&&item.Tag is IxledorNOWServiceClient.InterfaceData) {
				IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				if(interfaceData.downstreamSettings.Length>0) {
					b_visible=true;
				}
			}
		}
		bt_down_plugin.Visible=b_visible;
		bt_down_plugin.Enabled=b_visible;
	}

	/// <summary>
	/// Aktualisierung der den Modi-ComboboxItems
	/// </summary>
	private void setModeValues() {
		this.cbMode.SuspendLayout();
		try {
			// A null SelectedItem throws here. The catch below logs it, and ResumeLayout and the
			// tooltip updates still run. The fixed "no adapter" entry has a null Tag, which leaves
			// cbMode empty.
			IxledorNOWServiceClient.InterfaceData adapter=(IxledorNOWServiceClient.InterfaceData)icb_secondary_connection.SelectedItem.Tag;
			this.cbMode.Items.Clear();
			if(adapter!=null) {
				// Clearing and refilling cbMode can change its selection, which fires
				// cbMode_SelectedIndexChanged with its validators.
				foreach(IxledorNOWServiceClient.SharingMode sm in adapter.SupportedModes) {
					ImagedComboBoxItem item=new ImagedComboBoxItem();
					item.Tag=sm;
					item.Icon=GetIconIndex(sm);
					item.Text=TextHelpers.MethodToString(sm, ',');
					this.cbMode.Items.Add(item);
				}

				int index=0;
				foreach(ImagedComboBoxItem item in this.cbMode.Items) {
					try {
						if(item!=null) {
							IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
							// The mode with both the same type and the same encryption as
							// hotspotSettings.currentAPMode is preselected. If none matches, the
							// first mode is used.
							if(sm.mode.Equals(hotspotSettings.currentAPMode.mode)&&sm.enc.Equals(hotspotSettings.currentAPMode.enc)) {
								this.cbMode.SelectedIndex=index;
								break;
							}
						}
					} catch(Exception e) {
						log.Error(ResourceStrings.GetString(-1639323337), e);
					}
					index++;
				}
			}
			if(this.cbMode.SelectedItem==null&&this.cbMode.Items.Count>0) {
				this.cbMode.SelectedIndex=0;
			}
			showModeControls();
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639323302), e);
		}
		this.cbMode.ResumeLayout();
		setPasswordToolTip();
		setSsidToolTip();
	}

	/// <summary>
	/// Icon-Index für einen Modus
	/// </summary>
	private int GetIconIndex(IxledorNOWServiceClient.SharingMode sm) {
		// ADHOC and ACCESSPOINT modes get image 1, all others image 0 in imgl_state.
		switch(sm.mode) {
			case IxledorNOWServiceClient.SharingType.ADHOC:
			case IxledorNOWServiceClient.SharingType.ACCESSPOINT:
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// setzt lifeupdate für den SSID-Tooltip laut Modus
	/// </summary>
	private void setSsidToolTip() {
		try {
			if(cbMode.SelectedItem==null) {
				return;
			}
			ImagedComboBoxItem item=this.cbMode.SelectedItem;
			if(item==null) {
				return;
			}
			if(!(item.Tag is IxledorNOWServiceClient.SharingMode)) {
				return;
			}
			IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
			// Modes other than these three leave the previous tooltip in place.
			if(sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING) {
				toolTip1.SetToolTip(l_ssid, "Wifi Sharing is not configurable.");
				toolTip1.SetToolTip(tb_ssid, "Wifi Sharing is not configurable.");
			} else if(sm.mode==IxledorNOWServiceClient.SharingType.ADHOC||sm.mode==IxledorNOWServiceClient.SharingType.ACCESSPOINT) {
				toolTip1.SetToolTip(l_ssid, "Used if source of sharing is not neccessary to be an own device.");
				toolTip1.SetToolTip(tb_ssid, "Used if source of sharing is not neccessary to be an own device.");
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639323193), e);
		}
	}

	/// <summary>
	/// setzt lifeupdate für den Passwort-Tooltip laut Verschlüsselung
	/// </summary>
	private void setPasswordToolTip() {
		try {
			if(cbMode.SelectedItem==null) {
				return;
			}
			ImagedComboBoxItem item=this.cbMode.SelectedItem;
			if(item==null) {
				return;
			}
			if(!(item.Tag is IxledorNOWServiceClient.SharingMode)) {
				return;
			}
			IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
			// Each encryption gets its own tooltip; any other encryption leaves the previous text.
			if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WPA2_PSK_CCMP) {
				toolTip1.SetToolTip(l_password, "Used when shared network requires a WPA2 password.");
				toolTip1.SetToolTip(tb_password, "Used when shared network requires a WPA2 password.");
			} else if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WEP) {
				toolTip1.SetToolTip(l_password, "WEP is not secure. Used if shared network is used by legacy device such as mobile phones using bluetooth to pass PAN-Data.");
				toolTip1.SetToolTip(tb_password, "WEP is not secure. Used if shared network is used by legacy device such as mobile phones using bluetooth to pass PAN-Data.");
			} else if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WPA2_NONE) {
				toolTip1.SetToolTip(l_password, ResourceStrings.GetString(-1639322947));
				toolTip1.SetToolTip(tb_password, ResourceStrings.GetString(-1639322947));
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639323193), e);
		}
	}

	/// <summary>
	/// Hält die Adapter-Combobox auf dem Laufenden
	/// </summary>
	/// <param name="s_connection_name"></param>
	/// <param name="interfaceDatas"></param>
	private void setAdapters(string s_connection_name, IxledorNOWServiceClient.InterfaceData[] interfaceDatas) {
		this.icb_secondary_connection.SuspendLayout();
		// An empty or null list leaves a single placeholder entry with a null Tag and disables the
		// box. start_validateNetwork then returns early because the box is disabled.
		if(interfaceDatas==null||interfaceDatas.Length<1) {
			this.icb_secondary_connection.Items.Clear();

			ImagedComboBoxItem item=new ImagedComboBoxItem();
			item.Text=ResourceStrings.GetString(-1639322931);
			item.Tag=null;
			this.icb_secondary_connection.Items.Add(item);
			this.icb_secondary_connection.SelectedIndex=0;
			this.icb_secondary_connection.Enabled=false;
		} else {
			// The box is re-enabled because an earlier empty list may have disabled it.
			this.icb_secondary_connection.Enabled=true;
			var items = new ImagedComboBoxItem[icb_secondary_connection.Items.Count];
			int itemIndex=0;
			foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
				items[itemIndex]=item;
				itemIndex++;
			}
			foreach(ImagedComboBoxItem item in items) {
				bool b_in=false;
				try {
					// The placeholder entry has a null Tag. Reading its Guid throws, the catch
					// leaves b_in false and the placeholder is removed as soon as real adapters
					// arrive. Adapters without any supported mode are dropped the same way.
					IxledorNOWServiceClient.InterfaceData listedInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					foreach(IxledorNOWServiceClient.InterfaceData interfaceData in interfaceDatas) {
						if(Comparators.CompareGuidStrings(listedInterface.Guid, interfaceData.Guid)&&interfaceData.SupportedModes.Length>0) {
							b_in=true;
							break;
						}
					}
				} catch(Exception) {
				}
				if(!b_in) {
					this.icb_secondary_connection.Items.Remove(item);
				}
			}
			Graphics g=this.icb_secondary_connection.CreateGraphics();
			float f_width=this.icb_secondary_connection.Width;
			foreach(IxledorNOWServiceClient.InterfaceData interfaceData in interfaceDatas) {
				// Adapters with no supported modes are never added, so every entry in this box has
				// at least one mode for setModeValues.
				if(interfaceData!=null&&interfaceData.SupportedModes.Length>0) {
					bool b_is_there=false;

					foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
						IxledorNOWServiceClient.InterfaceData listedInterface=(IxledorNOWServiceClient.InterfaceData)item.Tag;
						if(Comparators.CompareGuidStrings(listedInterface.Guid, interfaceData.Guid)) {
							b_is_there=true;
							item.Tag=interfaceData;
							if(this.icb_secondary_connection.SelectedItem==item) {
								bool b_error=false;
								string s_error="";
								start_validateNetwork(ref b_error, ref s_error);
							}
							break;
						}
					}
					if(!b_is_there) {
						try {
							ImagedComboBoxItem item=new ImagedComboBoxItem();
							item.Text=interfaceData.Name;
							item.Icon=GetIconIndex(interfaceData.Type);
							item.Tag=interfaceData;
							this.icb_secondary_connection.Items.Add(item);
							float w=g.MeasureString(interfaceData.Name, this.icb_secondary_connection.Font).Width;
							if(w>f_width) {
								f_width=w;
							}
						} catch(Exception e) {
							log.Error(ResourceStrings.GetString(-1639322900), e);
						}
					}
				}
			}
			g.Dispose();

			// The adapter is chosen by priority. First the saved currentAPGuid, then the first
			// adapter with ADHOC, then ACCESSPOINT, then WIFI_SHARING, and finally index 0. Each
			// mode is searched over all adapters before the next mode. For example, with A
			// supporting only AP and B supporting ADHOC and nothing saved, B is chosen.
			Boolean connectionSelected=false;
			int index=0;
			foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
				IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
				if(Comparators.CompareGuidStrings(interfaceData.Guid, this.hotspotSettings.currentAPGuid)) {
					if(this.icb_secondary_connection.SelectedIndex!=index) {
						this.icb_secondary_connection.SelectedIndex=index;
					}
					connectionSelected=true;
					break;
				}
				index++;
			}

			if(!connectionSelected) {
				int candidateIndex=0;
				foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
					IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					foreach(IxledorNOWServiceClient.SharingMode sm in interfaceData.SupportedModes) {
						if(sm.mode==IxledorNOWServiceClient.SharingType.ADHOC) {
							this.icb_secondary_connection.SelectedIndex=candidateIndex;
							connectionSelected=true;
							break;
						}
					}

					if(connectionSelected) {
						break;
					}
					candidateIndex++;
				}
			}
			if(!connectionSelected) {
				int candidateIndex=0;
				foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
					IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					foreach(IxledorNOWServiceClient.SharingMode sm in interfaceData.SupportedModes) {
						if(sm.mode==IxledorNOWServiceClient.SharingType.ACCESSPOINT) {
							this.icb_secondary_connection.SelectedIndex=candidateIndex;
							connectionSelected=true;
							break;
						}
					}
					if(connectionSelected) {
						break;
					}
					candidateIndex++;
				}
			}
			if(!connectionSelected) {
				int candidateIndex=0;
				foreach(ImagedComboBoxItem item in this.icb_secondary_connection.Items) {
					IxledorNOWServiceClient.InterfaceData interfaceData=(IxledorNOWServiceClient.InterfaceData)item.Tag;
					foreach(IxledorNOWServiceClient.SharingMode sm in interfaceData.SupportedModes) {
						if(sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING) {
							this.icb_secondary_connection.SelectedIndex=candidateIndex;
							connectionSelected=true;
							break;
						}
					}
					if(connectionSelected) {
						break;
					}
					candidateIndex++;
				}
			}
			this.icb_secondary_connection.DropDownWidth=Convert.ToInt32(f_width);
			if(this.icb_secondary_connection.SelectedItem==null&&this.icb_secondary_connection.Items.Count>0) {
				this.icb_secondary_connection.SelectedIndex=0;
			}
			// The modes are rebuilt from the adapter just chosen, so cbMode matches the final
			// selection.
			setModeValues();
		}
		showAdapterControls();
		updateDownPluginButton();
		this.icb_secondary_connection.ResumeLayout();
	}

	/// <summary>
	/// setzt lifeupdate für SSID laut Modiauswahl
	/// </summary>
	private void setSSIDEnabled() {
		// Enabled by default. Only a selected WIFI_SHARING mode disables it; a missing or odd Tag
		// is swallowed and leaves it enabled.
		tb_ssid.Enabled=true;
		try {
			ImagedComboBoxItem item=this.cbMode.SelectedItem;
			if(item!=null) {
				IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
				if(sm.mode==IxledorNOWServiceClient.SharingType.WIFI_SHARING) {
					tb_ssid.Enabled=false;
				} else {
					tb_ssid.Enabled=true;
				}
			}
		} catch(Exception) {
		}
	}

	/// <summary>
	/// setzt lifeupdate für Passwort laut Encryptionmode
	/// </summary>
	private void setPasswordEnabled() {
		bool b_enabled=true;
		try {
			ImagedComboBoxItem item=this.cbMode.SelectedItem;
			// No selection or a non-mode Tag throws here and is swallowed, so the box stays
			// enabled. Only WPA2_NONE disables it.
			IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
			if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WPA2_NONE) {
				b_enabled=false;
			}
		} catch(Exception) {
		}
		if(!b_enabled) {
			Console.WriteLine(ResourceStrings.GetString(-1639322206));
			tb_password.Enabled=false;
			return;
		}
		Console.WriteLine(ResourceStrings.GetString(-1639322162));
		tb_password.Enabled=true;
	}

	/// <summary>
	/// Zeigt Bezeichnung und Auswahl des Adapters
	/// </summary>
	private void showAdapterControls() {
		l_adapter.Visible=true;
		icb_secondary_connection.Visible=true;
		toolTip1.SetToolTip(l_adapter, ResourceStrings.GetString(-1639322133));
		toolTip1.SetToolTip(icb_secondary_connection, ResourceStrings.GetString(-1639322133));
	}

	/// <summary>
	/// Zeigt Bezeichnung und Auswahl der Internetverbindung
	/// </summary>
	private void showInternetControls() {
		l_internet.Visible=true;
		icb_primary_connection.Visible=true;
		toolTip1.SetToolTip(l_internet, ResourceStrings.GetString(-1639322072));
		toolTip1.SetToolTip(icb_primary_connection, ResourceStrings.GetString(-1639322072));
	}

	/// <summary>
	/// Zeigt Bezeichnung und Auswahl des Modus
	/// </summary>
	private void showModeControls() {
		l_mode.Visible=true;
		cbMode.Visible=true;
		toolTip1.SetToolTip(l_mode, ResourceStrings.GetString(-1639321985));
		toolTip1.SetToolTip(cbMode, ResourceStrings.GetString(-1639321985));
	}

	/// <summary>
	/// Lädt die Modi des gewählten Adapters neu
	/// </summary>
	internal void ReloadSharingModes() {
		setModeValues();
	}

	/// <summary>
	/// Zeigt alle Eingabeelemente
	/// </summary>
	internal void ShowAllControls() {
		// OnServiceStateChanged enables tb_ssid and tb_password before calling this.
		// setSSIDEnabled and setPasswordEnabled come last so the selected mode can disable them
		// again.
		showInternetControls();
		updateUpPluginButton();
		showAdapterControls();
		updateDownPluginButton();
		showModeControls();
		setSSIDEnabled();
		setPasswordEnabled();
	}
	#endregion // Refresh Lists and Settings

	#region Form Helper
	/// <summary>
	/// Überträgt die Settings des Service in die Ansicht
	/// </summary>
	private void RefreshView() {
		// Without a window handle nothing happens; the view is filled by a later call. From
		// another thread the call is sent to the UI thread through Invoke.
		if(this.IsHandleCreated) {
			if(this.InvokeRequired) {
				if(this.IsHandleCreated) {
					this.Invoke(new RefreshDelegate(RefreshView));
				}
				return;
			}
			// The texts go in first. Adapters are built before internet connections because the
			// uplink validation compares against the selected adapter. Then modes are reloaded and
			// all five validators run.
			tb_ssid.Text=hotspotSettings.ssid;
			tb_password.Text=hotspotSettings.password;
			try {
				setAdapters(hotspotSettings.currentAPGuid, interfaceDatas);
			} catch(Exception e) {
				log.Error(ResourceStrings.GetString(-1639326988), e);
				// The failure is logged and rethrown, so the caller of SetSettings or
				// SetInterfaces sees it.
				throw;
			}
			try {
				setInternetConnections(hotspotSettings.internetGuid, interfaceDatas);
			} catch(Exception e) {
				log.Error(ResourceStrings.GetString(-1639326953), e);
				throw;
			}
			setModeValues();
			string s_error;
			start_ValidateInputdata(out s_error);
		}
	}
	/// <summary>
	/// setzt neue errors
	/// </summary>
	internal void RevalidateAll() {
		// Same handle and thread handling as RefreshView. It only reruns all validators and leaves
		// the lists unchanged.
		if(this.IsHandleCreated) {
			if(this.InvokeRequired) {
				if(this.IsHandleCreated) {
					this.Invoke(new ReloadDelegate(RevalidateAll));
				}
				return;
			}
			string s_error;
			start_ValidateInputdata(out s_error);
		}
	}
	/// <summary>
	/// Zeigt die Warnungen und führt den Zustandswechsel aus
	/// </summary>
	internal void ShowWarnings() {
		// Runs the warnings and the state change on the caller's thread, unlike bt_start_Click,
		// which uses a worker thread.
		WarnAndExecute();
	}
	/// <summary>
	/// setzt neue Settings, die vom Service gegeben werden
	/// </summary>
	/// <param name="hotspotSettings"></param>
	internal void SetSettings(IxledorNOWServiceClient.HotspotSettings hotspotSettings) {
		// The reference is stored as given, and later start clicks write into this same object.
		this.hotspotSettings=hotspotSettings;
		RefreshView();
	}
	/// <summary>
	/// setzt neue Interfaces, die vom Service gegeben werden
	/// </summary>
	/// <param name="interfaceDatas"></param>
	internal void SetInterfaces(IxledorNOWServiceClient.InterfaceData[] interfaceDatas) {
		this.interfaceDatas=interfaceDatas;
		// A null array leaves NoInterfaces unchanged. An empty array sets it, and RefreshView then
		// shows the no-adapter placeholder.
		if(this.interfaceDatas!=null) {
			if(this.interfaceDatas.Length==0) {
				NoInterfaces=true;
			} else {
				NoInterfaces=false;
			}
		}
		RefreshView();
	}
	#endregion // Form Helper

	#region apply settings to view
	/// <summary>
	/// wendet Settings des Service auf das View-Control an
	/// </summary>
	/// <param name="hotspotSettings"></param>
	public void ApplyHotspotSettings(IxledorNOWServiceClient.HotspotSettings hotspotSettings) {
		// hotspotSettings here is the parameter, not the field, and it is never stored. Only its
		// ssid and password reach the text boxes. A disabled mode box returns without any change.
		if(this.IsHandleCreated) {
			if(this.InvokeRequired) {
				if(this.IsHandleCreated) {
					this.Invoke(new ApplySettingsDelegate(ApplyHotspotSettings), hotspotSettings);
				}
				return;
			}
			try {
				if(!cbMode.Enabled) {
					return;
				}
				bool found=false;
				int index=0;
				// There is no break, so the last WPA2-PSK ad-hoc mode wins. index counts only
				// mode-tagged items, which matches SelectedIndex because setModeValues adds only
				// such items.
				foreach(ImagedComboBoxItem item in cbMode.Items) {
					if(item!=null&&item.Tag is IxledorNOWServiceClient.SharingMode) {
						IxledorNOWServiceClient.SharingMode sm=(IxledorNOWServiceClient.SharingMode)item.Tag;
						if(sm.enc==IxledorNOWServiceClient.EncryptionMethod.WPA2_PSK_CCMP&&sm.mode==IxledorNOWServiceClient.SharingType.ADHOC) {
							cbMode.SelectedIndex=index;
							found=true;
						}
						index++;
					}
				}
				// If no such mode exists, error 3473944578 is shown and the SSID and password are
				// not copied; validation and the menu refresh still run.
				if(!found) {
					Ixledor.Errors error=new Ixledor.Errors();
					error.errorCode=3473944578u;
					error.errorText="Couldn't parse values set from native instance. You are maybe using an old version of Ixledor Hotspot, that couldn't supported at this time.";
					Ixledor.ui.Exceptions.ShowError(error, "Invalid connection mode", log);
				} else {
					this.tb_ssid.Text=hotspotSettings.ssid;
					this.tb_password.Text=hotspotSettings.password;
				}
				string s_error;
				start_ValidateInputdata(out s_error);
				ConnectionManager.Instance().RefreshMenu();
			} catch(Exception e) {
				log.Error(ResourceStrings.GetString(-1639326857), e);
			}
		}
	}

	/// <summary>
	/// Passt die Ansicht an den Zustand des Service an
	/// </summary>
	/// <param name="state">Zustand</param>
	public void OnServiceStateChanged(ConnectionManager.ServiceState state) {
		try {
			// Stable states unlock editing, transitional states lock everything including the
			// start button and show a wait cursor, and SERVICE_MISSING locks editing but keeps the
			// start button usable so bt_start_Click can run the installer.
			switch(state) {
				case ConnectionManager.ServiceState.STOPPED:
				case ConnectionManager.ServiceState.RUNNING:
				case ConnectionManager.ServiceState.MODIFIED:
				case ConnectionManager.ServiceState.FAILED:
					tb_ssid.Enabled=true;
					tb_password.Enabled=true;
					icb_primary_connection.Enabled=true;
					icb_secondary_connection.Enabled=true;
					cbMode.Enabled=true;
					bt_up_plugin.Enabled=true;
					bt_down_plugin.Enabled=true;
					ShowAllControls();
					bt_start.Enabled=true;
					this.Cursor=Cursors.Default;
					break;
				case ConnectionManager.ServiceState.STARTING:
				case ConnectionManager.ServiceState.STOPPING:
				case ConnectionManager.ServiceState.INITIALIZING:
				case ConnectionManager.ServiceState.RELOADING:
				case ConnectionManager.ServiceState.BUSY:
					tb_ssid.Enabled=false;
					tb_password.Enabled=false;
					icb_primary_connection.Enabled=false;
					icb_secondary_connection.Enabled=false;
					cbMode.Enabled=false;
					bt_up_plugin.Enabled=false;
					bt_down_plugin.Enabled=false;
					bt_start.Enabled=false;
					this.Cursor=Cursors.WaitCursor;
					break;
				case ConnectionManager.ServiceState.SERVICE_MISSING:
					tb_ssid.Enabled=false;
					tb_password.Enabled=false;
					icb_primary_connection.Enabled=false;
					icb_secondary_connection.Enabled=false;
					cbMode.Enabled=false;
					bt_up_plugin.Enabled=false;
					bt_down_plugin.Enabled=false;
					bt_start.Enabled=true;
					this.Cursor=Cursors.Default;
					break;
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639322867), e);
		}
		try {
			// A second switch sets the button text, shield and tooltip. BUSY is not listed, so its
			// text stays as before. The shield appears only for SERVICE_MISSING when the user is
			// not an administrator.
			switch(state) {
				case ConnectionManager.ServiceState.STOPPED:
					bt_start.Text=ResourceStrings.GetString(-1639322840);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322788));
					break;
				case ConnectionManager.ServiceState.FAILED:
					bt_start.Text=ResourceStrings.GetString(-1639322764);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322726));
					break;
				case ConnectionManager.ServiceState.RUNNING:
					bt_start.Text=ResourceStrings.GetString(-1639322674);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322637));
					break;
				case ConnectionManager.ServiceState.STARTING:
					bt_start.Text=ResourceStrings.GetString(-1639322616);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322575));
					break;
				case ConnectionManager.ServiceState.STOPPING:
					bt_start.Text=ResourceStrings.GetString(-1639322538);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322497));
					break;
				case ConnectionManager.ServiceState.INITIALIZING:
					bt_start.Text=ResourceStrings.GetString(-1639326754);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322476));
					break;
				case ConnectionManager.ServiceState.SERVICE_MISSING:
					bt_start.Text=ResourceStrings.GetString(-1639322450);
					if(IsAdministrator()) {
						SetButtonShield(bt_start, false);
					} else {
						SetButtonShield(bt_start, true);
					}
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322414));
					break;
				case ConnectionManager.ServiceState.MODIFIED:
					bt_start.Text=ResourceStrings.GetString(-1639322353);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322318));
					break;
				case ConnectionManager.ServiceState.RELOADING:
					bt_start.Text=ResourceStrings.GetString(-1639322297);
					SetButtonShield(bt_start, false);
					toolTip1.SetToolTip(bt_start, ResourceStrings.GetString(-1639322258));
					break;
			}
		} catch(Exception e) {
			log.Error(ResourceStrings.GetString(-1639322867), e);
		}
	}
	#endregion // apply settings to view

	#region Designer
	protected override void Dispose(bool disposing) {
		if(disposing&&components!=null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout tree and wires the events. The designer sets the SSID box MaxLength to 32
	/// and the password box to 63, the same upper bounds the validators enforce.
	/// </summary>
	private void InitializeComponent() {
		this.components=new System.ComponentModel.Container();
		this.tlp_body=new TableLayoutPanel();
		this.bt_start=new Button();
		this.tlp_settings=new TableLayoutPanel();
		this.bt_up_plugin=new Button();
		this.icb_primary_connection=new ImagedComboBox();
		this.imgl_state=new ImageList(this.components);
		this.tb_password=new ExtensionedTextBox();
		this.tb_ssid=new ExtensionedTextBox();
		this.cb_hotspot_settings=new CollapsiblePanel();
		this.l_adapter_settings=new Label();
		this.tlp_adapter_settings=new TableLayoutPanel();
		this.bt_down_plugin=new Button();
		this.flowLayoutPanel7=new FlowLayoutPanel();
		this.l_mode=new Label();
		this.i_mode_error=new ErrorBox();
		this.flowLayoutPanel4=new FlowLayoutPanel();
		this.l_adapter=new Label();
		this.i_adapter_error=new ErrorBox();
		this.i_adapter_warning=new ErrorBox();
		this.l_adapter_error=new Label();
		this.cbMode=new ImagedComboBox();
		this.icb_secondary_connection=new ImagedComboBox();
		this.flowLayoutPanel1=new FlowLayoutPanel();
		this.l_ssid=new Label();
		this.i_ssid_error=new ErrorBox();
		this.i_ssid_warning=new ErrorBox();
		this.l_s_error=new Label();
		this.flowLayoutPanel2=new FlowLayoutPanel();
		this.l_password=new Label();
		this.i_password_error=new ErrorBox();
		this.l_p_error=new Label();
		this.tableLayoutPanel1=new TableLayoutPanel();
		this.flowLayoutPanel5=new FlowLayoutPanel();
		this.l_internet=new Label();
		this.i_internet_error=new ErrorBox();
		this.i_internet_warning=new ErrorBox();
		this.l_internet_error=new Label();
		this.flowLayoutPanel6=new FlowLayoutPanel();
		this.pb_logo=new PictureBox();
		this.toolTip1=new ToolTip(this.components);
		this.l_mode_error=new Label();
		this.tlp_body.SuspendLayout();
		this.tlp_settings.SuspendLayout();
		this.cb_hotspot_settings.Panel1.SuspendLayout();
		this.cb_hotspot_settings.Panel2.SuspendLayout();
		this.tlp_adapter_settings.SuspendLayout();
		this.flowLayoutPanel7.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_mode_error)).BeginInit();
		this.flowLayoutPanel4.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_adapter_error)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.i_adapter_warning)).BeginInit();
		this.flowLayoutPanel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_ssid_error)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.i_ssid_warning)).BeginInit();
		this.flowLayoutPanel2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_password_error)).BeginInit();
		this.tableLayoutPanel1.SuspendLayout();
		this.flowLayoutPanel5.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_internet_error)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.i_internet_warning)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pb_logo)).BeginInit();
		this.SuspendLayout();
		//
		// tlp_body
		//
		this.tlp_body.ColumnCount=2;
		this.tlp_body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		this.tlp_body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		this.tlp_body.Controls.Add(this.bt_start, 1, 1);
		this.tlp_body.Controls.Add(this.tlp_settings, 0, 0);
		this.tlp_body.Controls.Add(this.pb_logo, 0, 1);
		this.tlp_body.Dock=DockStyle.Fill;
		this.tlp_body.Location=new Point(0, 0);
		this.tlp_body.Name=ResourceStrings.GetString(-1639365972);
		this.tlp_body.RowCount=2;
		this.tlp_body.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
		this.tlp_body.RowStyles.Add(new RowStyle());
		this.tlp_body.Size=new Size(310, 387);
		this.tlp_body.TabIndex=1;
		//
		// bt_start
		//
		this.bt_start.BackColor=SystemColors.ButtonFace;
		this.bt_start.Dock=DockStyle.Bottom;
		this.bt_start.ForeColor=SystemColors.ControlText;
		this.bt_start.Location=new Point(158, 354);
		this.bt_start.Margin=new Padding(3, 3, 9, 3);
		this.bt_start.Name=ResourceStrings.GetString(-1639326802);
		this.bt_start.Size=new Size(143, 30);
		this.bt_start.TabIndex=10;
		this.bt_start.Text=ResourceStrings.GetString(-1639326754);
		this.bt_start.UseVisualStyleBackColor=false;
		this.bt_start.Click+=new EventHandler(this.bt_start_Click);
		//
		// tlp_settings
		//
		this.tlp_settings.AutoSize=true;
		this.tlp_settings.BackColor=SystemColors.ControlLightLight;
		this.tlp_settings.ColumnCount=1;
		this.tlp_body.SetColumnSpan(this.tlp_settings, 2);
		this.tlp_settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		this.tlp_settings.Controls.Add(this.bt_up_plugin, 0, 6);
		this.tlp_settings.Controls.Add(this.icb_primary_connection, 0, 5);
		this.tlp_settings.Controls.Add(this.tb_password, 0, 3);
		this.tlp_settings.Controls.Add(this.tb_ssid, 0, 1);
		this.tlp_settings.Controls.Add(this.cb_hotspot_settings, 0, 7);
		this.tlp_settings.Controls.Add(this.flowLayoutPanel1, 0, 0);
		this.tlp_settings.Controls.Add(this.flowLayoutPanel2, 0, 2);
		this.tlp_settings.Controls.Add(this.tableLayoutPanel1, 0, 4);
		this.tlp_settings.Dock=DockStyle.Fill;
		this.tlp_settings.Location=new Point(3, 0);
		this.tlp_settings.Margin=new Padding(3, 0, 3, 0);
		this.tlp_settings.Name=ResourceStrings.GetString(-1639326781);
		this.tlp_settings.Padding=new Padding(0, 3, 0, 0);
		this.tlp_settings.RowCount=10;
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.RowStyles.Add(new RowStyle());
		this.tlp_settings.Size=new Size(304, 351);
		this.tlp_settings.TabIndex=9;
		//
		// bt_up_plugin
		//
		this.bt_up_plugin.BackColor=SystemColors.ButtonFace;
		this.bt_up_plugin.Dock=DockStyle.Top;
		this.bt_up_plugin.ForeColor=Color.Black;
		this.bt_up_plugin.Location=new Point(3, 145);
		this.bt_up_plugin.Name=ResourceStrings.GetString(-1639326729);
		this.bt_up_plugin.Size=new Size(298, 23);
		this.bt_up_plugin.TabIndex=12;
		this.bt_up_plugin.Text=ResourceStrings.GetString(-1639326690);
		this.bt_up_plugin.UseVisualStyleBackColor=false;
		this.bt_up_plugin.Click+=new EventHandler(this.bt_up_plugin_Click);
		//
		// icb_primary_connection
		//
		this.icb_primary_connection.AutoComplete=false;
		this.icb_primary_connection.BorderColor=Color.Black;
		this.icb_primary_connection.BorderStyle=IconComboBox.DrawingStyle.Standard;
		this.icb_primary_connection.Dock=DockStyle.Fill;
		this.icb_primary_connection.DrawMode=DrawMode.OwnerDrawVariable;
		this.icb_primary_connection.DropDownHeight=294;
		this.icb_primary_connection.DropDownStyle=ComboBoxStyle.DropDownList;
		this.icb_primary_connection.FlatStyle=FlatStyle.Flat;
		this.icb_primary_connection.Font=new Font(ResourceStrings.GetString(-1639364494), 8.25F);
		this.icb_primary_connection.FormattingEnabled=true;
		this.icb_primary_connection.FullRowSelect=true;
		this.icb_primary_connection.GridLines=false;
		this.icb_primary_connection.HighlightStyle=IconComboBox.DrawingStyle.Office;
		this.icb_primary_connection.ImageList=this.imgl_state;
		this.icb_primary_connection.IndentationSize=16;
		this.icb_primary_connection.IntegralHeight=false;
		this.icb_primary_connection.Location=new Point(5, 114);
		this.icb_primary_connection.Margin=new Padding(5, 3, 5, 7);
		this.icb_primary_connection.MaxDropDownItems=10;
		this.icb_primary_connection.Name=ResourceStrings.GetString(-1639326670);
		this.icb_primary_connection.Size=new Size(294, 21);
		this.icb_primary_connection.TabIndex=5;
		this.icb_primary_connection.TextBoxIcon=false;
		this.icb_primary_connection.SelectedIndexChanged+=new EventHandler(this.icb_primary_connection_SelectedIndexChanged);
		//
		// imgl_state
		//
		this.imgl_state.ColorDepth=ColorDepth.Depth8Bit;
		this.imgl_state.ImageSize=new Size(16, 16);
		this.imgl_state.TransparentColor=Color.Transparent;
		//
		// tb_password
		//
		this.tb_password.BorderColor=Color.Empty;
		this.tb_password.BorderStyle=BorderStyle.FixedSingle;
		this.tb_password.Dock=DockStyle.Fill;
		this.tb_password.Font=new Font(ResourceStrings.GetString(-1639364494), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		this.tb_password.Location=new Point(5, 68);
		this.tb_password.Margin=new Padding(5, 3, 5, 7);
		this.tb_password.MaxLength=63;
		this.tb_password.Name=ResourceStrings.GetString(-1639326681);
		this.tb_password.PasswordChar='•';
		this.tb_password.Size=new Size(294, 20);
		this.tb_password.TabIndex=3;
		this.tb_password.TextChanged+=new EventHandler(this.tb_password_TextChanged);
		this.tb_password.Leave+=new EventHandler(this.tb_password_Leave);
		this.tb_password.Enter+=new EventHandler(this.tb_password_Enter);
		//
		// tb_ssid
		//
		this.tb_ssid.BorderColor=Color.Empty;
		this.tb_ssid.BorderStyle=BorderStyle.FixedSingle;
		this.tb_ssid.Dock=DockStyle.Fill;
		this.tb_ssid.ImeMode=ImeMode.NoControl;
		this.tb_ssid.Location=new Point(5, 22);
		this.tb_ssid.Margin=new Padding(5, 3, 5, 7);
		this.tb_ssid.MaxLength=32;
		this.tb_ssid.Name=ResourceStrings.GetString(-1639326636);
		this.tb_ssid.Size=new Size(294, 20);
		this.tb_ssid.TabIndex=1;
		this.tb_ssid.TextChanged+=new EventHandler(this.tb_ssid_TextChanged);
		//
		// cb_hotspot_settings
		//
		this.cb_hotspot_settings.AutoSize=true;
		this.cb_hotspot_settings.BackColor=Color.FromArgb(195, 213, 221);
		this.cb_hotspot_settings.BorderStyle=BorderStyle.FixedSingle;
		this.cb_hotspot_settings.Dock=DockStyle.Top;
		this.cb_hotspot_settings.HeaderBorderColor=Color.Transparent;
		this.cb_hotspot_settings.HeaderHeight=23;
		this.cb_hotspot_settings.Location=new Point(5, 174);
		this.cb_hotspot_settings.Margin=new Padding(5, 3, 5, 3);
		this.cb_hotspot_settings.Name=ResourceStrings.GetString(-1639326651);
		this.cb_hotspot_settings.Open=true;
		//
		// cb_hotspot_settings.Panel1
		//
		this.cb_hotspot_settings.Panel1.Controls.Add(this.l_adapter_settings);
		this.cb_hotspot_settings.Panel1.Dock=DockStyle.Fill;
		this.cb_hotspot_settings.Panel1.Location=new Point(2, 0);
		this.cb_hotspot_settings.Panel1.Margin=new Padding(0);
		this.cb_hotspot_settings.Panel1.Name=ResourceStrings.GetString(-1639350384);
		this.cb_hotspot_settings.Panel1.Size=new Size(264, 23);
		this.cb_hotspot_settings.Panel1.TabIndex=2;
		//
		// cb_hotspot_settings.Panel2
		//
		this.cb_hotspot_settings.Panel2.AutoSize=true;
		this.cb_hotspot_settings.Panel2.Controls.Add(this.tlp_adapter_settings);
		this.cb_hotspot_settings.Panel2.Dock=DockStyle.Fill;
		this.cb_hotspot_settings.Panel2.Location=new Point(0, 23);
		this.cb_hotspot_settings.Panel2.Margin=new Padding(0);
		this.cb_hotspot_settings.Panel2.Name=ResourceStrings.GetString(-1639350398);
		this.cb_hotspot_settings.Panel2.Size=new Size(292, 120);
		this.cb_hotspot_settings.Panel2.TabIndex=3;
		this.cb_hotspot_settings.Size=new Size(294, 145);
		this.cb_hotspot_settings.TabIndex=6;
		//
		// l_adapter_settings
		//
		this.l_adapter_settings.Dock=DockStyle.Left;
		this.l_adapter_settings.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Bold, GraphicsUnit.Pixel);
		this.l_adapter_settings.ForeColor=Color.Black;
		this.l_adapter_settings.Location=new Point(0, 0);
		this.l_adapter_settings.Name=ResourceStrings.GetString(-1639326609);
		this.l_adapter_settings.Padding=new Padding(1, 0, 0, 0);
		this.l_adapter_settings.Size=new Size(71, 23);
		this.l_adapter_settings.TabIndex=1;
		this.l_adapter_settings.Text=ResourceStrings.GetString(-1639326573);
		this.l_adapter_settings.TextAlign=ContentAlignment.MiddleLeft;
		//
		// tlp_adapter_settings
		//
		this.tlp_adapter_settings.AutoSize=true;
		this.tlp_adapter_settings.ColumnCount=1;
		this.tlp_adapter_settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		this.tlp_adapter_settings.Controls.Add(this.bt_down_plugin, 0, 2);
		this.tlp_adapter_settings.Controls.Add(this.flowLayoutPanel7, 0, 3);
		this.tlp_adapter_settings.Controls.Add(this.flowLayoutPanel4, 0, 0);
		this.tlp_adapter_settings.Controls.Add(this.cbMode, 0, 4);
		this.tlp_adapter_settings.Controls.Add(this.icb_secondary_connection, 0, 1);
		this.tlp_adapter_settings.Dock=DockStyle.Top;
		this.tlp_adapter_settings.Location=new Point(0, 0);
		this.tlp_adapter_settings.Name=ResourceStrings.GetString(-1639365557);
		this.tlp_adapter_settings.RowCount=5;
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle());
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle());
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle());
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle());
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle());
		this.tlp_adapter_settings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
		this.tlp_adapter_settings.Size=new Size(292, 120);
		this.tlp_adapter_settings.TabIndex=0;
		//
		// bt_down_plugin
		//
		this.bt_down_plugin.BackColor=SystemColors.ButtonFace;
		this.bt_down_plugin.Dock=DockStyle.Top;
		this.bt_down_plugin.ForeColor=Color.Black;
		this.bt_down_plugin.Location=new Point(3, 49);
		this.bt_down_plugin.Name=ResourceStrings.GetString(-1639326592);
		this.bt_down_plugin.Size=new Size(286, 23);
		this.bt_down_plugin.TabIndex=12;
		this.bt_down_plugin.Text=ResourceStrings.GetString(-1639326690);
		this.bt_down_plugin.UseVisualStyleBackColor=false;
		this.bt_down_plugin.Click+=new EventHandler(this.bt_down_plugin_Click);
		//
		// flowLayoutPanel7
		//
		this.flowLayoutPanel7.AutoSize=true;
		this.flowLayoutPanel7.Controls.Add(this.l_mode);
		this.flowLayoutPanel7.Controls.Add(this.i_mode_error);
		this.flowLayoutPanel7.Controls.Add(this.l_mode_error);
		this.flowLayoutPanel7.Dock=DockStyle.Left;
		this.flowLayoutPanel7.Location=new Point(0, 75);
		this.flowLayoutPanel7.Margin=new Padding(0);
		this.flowLayoutPanel7.Name=ResourceStrings.GetString(-1639326550);
		this.flowLayoutPanel7.Size=new Size(111, 16);
		this.flowLayoutPanel7.TabIndex=11;
		//
		// l_mode
		//
		this.l_mode.AutoSize=true;
		this.l_mode.Dock=DockStyle.Left;
		this.l_mode.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_mode.ForeColor=SystemColors.ControlText;
		this.l_mode.Location=new Point(3, 0);
		this.l_mode.Name=ResourceStrings.GetString(-1639326501);
		this.l_mode.Size=new Size(83, 16);
		this.l_mode.TabIndex=8;
		this.l_mode.Text=ResourceStrings.GetString(-1639326517);
		this.l_mode.TextAlign=ContentAlignment.MiddleLeft;
		//
		// i_mode_error
		//
		this.i_mode_error.Image=ImageResources.GetErrorImage();
		this.i_mode_error.Location=new Point(89, 0);
		this.i_mode_error.Margin=new Padding(0);
		this.i_mode_error.Name=ResourceStrings.GetString(-1639326468);
		this.i_mode_error.Size=new Size(16, 16);
		this.i_mode_error.TabIndex=9;
		this.i_mode_error.TabStop=false;
		this.i_mode_error.Visible=false;
		//
		// flowLayoutPanel4
		//
		this.flowLayoutPanel4.AutoSize=true;
		this.flowLayoutPanel4.Controls.Add(this.l_adapter);
		this.flowLayoutPanel4.Controls.Add(this.i_adapter_error);
		this.flowLayoutPanel4.Controls.Add(this.i_adapter_warning);
		this.flowLayoutPanel4.Controls.Add(this.l_adapter_error);
		this.flowLayoutPanel4.Dock=DockStyle.Left;
		this.flowLayoutPanel4.Location=new Point(0, 0);
		this.flowLayoutPanel4.Margin=new Padding(0);
		this.flowLayoutPanel4.Name=ResourceStrings.GetString(-1639361950);
		this.flowLayoutPanel4.Size=new Size(112, 16);
		this.flowLayoutPanel4.TabIndex=10;
		//
		// l_adapter
		//
		this.l_adapter.AutoSize=true;
		this.l_adapter.Dock=DockStyle.Left;
		this.l_adapter.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_adapter.ForeColor=SystemColors.ControlText;
		this.l_adapter.Location=new Point(3, 0);
		this.l_adapter.Name=ResourceStrings.GetString(-1639326484);
		this.l_adapter.Size=new Size(68, 16);
		this.l_adapter.TabIndex=4;
		this.l_adapter.Text=ResourceStrings.GetString(-1639326447);
		this.l_adapter.TextAlign=ContentAlignment.MiddleLeft;
		//
		// i_adapter_error
		//
		this.i_adapter_error.Image=ImageResources.GetErrorImage();
		this.i_adapter_error.Location=new Point(74, 0);
		this.i_adapter_error.Margin=new Padding(0);
		this.i_adapter_error.Name=ResourceStrings.GetString(-1639326464);
		this.i_adapter_error.Size=new Size(16, 16);
		this.i_adapter_error.TabIndex=7;
		this.i_adapter_error.TabStop=false;
		this.i_adapter_error.Visible=false;
		//
		// i_adapter_warning
		//
		this.i_adapter_warning.Image=ImageResources.GetWarningImage();
		this.i_adapter_warning.Location=new Point(90, 0);
		this.i_adapter_warning.Margin=new Padding(0);
		this.i_adapter_warning.Name=ResourceStrings.GetString(-1639326411);
		this.i_adapter_warning.Size=new Size(16, 16);
		this.i_adapter_warning.TabIndex=8;
		this.i_adapter_warning.TabStop=false;
		this.i_adapter_warning.Visible=false;
		//
		// l_adapter_error
		//
		this.l_adapter_error.AutoSize=true;
		this.l_adapter_error.Dock=DockStyle.Left;
		this.l_adapter_error.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_adapter_error.ForeColor=Color.Red;
		this.l_adapter_error.Location=new Point(109, 0);
		this.l_adapter_error.Name=ResourceStrings.GetString(-1639326425);
		this.l_adapter_error.Size=new Size(0, 16);
		this.l_adapter_error.TabIndex=5;
		this.l_adapter_error.TextAlign=ContentAlignment.MiddleLeft;
		//
		// cbMode
		//
		this.cbMode.AutoComplete=false;
		this.cbMode.BorderColor=Color.Black;
		this.cbMode.BorderStyle=IconComboBox.DrawingStyle.Standard;
		this.cbMode.Dock=DockStyle.Fill;
		this.cbMode.DrawMode=DrawMode.OwnerDrawVariable;
		this.cbMode.DropDownHeight=282;
		this.cbMode.DropDownStyle=ComboBoxStyle.DropDownList;
		this.cbMode.FlatStyle=FlatStyle.Flat;
		this.cbMode.Font=new Font(ResourceStrings.GetString(-1639364494), 8.25F);
		this.cbMode.FormattingEnabled=true;
		this.cbMode.FullRowSelect=true;
		this.cbMode.GridLines=false;
		this.cbMode.HighlightStyle=IconComboBox.DrawingStyle.Office;
		this.cbMode.ImageList=this.imgl_state;
		this.cbMode.IndentationSize=16;
		this.cbMode.IntegralHeight=false;
		this.cbMode.Location=new Point(5, 94);
		this.cbMode.Margin=new Padding(5, 3, 5, 5);
		this.cbMode.MaxDropDownItems=10;
		this.cbMode.Name=ResourceStrings.GetString(-1639326378);
		this.cbMode.Size=new Size(282, 21);
		this.cbMode.TabIndex=8;
		this.cbMode.TextBoxIcon=false;
		this.cbMode.SelectedIndexChanged+=new EventHandler(this.cbMode_SelectedIndexChanged);
		//
		// icb_secondary_connection
		//
		this.icb_secondary_connection.AutoComplete=false;
		this.icb_secondary_connection.BorderColor=Color.Black;
		this.icb_secondary_connection.BorderStyle=IconComboBox.DrawingStyle.Standard;
		this.icb_secondary_connection.Dock=DockStyle.Fill;
		this.icb_secondary_connection.DrawMode=DrawMode.OwnerDrawVariable;
		this.icb_secondary_connection.DropDownHeight=282;
		this.icb_secondary_connection.DropDownStyle=ComboBoxStyle.DropDownList;
		this.icb_secondary_connection.FlatStyle=FlatStyle.Flat;
		this.icb_secondary_connection.Font=new Font(ResourceStrings.GetString(-1639364494), 8.25F);
		this.icb_secondary_connection.FormattingEnabled=true;
		this.icb_secondary_connection.FullRowSelect=true;
		this.icb_secondary_connection.GridLines=false;
		this.icb_secondary_connection.HighlightStyle=IconComboBox.DrawingStyle.Office;
		this.icb_secondary_connection.ImageList=this.imgl_state;
		this.icb_secondary_connection.IndentationSize=16;
		this.icb_secondary_connection.IntegralHeight=false;
		this.icb_secondary_connection.Location=new Point(5, 19);
		this.icb_secondary_connection.Margin=new Padding(5, 3, 5, 6);
		this.icb_secondary_connection.MaxDropDownItems=10;
		this.icb_secondary_connection.Name=ResourceStrings.GetString(-1639326344);
		this.icb_secondary_connection.Size=new Size(282, 21);
		this.icb_secondary_connection.TabIndex=6;
		this.icb_secondary_connection.TextBoxIcon=false;
		this.icb_secondary_connection.SelectedIndexChanged+=new EventHandler(this.icb_secondary_connection_SelectedIndexChanged);
		//
		// flowLayoutPanel1
		//
		this.flowLayoutPanel1.AutoSize=true;
		this.flowLayoutPanel1.Controls.Add(this.l_ssid);
		this.flowLayoutPanel1.Controls.Add(this.i_ssid_error);
		this.flowLayoutPanel1.Controls.Add(this.i_ssid_warning);
		this.flowLayoutPanel1.Controls.Add(this.l_s_error);
		this.flowLayoutPanel1.Dock=DockStyle.Left;
		this.flowLayoutPanel1.Location=new Point(0, 3);
		this.flowLayoutPanel1.Margin=new Padding(0);
		this.flowLayoutPanel1.Name=ResourceStrings.GetString(-1639326360);
		this.flowLayoutPanel1.Size=new Size(131, 16);
		this.flowLayoutPanel1.TabIndex=8;
		//
		// l_ssid
		//
		this.l_ssid.AutoSize=true;
		this.l_ssid.Dock=DockStyle.Left;
		this.l_ssid.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_ssid.ForeColor=SystemColors.ControlText;
		this.l_ssid.Location=new Point(3, 0);
		this.l_ssid.Name=ResourceStrings.GetString(-1639326311);
		this.l_ssid.Size=new Size(87, 16);
		this.l_ssid.TabIndex=1;
		this.l_ssid.Text=ResourceStrings.GetString(-1639326313);
		this.l_ssid.TextAlign=ContentAlignment.MiddleLeft;
		//
		// i_ssid_error
		//
		this.i_ssid_error.Anchor=AnchorStyles.Left;
		this.i_ssid_error.Image=ImageResources.GetErrorImage();
		this.i_ssid_error.Location=new Point(93, 0);
		this.i_ssid_error.Margin=new Padding(0);
		this.i_ssid_error.Name=ResourceStrings.GetString(-1639326280);
		this.i_ssid_error.Size=new Size(16, 16);
		this.i_ssid_error.TabIndex=2;
		this.i_ssid_error.TabStop=false;
		this.i_ssid_error.Visible=false;
		//
		// i_ssid_warning
		//
		this.i_ssid_warning.Image=ImageResources.GetWarningImage();
		this.i_ssid_warning.Location=new Point(109, 0);
		this.i_ssid_warning.Margin=new Padding(0);
		this.i_ssid_warning.Name=ResourceStrings.GetString(-1639326296);
		this.i_ssid_warning.Size=new Size(16, 16);
		this.i_ssid_warning.TabIndex=3;
		this.i_ssid_warning.TabStop=false;
		this.i_ssid_warning.Visible=false;
		//
		// l_s_error
		//
		this.l_s_error.AutoSize=true;
		this.l_s_error.Dock=DockStyle.Left;
		this.l_s_error.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_s_error.ForeColor=Color.Red;
		this.l_s_error.Location=new Point(128, 0);
		this.l_s_error.Name=ResourceStrings.GetString(-1639326248);
		this.l_s_error.Size=new Size(0, 16);
		this.l_s_error.TabIndex=5;
		this.l_s_error.TextAlign=ContentAlignment.MiddleLeft;
		//
		// flowLayoutPanel2
		//
		this.flowLayoutPanel2.AutoSize=true;
		this.flowLayoutPanel2.Controls.Add(this.l_password);
		this.flowLayoutPanel2.Controls.Add(this.i_password_error);
		this.flowLayoutPanel2.Controls.Add(this.l_p_error);
		this.flowLayoutPanel2.Dock=DockStyle.Left;
		this.flowLayoutPanel2.Location=new Point(0, 49);
		this.flowLayoutPanel2.Margin=new Padding(0);
		this.flowLayoutPanel2.Name=ResourceStrings.GetString(-1639326261);
		this.flowLayoutPanel2.Size=new Size(93, 16);
		this.flowLayoutPanel2.TabIndex=9;
		//
		// l_password
		//
		this.l_password.AutoSize=true;
		this.l_password.Dock=DockStyle.Left;
		this.l_password.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_password.ForeColor=SystemColors.ControlText;
		this.l_password.Location=new Point(3, 0);
		this.l_password.Name=ResourceStrings.GetString(-1639326212);
		this.l_password.Size=new Size(65, 16);
		this.l_password.TabIndex=3;
		this.l_password.Text=ResourceStrings.GetString(-1639362159);
		this.l_password.TextAlign=ContentAlignment.MiddleLeft;
		//
		// i_password_error
		//
		this.i_password_error.Anchor=AnchorStyles.Left;
		this.i_password_error.Image=ImageResources.GetErrorImage();
		this.i_password_error.Location=new Point(71, 0);
		this.i_password_error.Margin=new Padding(0);
		this.i_password_error.Name=ResourceStrings.GetString(-1639326230);
		this.i_password_error.Size=new Size(16, 16);
		this.i_password_error.TabIndex=4;
		this.i_password_error.TabStop=false;
		this.i_password_error.Visible=false;
		//
		// l_p_error
		//
		this.l_p_error.AutoSize=true;
		this.l_p_error.Dock=DockStyle.Left;
		this.l_p_error.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_p_error.ForeColor=Color.Red;
		this.l_p_error.Location=new Point(90, 0);
		this.l_p_error.Name=ResourceStrings.GetString(-1639326178);
		this.l_p_error.Size=new Size(0, 16);
		this.l_p_error.TabIndex=5;
		this.l_p_error.TextAlign=ContentAlignment.MiddleLeft;
		//
		// tableLayoutPanel1
		//
		this.tableLayoutPanel1.AutoSize=true;
		this.tableLayoutPanel1.AutoSizeMode=AutoSizeMode.GrowAndShrink;
		this.tableLayoutPanel1.ColumnCount=2;
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
		this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel5, 0, 0);
		this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel6, 1, 0);
		this.tableLayoutPanel1.Dock=DockStyle.Top;
		this.tableLayoutPanel1.Location=new Point(0, 95);
		this.tableLayoutPanel1.Margin=new Padding(0);
		this.tableLayoutPanel1.Name=ResourceStrings.GetString(-1639326207);
		this.tableLayoutPanel1.RowCount=1;
		this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
		this.tableLayoutPanel1.Size=new Size(304, 16);
		this.tableLayoutPanel1.TabIndex=10;
		//
		// flowLayoutPanel5
		//
		this.flowLayoutPanel5.AutoSize=true;
		this.flowLayoutPanel5.AutoSizeMode=AutoSizeMode.GrowAndShrink;
		this.flowLayoutPanel5.Controls.Add(this.l_internet);
		this.flowLayoutPanel5.Controls.Add(this.i_internet_error);
		this.flowLayoutPanel5.Controls.Add(this.i_internet_warning);
		this.flowLayoutPanel5.Controls.Add(this.l_internet_error);
		this.flowLayoutPanel5.Location=new Point(0, 0);
		this.flowLayoutPanel5.Margin=new Padding(0);
		this.flowLayoutPanel5.Name=ResourceStrings.GetString(-1639326155);
		this.flowLayoutPanel5.Size=new Size(95, 16);
		this.flowLayoutPanel5.TabIndex=14;
		this.flowLayoutPanel5.WrapContents=false;
		//
		// l_internet
		//
		this.l_internet.AutoSize=true;
		this.l_internet.Dock=DockStyle.Left;
		this.l_internet.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_internet.ForeColor=SystemColors.ControlText;
		this.l_internet.Location=new Point(3, 0);
		this.l_internet.Name=ResourceStrings.GetString(-1639326170);
		this.l_internet.Size=new Size(51, 16);
		this.l_internet.TabIndex=5;
		this.l_internet.Text=ResourceStrings.GetString(-1639326135);
		this.l_internet.TextAlign=ContentAlignment.MiddleLeft;
		//
		// i_internet_error
		//
		this.i_internet_error.Image=ImageResources.GetErrorImage();
		this.i_internet_error.Location=new Point(57, 0);
		this.i_internet_error.Margin=new Padding(0);
		this.i_internet_error.Name=ResourceStrings.GetString(-1639326138);
		this.i_internet_error.Size=new Size(16, 16);
		this.i_internet_error.TabIndex=6;
		this.i_internet_error.TabStop=false;
		this.i_internet_error.Visible=false;
		//
		// i_internet_warning
		//
		this.i_internet_warning.Image=ImageResources.GetWarningImage();
		this.i_internet_warning.Location=new Point(73, 0);
		this.i_internet_warning.Margin=new Padding(0);
		this.i_internet_warning.Name=ResourceStrings.GetString(-1639326101);
		this.i_internet_warning.Size=new Size(16, 16);
		this.i_internet_warning.TabIndex=7;
		this.i_internet_warning.TabStop=false;
		this.i_internet_warning.Visible=false;
		//
		// l_internet_error
		//
		this.l_internet_error.AutoSize=true;
		this.l_internet_error.Dock=DockStyle.Left;
		this.l_internet_error.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
		this.l_internet_error.ForeColor=Color.Red;
		this.l_internet_error.Location=new Point(92, 0);
		this.l_internet_error.Name=ResourceStrings.GetString(-1639326056);
		this.l_internet_error.Size=new Size(0, 16);
		this.l_internet_error.TabIndex=5;
		this.l_internet_error.TextAlign=ContentAlignment.MiddleLeft;
		//
		// flowLayoutPanel6
		//
		this.flowLayoutPanel6.Anchor=AnchorStyles.Right;
		this.flowLayoutPanel6.AutoSize=true;
		this.flowLayoutPanel6.FlowDirection=FlowDirection.RightToLeft;
		this.flowLayoutPanel6.Location=new Point(300, 8);
		this.flowLayoutPanel6.Margin=new Padding(0, 0, 5, 0);
		this.flowLayoutPanel6.Name=ResourceStrings.GetString(-1639326069);
		this.flowLayoutPanel6.Size=new Size(0, 0);
		this.flowLayoutPanel6.TabIndex=15;
		//
		// pb_logo
		//
		this.pb_logo.Dock=DockStyle.Fill;
		this.pb_logo.Location=new Point(9, 354);
		this.pb_logo.Margin=new Padding(9, 3, 3, 3);
		this.pb_logo.Name=ResourceStrings.GetString(-1639326027);
		this.pb_logo.Size=new Size(143, 30);
		this.pb_logo.TabIndex=11;
		this.pb_logo.TabStop=false;
		this.pb_logo.Click+=new EventHandler(this.pb_logo_Click);
		//
		// toolTip1
		//
		this.toolTip1.IsBalloon=true;
		this.toolTip1.ShowAlways=true;
		//
		// l_mode_error
		//
		this.l_mode_error.AutoSize=true;
		this.l_mode_error.Dock=DockStyle.Left;
		this.l_mode_error.Font=new Font(ResourceStrings.GetString(-1639364494), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
		this.l_mode_error.ForeColor=Color.Red;
		this.l_mode_error.ImageAlign=ContentAlignment.MiddleLeft;
		this.l_mode_error.Location=new Point(108, 0);
		this.l_mode_error.Name=ResourceStrings.GetString(-1639326046);
		this.l_mode_error.Size=new Size(0, 16);
		this.l_mode_error.TabIndex=10;
		//
		// HotspotSettingsControl
		//
		this.AutoScaleDimensions=new SizeF(6F, 13F);
		this.AutoScaleMode=AutoScaleMode.Font;
		this.Controls.Add(this.tlp_body);
		this.Name=ResourceStrings.GetString(-1639325995);
		this.Size=new Size(310, 387);
		this.Load+=new EventHandler(this.HotspotSettingsControl_Load);
		this.Paint+=new PaintEventHandler(this.HotspotSettingsControl_Paint);
		this.tlp_body.ResumeLayout(false);
		this.tlp_body.PerformLayout();
		this.tlp_settings.ResumeLayout(false);
		this.tlp_settings.PerformLayout();
		this.cb_hotspot_settings.Panel1.ResumeLayout(false);
		this.cb_hotspot_settings.Panel2.ResumeLayout(false);
		this.cb_hotspot_settings.Panel2.PerformLayout();
		this.tlp_adapter_settings.ResumeLayout(false);
		this.tlp_adapter_settings.PerformLayout();
		this.flowLayoutPanel7.ResumeLayout(false);
		this.flowLayoutPanel7.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_mode_error)).EndInit();
		this.flowLayoutPanel4.ResumeLayout(false);
		this.flowLayoutPanel4.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_adapter_error)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.i_adapter_warning)).EndInit();
		this.flowLayoutPanel1.ResumeLayout(false);
		this.flowLayoutPanel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_ssid_error)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.i_ssid_warning)).EndInit();
		this.flowLayoutPanel2.ResumeLayout(false);
		this.flowLayoutPanel2.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_password_error)).EndInit();
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.flowLayoutPanel5.ResumeLayout(false);
		this.flowLayoutPanel5.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.i_internet_error)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.i_internet_warning)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pb_logo)).EndInit();
		this.ResumeLayout(false);
	}
	#endregion //Designer

	/// <summary>
	/// Used by RefreshView to marshal itself onto the UI thread through Invoke.
	/// </summary>
	private delegate void RefreshDelegate();
	/// <summary>
	/// Used by RevalidateAll for the same Invoke marshalling.
	/// </summary>
	private delegate void ReloadDelegate();
	/// <summary>
	/// Used by ApplyHotspotSettings to pass its settings argument through Invoke to the UI thread.
	/// </summary>
	private delegate void ApplySettingsDelegate(IxledorNOWServiceClient.HotspotSettings hotspotSettings);
	private delegate void UpdateInterfacesDelegate(string s_guid, IxledorNOWServiceClient.InterfaceData[] interfaceDatas);
	private delegate void UpdateInterfacesCallback(string s_guid, IxledorNOWServiceClient.InterfaceData[] interfaceDatas);
}
