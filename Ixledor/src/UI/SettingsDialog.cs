using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixledor.Plugin.Settings;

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
		// null gives a dialog with no fields and only Apply.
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
		// Height grows 30 per setting above 90, at least 120: three settings give 180.
		ClientSize = new Size(320, Math.Max(120, boxes.Count * 30 + 90));
	}

	public void AddAppliedHandler(SettingsAppliedHandler handler) { Applied += handler; }

	private void OnApply(object sender, EventArgs e)
	{
		foreach (KeyValuePair<PluginSetting, TextBox> pair in boxes)
		{
			// A setting holding an int gets the text parsed; text that is no number becomes 0 and
			// is then validated. Others keep the text.
			object value = pair.Key.Value is int ? (object)(int.TryParse(pair.Value.Text, out int n) ? n : 0) : pair.Value.Text;
			string problem = pair.Key.Validation == null ? null : pair.Key.Validation.IsValid(value);
			// The first invalid value stops Apply and shows its message; the handlers are not
			// called and the dialog stays open.
			if (problem != null)
			{
				error.Text = (pair.Key.Title ?? pair.Key.Name) + ": " + problem;
				return;
			}
			pair.Key.Value = value;
		}
		// Handlers get the dialog's guid and the same collections, whose values were changed in
		// place.
		if (Applied != null) Applied(guid, collections);
		Close();
	}
}
