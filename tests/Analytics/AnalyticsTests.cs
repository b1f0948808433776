using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Ixledor.Analytics;
using Xunit;

namespace Ixledor.Tests.Analytics
{
    /// <summary>
    /// Runs build/IxledorAnalytics.exe as its users do, against the collector stand-in reached through http_proxy.
    /// </summary>
    public class AnalyticsTests : IDisposable
    {
        /// <summary>
        /// Walks up from the test binaries' folder to the first folder that holds the collector
        /// script.
        /// </summary>
        static readonly string Repo = FindRepo(AppDomain.CurrentDomain.BaseDirectory);
        readonly string dir = Path.Combine(Path.GetTempPath(), "ixan-" + Guid.NewGuid().ToString("N"));
        readonly int port;
        Process collector;

        public AnalyticsTests()
        {
            Directory.CreateDirectory(dir);
            // Binding to port 0 picks a free port, which is released at once so the collector can
            // bind it; nothing holds it in between. The program gets this port through http_proxy
            // even when no collector was started, so its sends then fail.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
        }

        static string FindRepo(string d)
        {
            while (!File.Exists(Path.Combine(d, "stubs/collector/collector.py")))
                d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }

        string HitsFile { get { return Path.Combine(dir, "hits.log"); } }
        /// <summary>
        /// Searched for anywhere under the temp folder. It is null when the program wrote no queue,
        /// and it throws if more than one file has this name.
        /// </summary>
        string QueueFile { get { return Directory.GetFiles(dir, "analytics_queue.xml", SearchOption.AllDirectories).SingleOrDefault(); } }

