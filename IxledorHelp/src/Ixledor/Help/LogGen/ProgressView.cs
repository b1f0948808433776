using System.Threading;
using System.Windows.Forms;

namespace Ixledor.Help.LogGen
{
    /// <summary>
    /// Small window with a text and a bar, run on its own thread so showForm returns at once;
    /// the other calls may come from any thread.
    /// </summary>
    internal sealed class ProgressView : Form
    {
        private readonly Label text = new Label { Dock = DockStyle.Top, Height = 30, Text = "Collecting the log files..." };
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
        private readonly ManualResetEvent shown = new ManualResetEvent(false);

        public ProgressView()
        {
            Text = "Log file";
            ClientSize = new System.Drawing.Size(320, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Padding = new Padding(8);
            Controls.Add(bar);
            Controls.Add(text);
            Shown += delegate { shown.Set(); };
        }

        public void showForm()
        {
            Thread thread = new Thread(delegate() { Application.Run(this); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public void closeForm(bool cancelled)
        {
            onUi(delegate { Close(); });
        }

        public void setProgressText(string message)
        {
            onUi(delegate { text.Text = message; });
        }

        public void setProgressValue(int percent)
        {
            onUi(delegate { bar.Style = ProgressBarStyle.Continuous; bar.Value = percent; });
        }

        /// <summary>
        /// Waits (up to 10 s) for the window to be shown, then runs the action on its thread.
        /// </summary>
        private void onUi(MethodInvoker action)
        {
            if (shown.WaitOne(10000) && !IsDisposed)
                BeginInvoke(action);
        }
    }
}
