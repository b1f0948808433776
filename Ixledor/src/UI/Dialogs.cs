using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixledor.Library;
using Ixledor.Plugin.Settings;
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
		string enc = mode.enc == EncryptionMethod.WPA2_PSK_CCMP ? "WPA2" : mode.enc == EncryptionMethod.WEP ? "WEP" : "open";
		return ModeToString(mode.mode) + separator + " " + enc;
	}
}

internal struct WarningDialogResult
{
	public DialogResult Result;
	public bool DontShowAgain;
}

/// <summary>A warning with OK/Cancel and "don't show again", shown on the windows' thread.</summary>
internal static class WarningDialogs
{
	public static WarningDialogResult Show(string title, string text)
	{
		WarningDialogResult result = new WarningDialogResult();
		Ixledor.ui.UiThread.Run(delegate
		{
			using (Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(380, 150), StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, TopMost = true })
			{
				CheckBox dontShow = new CheckBox { Text = "Don't show this again", Location = new Point(12, 84), AutoSize = true };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(212, 114) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(296, 114) };
				form.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(356, 66) });
				form.Controls.AddRange(new Control[] { dontShow, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				result.Result = form.ShowDialog();
				result.DontShowAgain = dontShow.Checked;
			}
		});
		return result;
	}
}

/// <summary>Edits a plugin's settings; Apply checks each value and hands the collections to the handlers.</summary>
internal sealed class SettingsDialog : Form
{
	public delegate void SettingsAppliedHandler(string name, PluginSettingCollection[] settings);

	private event SettingsAppliedHandler Applied;
	private readonly string guid;
	private readonly PluginSettingCollection[] collections;
	private readonly Dictionary<PluginSetting, TextBox> boxes = new Dictionary<PluginSetting, TextBox>();
	private readonly Label error = new Label { Dock = DockStyle.Bottom, ForeColor = Color.Red, Height = 32 };

	public SettingsDialog(string title, string guid, PluginSettingCollection[] collections)
	{
		this.guid = guid;
		this.collections = collections ?? new PluginSettingCollection[0];
		Text = title;
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		StartPosition = FormStartPosition.Manual;
		TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(6) };
		foreach (PluginSettingCollection c in this.collections)
			foreach (PluginSetting s in c.settings.Values)
			{
				TextBox box = new TextBox { Text = Convert.ToString(s.Value), Width = 180 };
				boxes[s] = box;
				table.Controls.Add(new Label { Text = s.Title ?? s.Name, AutoSize = true, Anchor = AnchorStyles.Left });
				table.Controls.Add(box);
			}
		Button apply = new Button { Text = "Apply", Dock = DockStyle.Bottom };
		apply.Click += OnApply;
		Controls.Add(table);
		Controls.Add(error);
		Controls.Add(apply);
		ClientSize = new Size(320, Math.Max(120, boxes.Count * 30 + 90));
	}

	public void AddAppliedHandler(SettingsAppliedHandler handler) { Applied += handler; }

	private void OnApply(object sender, EventArgs e)
	{
		foreach (KeyValuePair<PluginSetting, TextBox> pair in boxes)
		{
			object value = pair.Key.Value is int ? (object)(int.TryParse(pair.Value.Text, out int n) ? n : 0) : pair.Value.Text;
			string problem = pair.Key.Validation == null ? null : pair.Key.Validation.IsValid(value);
			if (problem != null)
			{
				error.Text = (pair.Key.Title ?? pair.Key.Name) + ": " + problem;
				return;
			}
			pair.Key.Value = value;
		}
		if (Applied != null) Applied(guid, collections);
		Close();
	}
}
