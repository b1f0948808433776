/*
 * Starts the help wizard: log4net is configured, then MainForm runs as a standalone window.
 */
using System;
using System.Windows.Forms;
using Ixledor.Library;

internal static class Program {
    [STAThread]
    private static void Main() {
        // Set before Configure so the log configuration can use the log folder.
        log4net.GlobalContext.Properties["Logs"] = Directories.Logs;
        log4net.Config.XmlConfigurator.Configure();
        Application.EnableVisualStyles();
        Application.Run(new MainForm(false));
    }
}
