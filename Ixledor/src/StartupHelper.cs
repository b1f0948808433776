using System;
using System.Text;
using System.Threading;
using log4net;
using Ixledor.Branding;
using System.Windows.Forms;

internal sealed partial class StartupHelper
{
	/// <summary>
	/// For performing logging.
	/// </summary>
	protected static readonly ILog Log = LogManager.GetLogger (typeof (StartupHelper));

	/// <summary>
	/// Open the browser using default properties.
	/// </summary>
	public static void Launch ()
	{
		Launch (false);
	}

	/// <summary>
	/// Open the browser in full screen kiosk mode.
	/// </summary>
	public static void LaunchFullScreen ()
	{
		Launch (true);
	}

	/// <summary>
	/// Open the browser using the specified parameter.
	/// </summary>
	/// <param name="fullScreen">
	/// Set to <c>true</c> to maximise browser to full screen 'kiosk' mode.
	/// Otherwise set <c>false</c> to start in 'normal' mode.
	/// </param>
	private static void Launch (bool fullScreen)
	{
		// Any failure is logged and swallowed; the caller gets no signal.
		try {
			string seedUrl;
			LaunchInfo data = new LaunchInfo ();

			// prepare LaunchInfo init data.
			// do this before thread start as enforce thread apartment rule
			seedUrl = AppConfig.GetTheme ().URLModifier;
			// The seed segment appears only when the theme supplies one; outside kiosk mode build
			// stays empty, giving "?build=&version=".
			data.Parameters = ResourceStrings.GetString (-1639366511) + Ixledor.BuildProps.Props.webSub +
			                  ResourceStrings.GetString (-1639366513) + Ixledor.BuildProps.Props.baseUrl +
			                  ResourceStrings.GetString (-1639319596) +
			                  (string.IsNullOrEmpty (seedUrl) ? String.Empty : "/" + seedUrl) +
			                  "?build=" + (fullScreen ? "kiosk" : String.Empty) + "&version=" + Ixledor.BuildProps.Props.FullVersionStr;
			data.BrowserPath = Ixledor.Library.Commands.GetDefaultBrowserPath ();
			// Exceptions thrown inside Run occur on the new thread and are not caught by this try.
			Thread t = new Thread (data.Run);
			t.Start ();
		} catch (Exception ex) {
			Log.Error ("Error opening browser", ex);
		}
	}

	private sealed partial class LaunchInfo
	{
		public string Parameters;
		public string BrowserPath;
	}
}
