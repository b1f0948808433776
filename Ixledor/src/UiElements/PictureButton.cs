using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
	/// <summary>A picture that changes its image on hover, press, and when disabled.</summary>
	public class PictureButton : PictureBox
	{
		public Image RestImage { get; set; }
		public Image HoverImage { get; set; }
		public Image PressedImage { get; set; }
		public Image ActiveImage { get; set; }
		public Image DisabledImage { get; set; }
		public bool UseNativeDraw { get; set; }

		/// <summary>
		/// A null image leaves the current picture, so a state without its own image keeps the
		/// previous one.
		/// </summary>
		private void Set(Image image) { if (image != null) Image = image; }
		protected override void OnMouseEnter(EventArgs e) { Set(HoverImage); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { Set(RestImage); base.OnMouseLeave(e); }
		protected override void OnMouseDown(MouseEventArgs e) { Set(PressedImage); base.OnMouseDown(e); }
		/// <summary>
		/// On release the button shows ActiveImage if set, otherwise RestImage, even while the
		/// pointer is still over it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) { Set(ActiveImage ?? RestImage); base.OnMouseUp(e); }
		protected override void OnEnabledChanged(EventArgs e) { Set(Enabled ? RestImage : DisabledImage); base.OnEnabledChanged(e); }
	}
}
