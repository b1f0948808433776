using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using FenteLix;
using Ixledor.Library;
using Xunit;

namespace Ixledor.Tests.Tray
{
    public class TrayTests
    {
        // Main runs in a domain of its own, as in its own process: Mono's Application.Exit posts its quit
        // to the domain's first WinForms thread.
        public sealed class MainRunner : MarshalByRefObject
        {
            /// <summary>
            /// Its members are called from the test domain through a proxy, and each call that
            /// touches a form goes through that form's own thread.
            /// </summary>
            Thread main;
            /// <summary>
            /// WinForms needs a single-threaded apartment, which must be set before the thread
            /// starts.
            /// </summary>
            public void Start() { main = new Thread(() => TrayAppForm.Main(new[] { "autostart" })); main.SetApartmentState(ApartmentState.STA); main.Start(); }
            /// <summary>
            /// Invoke needs a created handle, so it is checked first. Until then the window counts
            /// as not shown.
            /// </summary>
            public bool Shown() { Form c = TrayAppForm.Controller; return c != null && c.IsHandleCreated && Ui(c, () => c.Visible); }
            public bool Join(int ms) { return main.Join(ms); }
            public void Hide() { Form c = TrayAppForm.Controller; Ui(c, () => { c.Hide(); return 0; }); }
            public void SettingsScreen() { SettingsScreenStartsAndStops(); }
        }

        /// <summary>
        /// Copies this domain's setup so the new domain uses the same base directory and
        /// configuration.
        /// </summary>
        static MainRunner NewDomain()
        {
            AppDomain domain = AppDomain.CreateDomain("tray", null, AppDomain.CurrentDomain.SetupInformation);
            return (MainRunner)domain.CreateInstanceAndUnwrap(typeof(MainRunner).Assembly.FullName, typeof(MainRunner).FullName);
        }

        static string NewRoot() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixledor-tray-" + Guid.NewGuid().ToString("N"))).FullName; }

        /// <summary>
        /// Polls every 200 ms for up to 30 seconds. The failure message names what never happened.
        /// </summary>
        static void Wait(Func<bool> done, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done()) { Assert.True(DateTime.Now < end, what); Thread.Sleep(200); }
        }

        /// <summary>
        /// Reads a private instance field by name. A renamed field surfaces here as a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        /// <summary>
        /// Invoke runs f on the control's thread and blocks until it returns.
        /// </summary>
        static T Ui<T>(Control c, Func<T> f) { return (T)c.Invoke(f); }

        /// <summary>
        /// Depth first, listing each parent before its children.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k))); }

        /// <summary>TR1: the program started as its Main does shows its main window; a second start shows the first
        /// one's window and exits; Quit.flag in the control folder ends it.</summary>
        [Fact]
        public void MainStartsTheWindowSecondStartShowsItAndQuitFlagEndsIt()
        {
            string root = NewRoot();
            // A fresh root gives an empty control folder, so no leftover instance state or
            // Quit.flag from an earlier run interferes.
            Environment.SetEnvironmentVariable("IXLEDOR_ROOT", root);
            try
            {
                MainRunner runner = NewDomain();
                runner.Start();
                Wait(runner.Shown, "no main window");
                // Hidden first, so Shown only becomes true again if the second start brings the
                // window back.
                runner.Hide();
                // The child inherits IXLEDOR_ROOT from this process and so finds the first
                // instance. MONO_IOMAP=all lets Mono resolve the Windows-style paths the program
                // builds.
                ProcessStartInfo psi = new ProcessStartInfo("mono", typeof(TrayAppForm).Assembly.Location) { UseShellExecute = false };
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                // A second instance that hangs is killed after 30 seconds, so it cannot outlive
                // the test.
                using (Process second = Process.Start(psi))
                    if (!second.WaitForExit(30000)) { second.Kill(); Assert.True(false, "the second start did not exit"); }
                Wait(runner.Shown, "the second start did not show the first one's window");
                File.WriteAllText(Directories.Control.Replace('\\', '/') + "Quit.flag", "");
                Assert.True(runner.Join(20000), "Quit.flag did not end the program");
            }
            finally { Environment.SetEnvironmentVariable("IXLEDOR_ROOT", null); try { Directory.Delete(root, true); } catch (IOException) { } }
        }

