using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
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
			// A control that is not IComparable compares equal to everything, and List.Sort is not
			// stable, so such rows have no guaranteed order.
			list.Sort((a, b) => a is IComparable ? ((IComparable)a).CompareTo(b) : 0);
			// Rows are laid out in Controls order, so child index i puts each control in row i.
			for (int i = 0; i < list.Count; i++) Controls.SetChildIndex(list[i], i);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// An unset Color is Color.Empty with alpha 0, so no border is drawn by default. Width
			// - 1 keeps the right and bottom edges inside the control, since DrawRectangle covers
			// one extra pixel.
			if (BorderColor.A != 0)
				using (Pen pen = new Pen(BorderColor))
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}
	}
}
