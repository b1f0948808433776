extern alias Help;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixledor.BuildProps;
using Ixledor.Library;
using log4net;
using log4net.Appender;
using Xunit;
using CheckForm = Help::CheckForm;
using Generator = Help::Ixledor.Help.LogGen.Generator;
using MainForm = Help::MainForm;
using ProgressView = Help::Ixledor.Help.LogGen.ProgressView;
using ViewKind = Help::ViewKind;

namespace Ixledor.Tests.Help
{
    // Each test gets its own data root (the shell32 stand-in reads IXLEDOR_ROOT), so no marker
    // file or log is left from another run.
    public class HelpTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "ixledor-help-" + Guid.NewGuid().ToString("N"));

        public HelpTests() { Environment.SetEnvironmentVariable("IXLEDOR_ROOT", root); }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("IXLEDOR_ROOT", null);
            // A folder that can't be deleted, such as one with a file still held open, is left
            // behind instead of failing the test.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        static T Field<T>(object o, string name)
        {
            // Finds only fields declared on the object's own runtime type. A private field of a
            // base class is not found, and GetValue then throws NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static IEnumerable<Control> All(Control c)
        {
            // Every descendant control, depth first, each parent before its children.
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
        }

        static void Click(Control view, string text)
        {
            // Throws unless exactly one button under the view has this text.
            All(view).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            // Pumps the message loop so work posted back to this thread runs. It gives up after 30
            // s, and the assert then fails.
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.True(done());
        }

        [Fact]
        public void WizardOpensExitOnlyAfterCheckAndSettingsAreDone()
        {
            using (var form = new MainForm(false))
            {
                form.Show();
                Click(Field<Control>(form, "startView"), "Start");
                Assert.Equal(ViewKind.Check, Field<ViewKind>(form, "selectedTab"));
                // The bullet image is expected to change once the first step completes.
                var bullet = Field<PictureBox>(form, "firstImage").Image;
                var check = Field<CheckForm>(form, "checkView");
                Click(check, "Continue");
                PumpUntil(() => Field<bool>(form, "firstDone"));
                Assert.NotSame(bullet, Field<PictureBox>(form, "firstImage").Image);
                // Exit is expected to stay locked until the settings step is done as well.
                Assert.False(Field<bool>(form, "exitUnlocked"));
                // Re-check runs the checks again on the same view; Continue then moves on.
                Click(check, "Re-check");
                Assert.Equal(ViewKind.Check, Field<ViewKind>(form, "selectedTab"));
                // Continue is expected to stay disabled until the rerun checks finish.
                PumpUntil(() => Field<Button>(check, "continue_button").Enabled);
                Click(check, "Continue");
                Assert.Equal(ViewKind.Settings, Field<ViewKind>(form, "selectedTab"));
                Click(Field<Control>(form, "settingsView"), "Continue");
                Assert.True(Field<bool>(form, "exitUnlocked"));
                Assert.Equal(ViewKind.Exit, Field<ViewKind>(form, "selectedTab"));
            }
        }

        [Fact]
        public void ChecksListOneRowPerResultThenTheSupportRow()
        {
            // The service check reads mono-service's lock file; one naming this process passes it,
            // so every check runs.
            string lockFile = Path.Combine(Path.GetTempPath(), "FenteLix.exe.lock");
            // A lock file that already exists is left as it is and not deleted afterwards.
            bool ownLock = !File.Exists(lockFile);
            if (ownLock) File.WriteAllText(lockFile, System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            try
            {
                using (var host = new Form())
                {
                    var check = new CheckForm();
                    int completed = 0;
                    check.AddCompletedHandler((s, e) => completed++);
                    host.Controls.Add(check);
                    host.Show();
                    check.StartChecks();
                    // The marker is expected to exist while the checks run and to be removed once
                    // they complete.
                    Assert.True(File.Exists(Directories.Control + "/skiptest.txt"));
                    PumpUntil(() => completed == 1);
                    int passed = Field<int>(check, "all_true"), failed = Field<int>(check, "all_false");
                    var rows = Field<Control>(check, "pass_fail_items").Controls;
                    // One row per passed or failed check, plus the support row.
                    Assert.Equal(passed + failed + 1, rows.Count);
                    Assert.True(passed >= 1 && passed + failed >= 3);
                    // The config check is listed once.
                    Assert.Single(All(Field<Control>(check, "pass_fail_items")).OfType<Label>(), l => l.Text.StartsWith("Settings"));
                    Assert.StartsWith("Checking complete", Field<Label>(check, "desc_label").Text);
                    Assert.False(File.Exists(Directories.Control + "/skiptest.txt"));
                }
            }
            finally
            {
                if (ownLock) File.Delete(lockFile);
            }
        }

        // As CreateLog's dialog thread does once the user confirmed: the progress window is made
        // there, the log file started, and the thread ends without a message loop.
        static ProgressView GenerateOnDialogThread(string clg, ManualResetEvent ended)
        {
            ProgressView progress = null;
            var dialog = new Thread(() =>
            {
                progress = new ProgressView();
                Generator.generateLogFile(clg, progress.showForm, cancelled => { progress.closeForm(cancelled); ended.Set(); },
                    progress.setProgressText, progress.setProgressValue);
            });
            // WinForms needs a single-threaded apartment for the form created on this thread.
            dialog.SetApartmentState(ApartmentState.STA);
            dialog.Start();
            // This thread has ended before the progress form closes, so callers wait on ended and
            // then for IsDisposed.
            dialog.Join();
            return progress;
        }

        [Fact]
        public void LogFilesAreZippedFlatIntoTheClgFile()
        {
            Directory.CreateDirectory(Directories.Logs);
            File.WriteAllText(Directories.Logs + "service.log", "started");
            string clg = Path.Combine(root, "Help_Logs_user.clg");
            var ended = new ManualResetEvent(false);
            var progress = GenerateOnDialogThread(clg, ended);
            Assert.True(ended.WaitOne(30000));
            PumpUntil(() => progress.IsDisposed);
            // The zip is expected to hold the log under its bare name, with no folder path.
            using (var zip = Ionic.Zip.ZipFile.Read(clg))
                Assert.Equal(new[] { "service.log" }, zip.EntryFileNames.ToArray());
        }

        [Fact]
        public void ALogFileThatCannotBeWrittenIsReportedToTheUser()
        {
            Directory.CreateDirectory(Directories.Logs);
            string log = Directories.Logs + "service.log";
            File.WriteAllText(log, "started");
            string clg = Path.Combine(root, "Help_Logs_user.clg");
            var ended = new ManualResetEvent(false);
            // FileShare.None keeps the generator from opening the log while this handle is open.
            using (File.Open(log, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var progress = GenerateOnDialogThread(clg, ended);
                Form message = null;
                // The failure is expected to show as a modal dialog; Invoke closes it on the
                // thread that owns it.
                PumpUntil(() => (message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)) != null);
                message.Invoke((MethodInvoker)message.Close);
                Assert.True(ended.WaitOne(30000));
                PumpUntil(() => progress.IsDisposed);
            }
            // A failed run is expected to leave no .clg file.
            Assert.False(File.Exists(clg));
        }

        [Fact]
        public void GetHelpHandsTheSupportAddressToTheTask()
        {
            // A fresh log4net repository with a memory appender captures only what this form logs,
            // separate from other tests.
            var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(repository, memory);
            using (var form = new MainForm(false))
            {
                form.OpenSupportAddress(LogManager.GetLogger(repository.Name, "help"));
                string modifier = Help::ThemeProvider.GetTheme().URLModifier;
                // The address is logged from a task, so the test waits for the first event.
                PumpUntil(() => memory.GetEvents().Length > 0);
                // The modifier part is expected only when the theme defines one.
                Assert.EndsWith("1379028383" + Props.webSub + "1379028365" + Props.baseUrl + "1379030835"
                    + (string.IsNullOrEmpty(modifier) ? "" : "1379028396" + modifier), memory.GetEvents()[0].RenderedMessage);
            }
        }
    }
}
