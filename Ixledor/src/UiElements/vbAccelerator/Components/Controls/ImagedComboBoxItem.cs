namespace Ixledor.UiElements.vbAccelerator.Components.Controls
{
	public class ImagedComboBoxItem
	{
		public string Text;
		public object Tag;
		/// <summary>
		/// -1 means no icon; indexes outside the ImageList draw nothing.
		/// </summary>
		public int Icon = -1;
		public override string ToString() { return Text; }
	}
}
