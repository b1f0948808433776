using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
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
}
