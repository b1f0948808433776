using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements.vbAccelerator.Components.Controls
{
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
			// The height is at least 18 so a 16-pixel icon fits. For example, Font.Height 13 gives
			// 18 and 20 gives 24.
			e.ItemHeight = Math.Max(18, Font.Height + 4);
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			// Index is -1 when no item is being drawn. Then only the background and the focus
			// rectangle are painted.
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				ImagedComboBoxItem item = Items[e.Index] as ImagedComboBoxItem;
				int x = e.Bounds.X + 2;
				// An Icon outside the ImageList range, such as the default -1, draws no image, but
				// the text keeps the same indent. The icon is centred: a height of 18 gives a
				// 1-pixel top offset.
				if (item != null && ImageList != null && item.Icon >= 0 && item.Icon < ImageList.Images.Count)
					e.Graphics.DrawImage(ImageList.Images[item.Icon], x, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
				// The text starts at least 20 pixels right of the bounds. For example,
				// IndentationSize 0 gives X + 2 + 16 + 2.
				x += Math.Max(IndentationSize, 16) + 2;
				// Convert.ToString calls the item's ToString, so an ImagedComboBoxItem shows its
				// Text.
				TextRenderer.DrawText(e.Graphics, Convert.ToString(Items[e.Index]), Font, new Point(x, e.Bounds.Y + 2), (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor);
			}
			e.DrawFocusRectangle();
		}
	}
}