        /// <summary>TR2-4: against a started FenteLix the settings screen refuses bad values, starts and stops;
        /// the tray's tooltip follows; an associated client is listed and counted.</summary>
        [Fact]
        public void SettingsScreenStartsAndStopsAndTrayAndDevicesFollow()
        {
            // In a domain of its own too: the tray's WinForms threads would otherwise stay this domain's.
            NewDomain().SettingsScreen();
        }

        /// <summary>
        /// The service runs as its own mono-service process from a copy of the build, with the port
        /// changed from 8735 to 18736 so it cannot collide with the in-process fixture service.
        /// </summary>
        static void SettingsScreenStartsAndStops()
        {
            string dir = NewRoot(), peers = Path.Combine(dir, "NATIVEWIFI_PEERS");
            string build = Path.GetDirectoryName(typeof(IxledorNOWService).Assembly.Location);
            foreach (string f in Directory.GetFiles(build)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(dir, "FenteLix.exe.config"), File.ReadAllText(Path.Combine(dir, "FenteLix.exe.config")).Replace("\"8735\"", "\"18736\""));
            File.WriteAllText(peers, "");
            // --no-daemon keeps the service as the started process, so service.Kill ends it.
            ProcessStartInfo psi = new ProcessStartInfo("mono-service", "--no-daemon -l:" + dir + "/lock -d:" + dir + " FenteLix.exe") { UseShellExecute = false, WorkingDirectory = dir };
            // Each variable points to a path under dir named after itself, so NATIVEWIFI_PEERS is
            // the peers file written above.
            foreach (string v in new[] { "IXLEDOR_ROOT", "MONO_REGISTRY_PATH", "NATIVEWIFI_PEERS" }) psi.EnvironmentVariables[v] = Path.Combine(dir, v);
            Process service = Process.Start(psi);
            // The tray gets its own root, separate from the service's.
            Environment.SetEnvironmentVariable("IXLEDOR_ROOT", Path.Combine(dir, "tray"));
            TrayAppForm tray = null;
            Thread ui = new Thread(() => { tray = new TrayAppForm(false); Application.Run(tray); });
            try
            {
                // The tray starts once the service answers (Mono's WCF may drop a call made while the service opens).
                IIxledorNOWService svc = null;
                // With a 3-second send timeout each poll fails fast. Any exception means the
                // service is not answering yet.
                Wait(() => { try { svc = new ChannelFactory<IIxledorNOWService>(new BasicHttpBinding { MaxReceivedMessageSize = 4194304, SendTimeout = TimeSpan.FromSeconds(3) },
                    "http://127.0.0.1:18736/IxledorNOWService").CreateChannel(); return svc.GetStatus() == SharingStatus.Disabled; } catch (Exception) { return false; } }, "service did not start");
                AppSettings a = AppSettings.GetInstance();
                // With these warnings off, no other modal dialog can be taken for the refusal
                // looked for below.
                a.showNoInternetWarning = a.showSlowInternetWarning = a.showNoSharingWarning = false;
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Wait(() => TrayAppForm.Controller != null && TrayAppForm.Controller.GetState() == ConnectionManager.ServiceState.STOPPED, "service state not shown");
                ConnectionManager cm = TrayAppForm.Controller;
                HotspotSettingsControl screen = Field<HotspotSettingsControl>(cm, "settingsControl");
                Func<string, string, string[]> type = (ssid, password) => Ui(cm, () =>
                {
                    Field<TextBox>(screen, "tb_ssid").Text = ssid;
                    Field<TextBox>(screen, "tb_password").Text = password;
                    return new[] { Field<Label>(screen, "l_s_error").Text, Field<Label>(screen, "l_p_error").Text };
                });
                // BeginInvoke rather than Invoke: the click may open a modal dialog, which would
                // block Invoke until it closed.
                Action start = () => cm.BeginInvoke((MethodInvoker)(() => Field<Button>(screen, "bt_start").PerformClick()));
                NotifyIcon icon = Field<NotifyIcon>(tray, "_notifyIcon");

                // Bad values are marked; Start is refused with an error dialog.
                Assert.Equal(new[] { "Network name must be less than 33 characters.", "Password must have at least 8 characters." }, type(new string('n', 33), "1234567"));
                // 33 characters is one too many for the name, and 7 one too few for the password.
                start();
                Form dialog = null;
                Wait(() => (dialog = Ui(cm, () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal))) != null, "no refusal shown");
                // The dialog is closed on its own thread, without waiting.
                dialog.BeginInvoke((MethodInvoker)dialog.Close);
                Assert.Equal(SharingStatus.Disabled, svc.GetStatus());

                // Valid values start the hotspot; the tray shows sharing.
                Assert.Equal(new[] { "", "" }, type("TrayNet", "secret123"));
                start();
                Wait(() => cm.GetState() == ConnectionManager.ServiceState.RUNNING && icon.Text.Contains("-1639349990"), "not running");
                Assert.Equal(SharingStatus.Enabled, svc.GetStatus());
                // EndsWith allows the service to store the name with text in front of it.
                Assert.EndsWith("TrayNet", svc.GetSettings().ssid);

                // A client associated on the stand-in device is listed and counted.
                File.WriteAllText(peers, "02:00:00:00:00:0C\n");
                // Rewriting the peers file associates one client. The tray must both count it and
                // list it.
                Wait(() => cm.GetClientCount() == 1, "client not counted");
                Assert.Contains(Ui(cm, () => All(cm).Select(c => c.Text).ToArray()), t => t.EndsWith("(1 " + Strings.CLIENTS + ")"));
                DeviceEntry listed = Assert.Single(Ui(cm, () => All(cm).OfType<DeviceEntry>().ToArray()));

                // Entries of clients without an address yet sort consistently: equal to themselves, opposite both ways.
                Func<string, DeviceEntry> noAddress = mac => Ui(cm, () => new DeviceEntry(new Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData { MacString = mac },
                    new Scannify.BaseServiceData(Scannify.CategoryServiceData.WIFI, mac)));
                DeviceEntry d = noAddress("02:00:00:00:00:0D"), e = noAddress("02:00:00:00:00:0E");
                Assert.Equal(0, d.CompareTo(d));
                Assert.Equal(-Math.Sign(d.CompareTo(e)), Math.Sign(e.CompareTo(d)));
                Assert.Equal(-Math.Sign(d.CompareTo(listed)), Math.Sign(listed.CompareTo(d)));

                // Stop: stopped, the tray turns grey.
                start();
                // The same button stops the hotspot once it is running.
                Wait(() => cm.GetState() == ConnectionManager.ServiceState.STOPPED && icon.Text.EndsWith("-1639317863"), "not stopped");
                Assert.Equal(SharingStatus.Disabled, svc.GetStatus());
            }
            finally
            {
                ConnectionManager.ShareNowWorking = false;
                // The service is killed before the tray's loop ends.
                if (!service.HasExited) service.Kill();
                // ExitThread, run on the tray's own thread, ends only that thread's message loop.
                // Join waits at most 10 seconds.
                if (tray != null) { tray.Invoke((MethodInvoker)Application.ExitThread); ui.Join(10000); }
                Environment.SetEnvironmentVariable("IXLEDOR_ROOT", null);
                // Deletion can fail while files are still held open, and is then skipped.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