        void StartCollector()
        {
            collector = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}/stubs/collector/collector.py\" {1} \"{2}\"", Repo, port, HitsFile)) { UseShellExecute = false });
            // Waits up to 50 × 100 ms = 5 s for the port to accept. If it never does, this returns
            // without error and the hit checks fail instead.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                try { new TcpClient("127.0.0.1", port).Close(); return; } catch (SocketException) { }
        }

        string Run(params string[] args)
        {
            return Exec("mono", "\"" + Repo + "/build/IxledorAnalytics.exe\" " + string.Join(" ", args));
        }

        string Exec(string file, string arguments)
        {
            ProcessStartInfo p = new ProcessStartInfo(file, arguments)
            { UseShellExecute = false, RedirectStandardOutput = true };
            // Lets Mono resolve Windows-style paths (backslashes, any letter case) on this file
            // system.
            p.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Mono keeps its registry as files under this folder; the opt-out test writes its
            // value there.
            p.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "reg");
            p.EnvironmentVariables["IXLEDOR_ROOT"] = Path.Combine(dir, "root");
            // Requests that honour http_proxy go to the collector port, or fail there when nothing
            // listens.
            p.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + port;
            using (Process proc = Process.Start(p))
            {
                // Reading all output before WaitForExit keeps a full stdout pipe from blocking the
                // child.
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                return output;
            }
        }

        List<string> Hits(int expected)
        {
            // Polls every 100 ms for about 10 s at most and returns whatever is there; callers
            // assert the count. Hits(0) returns on the first read.
            for (int i = 0; ; i++, Thread.Sleep(100))
            {
                List<string> hits = File.Exists(HitsFile) ? File.ReadAllLines(HitsFile).ToList() : new List<string>();
                if (hits.Count >= expected || i == 100)
                    return hits;
            }
        }

        List<ReportElement> Queue
        {
            get { using (StreamReader r = new StreamReader(QueueFile)) return (List<ReportElement>)new XmlSerializer(typeof(List<ReportElement>)).Deserialize(r); }
            set
            {
                // The program is expected to load its queue from here, under the IXLEDOR_ROOT set
                // in Exec.
                Directory.CreateDirectory(Path.Combine(dir, "root/ProgramData/Ixledor/Cache"));
                using (StreamWriter w = new StreamWriter(Path.Combine(dir, "root/ProgramData/Ixledor/Cache/analytics_queue.xml")))
                    new XmlSerializer(typeof(List<ReportElement>)).Serialize(w, value);
            }
        }

        static ReportElement Element(string url, double hoursOld)
        {
            return new ReportElement { browser = "Browser", url = "http://www.google-analytics.com/__utm.gif?" + url, timestamp = DateTime.Now.AddHours(-hoursOld) };
        }

        public void Dispose()
        {
            if (collector != null && !collector.HasExited)
                collector.Kill();
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData("navigation Browser Main Open", "utmp=Browser%2fMain%2fOpen&utmac=UA-XXXXXX-APP")]
        [InlineData("event Browser Feature Action", "utmt=event&utme=5(Browser*Feature*Action)")]
        [InlineData("variable Browser Feature Action", "utmp=Browser%2fFeature%2fAction")]
        [InlineData("daemon navigation Browser Main Open", "utmp=Browser%2fMain%2fOpen")]
        [InlineData("daemon navigation Browser \"Main Menu\" Open", "utmp=Browser%2fMain+Menu%2fOpen")]
        [InlineData("navigation Uninstaller Main Open", "utmp=Uninstaller%2fMain%2fOpen&utmac=UA-XXXXXX-INSTALLER")]
        public void EachCommandSendsItsHit(string command, string expected)
        {
            StartCollector();
            // Splitting on spaces turns "Main and Menu" into separate args, but Run joins them
            // back with spaces, so the quotes group them again on mono's command line.
            Run(command.Split(' '));
            List<string> hits = Hits(1);
            Assert.Single(hits);
            Assert.StartsWith("GET /__utm.gif?utmwv=", hits[0]);
            Assert.Contains(expected, hits[0]);
            // Uninstaller hits are expected to leave no queue file behind.
            if (command.Contains("Uninstaller"))
                Assert.Null(QueueFile);
        }

        [Fact]
        public void OptOutPrintsDoNotTrackAndSendsNothing()
        {
            Directory.CreateDirectory(Path.Combine(dir, "reg/LocalMachine/software/ixledor"));
            File.WriteAllText(Path.Combine(dir, "reg/LocalMachine/software/ixledor/values.xml"),
                "<values><value name=\"UsageData\" type=\"string\">0</value></values>");
            StartCollector();
            Assert.Equal("DONOTTRACK", Run("daemon", "navigation", "Browser", "Main", "Open").Trim());
            Assert.Equal("DONOTTRACK", Run("event", "Browser", "Feature", "Action").Trim());
            // A program reporting the hotspot's start through the library.
            Exec("csharp", "-r:\"" + Repo + "/build/IxledorAnalytics.exe\" -e 'Ixledor.Analytics.Reporter.GetDefaultReporter(\"Browser\").ReportHotspotInit();'");
            // Gives any request from the three runs time to reach the collector before checking
            // that none did.
            Thread.Sleep(1000);
            Assert.Empty(Hits(0));
        }

        [Fact]
        public void UnsentHitWaitsInQueueAndGoesOutOnALaterRun()
        {
            // No collector listens yet, so this send fails and the hit is queued.
            Run("navigation", "Browser", "Queued", "One");
            Assert.Contains("Browser%2fQueued%2fOne", Queue.Single().url);

            StartCollector();
            Run("event", "Browser", "Feature", "Action");
            // The queued hit is expected to go out before the new one.
            List<string> hits = Hits(2);
            Assert.Contains("Browser%2fQueued%2fOne", hits[0]);
            Assert.Contains("utme=5(Browser*Feature*Action)", hits[1]);
            Assert.Empty(Queue);
        }

        [Fact]
        public void QueueDropsEntriesOfADayOrMoreAndKeepsTheNewest25()
        {
            // Full queue: the new hit pushes out the first one; the one of 24 h goes as expired.
            Queue = Enumerable.Range(0, 24).Select(i => Element("n=" + i, 23)).Concat(new[] { Element("old=24", 24.01) }).ToList();
            // With no collector, the new hit is queued: 25 stored + 1 = 26. Trimming to 25 drops
            // n=0, then old=24 expires, leaving 24 entries with the new hit last.
            Run("navigation", "Browser", "Main", "Open");
            List<ReportElement> queue = Queue;
            Assert.Equal(24, queue.Count);
            Assert.DoesNotContain(queue, e => e.url.Contains("old=24") || e.url.EndsWith("n=0"));
            Assert.Contains("Browser%2fMain%2fOpen", queue.Last().url);
        }
    }
}
