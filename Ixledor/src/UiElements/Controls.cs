using System;
using System.Collections.Generic;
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
			Panel1 = new Panel();
			Panel2 = new Panel();
			header.Controls.Add(Panel1);
			header.Controls.Add(expander);
			body.Controls.Add(Panel2);
			Controls.Add(body);
			Controls.Add(header);
			expander.FlatAppearance.BorderSize = 0;
			expander.Click += delegate { Open = !Open; };
			header.Paint += delegate(object s, PaintEventArgs e)
			{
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
				if (AutoSize && Parent != null) Parent.PerformLayout();
				expander.Text = value ? "-" : "+";
				if (changed && Opened != null)
					Opened(this, value);
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int height = 0;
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

	/// <summary>Rows of controls kept sorted (IComparable) when Sorted is set.</summary>
	public class ListPanel : TableLayoutPanel
	{
		public Color BorderColor { get; set; }
		public bool Sorted { get; set; }

		public void Add(Control c) { Controls.Add(c); Sort(); }
		public void Remove(Control c) { Controls.Remove(c); }
		public bool Contains(Control c) { return Controls.Contains(c); }
		public void Update(Control c) { Sort(); }
		public void Clear() { Controls.Clear(); }

		private void Sort()
		{
			if (!Sorted) return;
			List<Control> list = new List<Control>();
			foreach (Control c in Controls) list.Add(c);
			list.Sort((a, b) => a is IComparable ? ((IComparable)a).CompareTo(b) : 0);
			for (int i = 0; i < list.Count; i++) Controls.SetChildIndex(list[i], i);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (BorderColor.A != 0)
				using (Pen pen = new Pen(BorderColor))
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}
	}

	/// <summary>A picture that changes its image on hover, press, and when disabled.</summary>
	public class PictureButton : PictureBox
	{
		public Image RestImage { get; set; }
		public Image HoverImage { get; set; }
		public Image PressedImage { get; set; }
		public Image ActiveImage { get; set; }
		public Image DisabledImage { get; set; }
		public bool UseNativeDraw { get; set; }

		private void Set(Image image) { if (image != null) Image = image; }
		protected override void OnMouseEnter(EventArgs e) { Set(HoverImage); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { Set(RestImage); base.OnMouseLeave(e); }
		protected override void OnMouseDown(MouseEventArgs e) { Set(PressedImage); base.OnMouseDown(e); }
		protected override void OnMouseUp(MouseEventArgs e) { Set(ActiveImage ?? RestImage); base.OnMouseUp(e); }
		protected override void OnEnabledChanged(EventArgs e) { Set(Enabled ? RestImage : DisabledImage); base.OnEnabledChanged(e); }
	}

	/// <summary>An error/warning mark beside a field: shown with its text as tooltip, opens the help link when clicked.</summary>
	public class ErrorBox : PictureBox
	{
		private readonly ToolTip tip = new ToolTip();
		private string url;

		public ErrorBox()
		{
			SizeMode = PictureBoxSizeMode.CenterImage;
			Size = new Size(16, 16);
			Visible = false;
			Click += delegate { if (url != null) try { System.Diagnostics.Process.Start(url); } catch (Exception) { } };
		}

		public void SetError(string text) { SetError(text, null); }

		public void SetError(string text, string helpUrl)
		{
			url = helpUrl;
			tip.SetToolTip(this, text);
			Visible = !string.IsNullOrEmpty(text);
			Cursor = helpUrl != null ? Cursors.Hand : Cursors.Default;
		}
	}

	/// <summary>A text box with a fixed part (the extension) in front of or behind what is typed; Text holds both.</summary>
	public class ExtensionedTextBox : TextBox
	{
		private string extension = string.Empty;
		private bool prepend;

		public Color BorderColor { get; set; }

		public void SetExtension(string value) { string typed = Typed; extension = value ?? string.Empty; base.Text = typed; }
		public void SetPrepend(bool value) { prepend = value; }

		private string Typed { get { return base.Text; } }

		public override string Text
		{
			get { return extension.Length == 0 ? base.Text : prepend ? extension + base.Text : base.Text + extension; }
			set
			{
				string v = value ?? string.Empty;
				if (extension.Length > 0 && prepend && v.StartsWith(extension)) v = v.Substring(extension.Length);
				else if (extension.Length > 0 && !prepend && v.EndsWith(extension)) v = v.Substring(0, v.Length - extension.Length);
				base.Text = v;
			}
		}
	}
}

namespace Ixledor.UiElements.vbAccelerator.Components.Controls
{
	public class ImagedComboBoxItem
	{
		public string Text;
		public object Tag;
		public int Icon = -1;
		public override string ToString() { return Text; }
	}

	/// <summary>A combo box drawing each item with its image from ImageList.</summary>
	public class IconComboBox : ComboBox
	{
		public enum DrawingStyle { Standard, Office, Plain }

		public Color BorderColor { get; set; }
		public DrawingStyle BorderStyle { get; set; }
		public DrawingStyle HighlightStyle { get; set; }
		public bool FullRowSelect { get; set; }
		public bool GridLines { get; set; }
		public bool TextBoxIcon { get; set; }
		public bool AutoComplete { get; set; }
		public int IndentationSize { get; set; }
		public ImageList ImageList { get; set; }

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = Math.Max(18, Font.Height + 4);
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				ImagedComboBoxItem item = Items[e.Index] as ImagedComboBoxItem;
				int x = e.Bounds.X + 2;
				if (item != null && ImageList != null && item.Icon >= 0 && item.Icon < ImageList.Images.Count)
					e.Graphics.DrawImage(ImageList.Images[item.Icon], x, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
				x += Math.Max(IndentationSize, 16) + 2;
				TextRenderer.DrawText(e.Graphics, Convert.ToString(Items[e.Index]), Font, new Point(x, e.Bounds.Y + 2), (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor);
			}
			e.DrawFocusRectangle();
		}
	}

	public class ImagedComboBox : IconComboBox
	{
		public new ImagedComboBoxItem SelectedItem
		{
			get { return base.SelectedItem as ImagedComboBoxItem; }
			set { base.SelectedItem = value; }
		}
	}
}
