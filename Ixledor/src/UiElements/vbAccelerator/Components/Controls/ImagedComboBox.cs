namespace Ixledor.UiElements.vbAccelerator.Components.Controls
{
	public class ImagedComboBox : IconComboBox
	{
		/// <summary>
		/// Hides the base property; a selected item of another type reads as null.
		/// </summary>
		public new ImagedComboBoxItem SelectedItem
		{
			get { return base.SelectedItem as ImagedComboBoxItem; }
			set { base.SelectedItem = value; }
		}
	}
}
