using System;
using System.Windows.Forms;

/// <summary>The tray icon's menu (one for the program) and the menus built from it.</summary>
internal sealed class ContextMenuProvider : ContextMenuStrip
{
	private static ContextMenuProvider instance;
	private readonly ToolStripMenuItem sharingItem;

	/// <summary>
	/// Private: the tray's one menu is got through GetInstance.
	/// </summary>
	private ContextMenuProvider()
	{
		Items.Add("Open", null, delegate { TrayAppForm.Controller.ShowMainWindow(); });
		// Disabled, as it only shows the state; SetSharingActive sets its text and tick.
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

	/// <summary>
	/// Builds a new, separate menu with only Open and Exit on each call; the caller owns it.
	/// </summary>
	public static ContextMenuStrip CreateMenu()
	{
		ContextMenuStrip menu = new ContextMenuStrip();
		menu.Items.Add("Open", null, delegate { TrayAppForm.Controller.ShowMainWindow(); });
		menu.Items.Add("Exit", null, delegate { TrayAppForm.GetInstance().ExitApplication(false); });
		return menu;
	}
}
