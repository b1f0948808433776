using System.IO;
using System.Windows.Forms;
using Ixledor.Library;

/// <summary>An updater leaves Update.flag in the control folder when a new version waits.</summary>
internal static class UpdateChecker
{
	public static bool CheckForUpdates(FeatureFlags2 licensing)
	{
		return File.Exists(Directories.Control + "Update.flag");
	}

	public static void ShowUpdate()
	{
		TrayAppForm tray = TrayAppForm.GetInstance();
		if (tray != null)
			tray.ShowBalloon(3000, AppConfig.GetTheme().NameShort, "An update is available.", ToolTipIcon.Info);
	}
}
