using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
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
