using System.Drawing;
using System.Windows.Forms;

internal struct WarningDialogResult
{
	public DialogResult Result;
	public bool DontShowAgain;
}

/// <summary>A warning with OK/Cancel and "don't show again", shown on the windows' thread.</summary>
internal static class WarningDialogs
{
	public static WarningDialogResult Show(string title, string text)
	{
		// A struct filled inside the delegate: Run must finish it before returning, or
		// DialogResult.None and false come back.
		WarningDialogResult result = new WarningDialogResult();
		Ixledor.ui.UiThread.Run(delegate
		{
			using (Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(380, 150), StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, TopMost = true })
			{
				CheckBox dontShow = new CheckBox { Text = "Don't show this again", Location = new Point(12, 84), AutoSize = true };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(212, 114) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(296, 114) };
				form.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(356, 66) });
				form.Controls.AddRange(new Control[] { dontShow, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				result.Result = form.ShowDialog();
				// Read before the using disposes the form.
				result.DontShowAgain = dontShow.Checked;
			}
		});
		return result;
	}
}
