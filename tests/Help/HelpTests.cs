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
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(Control view, string text)
        {
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(all(k)));
            all(view).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.True(done());
        }

        [Fact]
        public void WizardOpensExitOnlyAfterCheckAndSettingsAreDone()
        {
            using (var form = new MainForm(false))
            {
                form.Show();
                Click(Field<Control>(form, "formInformation"), "Start");
                Assert.Equal(ViewKind.Check, Field<ViewKind>(form, "selectedTab"));
                var bullet = Field<PictureBox>(form, "firstImage").Image;
                var check = Field<CheckForm>(form, "formTroubleshooter");
                Click(check, "Continue");
                PumpUntil(() => Field<bool>(form, "firstDone"));
                Assert.NotSame(bullet, Field<PictureBox>(form, "firstImage").Image);
                Assert.False(Field<bool>(form, "upgradeDone"));
                Click(check, "Re-check");
                Assert.Equal(ViewKind.Settings, Field<ViewKind>(form, "selectedTab"));
                Click(Field<Control>(form, "formFeedback"), "Continue");
                Assert.True(Field<bool>(form, "upgradeDone"));
                Assert.Equal(ViewKind.Exit, Field<ViewKind>(form, "selectedTab"));
            }
        }

        [Fact]
        public void ChecksListOneRowPerResultThenTheSupportRow()
        {
            using (var host = new Form())
            {
                var check = new CheckForm();
                int completed = 0;
                check.AddCompletedHandler((s, e) => completed++);
                host.Controls.Add(check);
                host.Show();
                check.StartChecks();
                Assert.True(File.Exists(Directories.Control + "/skiptest.txt"));
                PumpUntil(() => completed == 1);
                int passed = Field<int>(check, "all_true"), failed = Field<int>(check, "all_false");
                var rows = Field<Control>(check, "pass_fail_items").Controls;
                Assert.Equal(passed + failed + 1, rows.Count);
                Assert.True(passed >= 1 && passed + failed >= 3);
                Assert.StartsWith("Checking complete", Field<Label>(check, "desc_label").Text);
                Assert.False(File.Exists(Directories.Control + "/skiptest.txt"));
            }
        }

        [Fact]
        public void LogFilesAreZippedFlatIntoTheClgFile()
        {
            Directory.CreateDirectory(Directories.Logs);
            File.WriteAllText(Directories.Logs + "service.log", "started");
            string clg = Path.Combine(root, "Help_Logs_user.clg");
            var progress = new ProgressView();
            bool ended = false;
            Generator.generateLogFile(clg, progress.showForm, cancelled => { progress.closeForm(cancelled); ended = true; },
                progress.setProgressText, progress.setProgressValue);
            PumpUntil(() => ended);
            PumpUntil(() => progress.IsDisposed);
            using (var zip = Ionic.Zip.ZipFile.Read(clg))
                Assert.Equal(new[] { "service.log" }, zip.EntryFileNames.ToArray());
        }

        [Fact]
        public void GetHelpHandsTheSupportAddressToTheTask()
        {
            var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(repository, memory);
            using (var form = new MainForm(false))
            {
                form.SendDiagnosticReport(LogManager.GetLogger(repository.Name, "help"));
                string modifier = Help::ThemeProvider.GetTheme().URLModifier;
                PumpUntil(() => memory.GetEvents().Length > 0);
                Assert.EndsWith("1379028383" + Props.webSub + "1379028365" + Props.baseUrl + "1379030835"
                    + (string.IsNullOrEmpty(modifier) ? "" : "1379028396" + modifier), memory.GetEvents()[0].RenderedMessage);
            }
        }
    }
}
