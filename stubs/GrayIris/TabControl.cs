// Stand-in for the GrayIris tab control library (GrayIris.Utilities.UI.Controls): the members the tray program's files call.
using System.Drawing;
using System.Windows.Forms;

namespace GrayIris.Utilities.UI.Controls
{
	/// <summary>A page of the tab control.</summary>
	public class YaTabPage : ContainerControl
	{
	}

	/// <summary>Draws the frame of the tabs.</summary>
	public abstract class RendererBase
	{
		public abstract void PaintFrame(Color backgroundColor, Color loweredBackgroundColor, Color darkColor, Color lightColor, Color borderColor, bool loweredBackground, DockStyle tabOrientation, Graphics g, SizeF size);
		public abstract bool IsVisible();
		public abstract DockStyle[] GetDockStyles();
		public abstract bool SupportsDock(DockStyle orientation);
	}

	/// <summary>Tabs in a strip along the top; pages are its child controls, one shown at a time.</summary>
	public class TabControl : Control
	{
		private const int TabWidth = 80, StripHeight = 22, ButtonSize = 16;
		private int selectedIndex = -1;

		public Rectangle AddButtonRectangle { get { return new Rectangle(Width - 2 * ButtonSize - 4, 3, ButtonSize, ButtonSize); } }
		public Rectangle RemoveButtonRectangle { get { return Controls.Count == 0 ? Rectangle.Empty : new Rectangle(Width - ButtonSize - 2, 3, ButtonSize, ButtonSize); } }

		public Rectangle GetControlRectangle(int index)
		{
			return new Rectangle(index * TabWidth, 0, TabWidth, StripHeight);
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = value >= 0 && value < Controls.Count ? value : -1;
				for (int i = 0; i < Controls.Count; i++)
					Controls[i].Visible = i == selectedIndex;
				Invalidate();
			}
		}

		public YaTabPage SelectedPage
		{
			get { return selectedIndex >= 0 ? Controls[selectedIndex] as YaTabPage : null; }
			set { SelectedIndex = value == null ? -1 : Controls.IndexOf(value); }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.SetBounds(0, StripHeight, Width, Height - StripHeight);
			e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			base.OnControlAdded(e);
			if (selectedIndex < 0) SelectedIndex = 0; else e.Control.Visible = false;
		}
	}
}
