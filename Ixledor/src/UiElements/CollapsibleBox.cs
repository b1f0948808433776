using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
	/// <summary>A box with a header (Panel1) and a body (Panel2) that opens and closes.</summary>
	public class CollapsibleBox : UserControl
	{
		public delegate void OpenedHandler(CollapsibleBox sender, bool open);
		public event OpenedHandler Opened;

		private readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 23 };
		private readonly Panel body = new Panel { Dock = DockStyle.Fill };
		private readonly Button expander = new Button { Dock = DockStyle.Right, Width = 23, Text = "-", FlatStyle = FlatStyle.Flat };
		private bool open = true;

		public CollapsibleBox()
		{
			// Callers put their content into Panel1 and Panel2; header and body stay the box's own
			// containers.
			Panel1 = new Panel();
			Panel2 = new Panel();
			header.Controls.Add(Panel1);
			header.Controls.Add(expander);
			body.Controls.Add(Panel2);
			Controls.Add(body);
			// body is added before header, so the top-docked header is laid out first and the
			// filled body takes the rest.
			Controls.Add(header);
			expander.FlatAppearance.BorderSize = 0;
			expander.Click += delegate { Open = !Open; };
			header.Paint += delegate(object s, PaintEventArgs e)
			{
				// Alpha 0, as in the default Color.Empty, draws no border.
				if (HeaderBorderColor.A != 0)
					using (Pen pen = new Pen(HeaderBorderColor))
						e.Graphics.DrawRectangle(pen, 0, 0, header.Width - 1, header.Height - 1);
			};
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel Panel1 { get; private set; }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel Panel2 { get; private set; }
		public Color HeaderBorderColor { get; set; }
		public int HeaderHeight { get { return header.Height; } set { header.Height = value; } }

		public bool Open
		{
			get { return open; }
			set
			{
				bool changed = open != value;
				open = value;
				body.Visible = value;
				// An AutoSize box has its parent lay out again so its new height is used.
				if (AutoSize && Parent != null) Parent.PerformLayout();
				expander.Text = value ? "-" : "+";
				// Opened fires only on a real change; setting the same value only refreshes the
				// view.
				if (changed && Opened != null)
					Opened(this, value);
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int height = 0;
			// Visible Panel2 children with their margins, plus header and 2: header 23 and one
			// 40-high child with margin 3 on each side give 23 + 46 + 2 = 71.
			if (open && Panel2.Visible)
				foreach (Control c in Panel2.Controls)
					height += c.Visible ? c.GetPreferredSize(new Size(Width, 0)).Height + c.Margin.Vertical : 0;
			return new Size(Width, HeaderHeight + height + 2);
		}

		public void DisableBttnExpander()
		{
			expander.Enabled = false;
			expander.Visible = false;
		}
	}
}
