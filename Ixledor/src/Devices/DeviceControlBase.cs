using System;
using System.Drawing;
using System.Windows.Forms;
using static Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>
/// One row of the device list: enable box, icon, name over address. Subclasses fill it from the
/// client data and handle the mouse.
/// </summary>
internal abstract class DeviceControlBase : UserControl
{
	/// <summary>
	/// Shared by all rows, so at most one row is highlighted at a time.
	/// </summary>
	private static DeviceControlBase hovered;
	private readonly object sync = new object();

	protected internal IxledorNOWClientData clientData;
	/// <summary>
	/// Starts checked; isEnabled reads this box.
	/// </summary>
	protected CheckBox checkBox = new CheckBox { Checked = true, Dock = DockStyle.Left, Width = 20 };
	protected ToolTip toolTip = new ToolTip();
	protected PictureBox picbox = new PictureBox { Dock = DockStyle.Left, Width = 24, SizeMode = PictureBoxSizeMode.Zoom };
	protected Label parentLabel = new Label { Dock = DockStyle.Top, Height = 16, Text = string.Empty, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
	protected Label childLabel = new Label { Dock = DockStyle.Top, Height = 16, Text = string.Empty };

	protected DeviceControlBase(IxledorNOWClientData clientData)
	{
		this.clientData = clientData;
		Height = 36;
		Dock = DockStyle.Top;
		Panel labels = new Panel { Dock = DockStyle.Fill };
		// Controls added later dock first: parentLabel sits above childLabel, and the checkbox
		// sits leftmost, then the icon.
		labels.Controls.Add(childLabel);
		labels.Controls.Add(parentLabel);
		Controls.Add(labels);
		Controls.Add(picbox);
		Controls.Add(checkBox);
		checkBox.CheckedChanged += delegate { UpdateIconToolTip(); };
		// Every child gets the handlers because mouse events on a child do not reach the row. The
		// checkbox is left out so that a click on it only toggles it.
		foreach (Control c in new Control[] { this, labels, picbox, parentLabel, childLabel })
		{
			c.Click += OnClick;
			c.Paint += OnPaint;
			c.MouseEnter += OnMouseEnter;
			c.MouseLeave += OnMouseLeave;
			c.MouseMove += OnMouseMove;
			c.MouseDown += OnMouseDown;
			c.MouseUp += OnMouseUp;
		}
	}

	protected object getLock() { return sync; }
	protected bool isEnabled() { return checkBox.Checked; }

	internal virtual void RefreshFromClient() { }
	protected virtual void UpdateIconToolTip() { }
	protected virtual void OnClick(object sender, EventArgs e) { }
	protected virtual void OnPaint(object sender, EventArgs e) { }
	protected virtual void OnMouseEnter(object sender, EventArgs e) { }
	protected virtual void OnMouseLeave(object sender, EventArgs e) { }
	protected virtual void OnMouseMove(object sender, EventArgs e) { }
	protected virtual void OnMouseDown(object sender, EventArgs e) { }
	protected virtual void OnMouseUp(object sender, EventArgs e) { }

	/// <summary>Highlights the row under the mouse (its address and service are its status line).</summary>
	internal static void UpdateHoverHighlight(DeviceControlBase row, string ip, Scannify.BaseServiceData service)
	{
		// A row the mouse enters takes the highlight from the previous row; a row the mouse leaves
		// clears it only if it holds it.
		bool inside = row.ClientRectangle.Contains(row.PointToClient(Control.MousePosition));
		if (inside && hovered != row)
		{
			// A disposed previous row is skipped, since it is no longer shown.
			if (hovered != null && !hovered.IsDisposed) hovered.BackColor = Color.Transparent;
			hovered = row;
			row.BackColor = SystemColors.GradientInactiveCaption;
		}
		else if (!inside && hovered == row)
		{
			hovered = null;
			row.BackColor = Color.Transparent;
		}
	}
}
