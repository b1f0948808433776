using System;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace Ixledor.ui
{
	/// <summary>Shows errors and warnings to the user and logs them.</summary>
	internal static class Exceptions
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(Exceptions));

		/// <summary>
		/// Both handlers only log; an exception reaching UnhandledException still ends the process.
		/// </summary>
		public static void Init()
		{
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e) { Log.Error("Unhandled exception", e.Exception); };
			AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs e) { Log.Fatal("Unhandled exception", e.ExceptionObject as Exception); };
		}

		public static void ShowError(Errors error, string title, ILog log)
		{
			// errorCode in 8 hex digits: 5 gives 0x00000005.
			log.Error(title + ": " + error.errorText + " (0x" + error.errorCode.ToString("X8") + ")");
			// Logged at once; the message box goes through UiThread.Run.
			UiThread.Run(delegate { MessageBox.Show(error.errorText + "\n\n(0x" + error.errorCode.ToString("X8") + ")", title, MessageBoxButtons.OK, MessageBoxIcon.Error); });
		}

		public static void ShowErrorForException(Errors error, string title, ILog log, Exception ex)
		{
			log.Error(title + ": " + error.errorText, ex);
			UiThread.Run(delegate { MessageBox.Show(error.errorText + "\n\n" + ex.Message + "\n(0x" + error.errorCode.ToString("X8") + ")", title, MessageBoxButtons.OK, MessageBoxIcon.Error); });
		}

		public static void ShowWarning(ILog log, string title, string text)
		{
			log.Warn(title + ": " + text);
			UiThread.Run(delegate { MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
		}
	}
}
