/*
 * Builds Google Analytics tracking-pixel requests for navigation and event reports and sends them
 * over HTTP on background threads. Reporter holds the state that reporters share: the browser
 * name, a hashed machine identifier and, when queueing is on, a list of request URLs. That list is
 * loaded from an XML file in the cache directory at construction and saved back after pruning or
 * sending. GoogleAnalyticsReporter checks the registry opt-out on the caller's thread, then builds
 * the URL on a new thread. It either sends the URL at once or appends it to the queue and tries to
 * send the whole queue, holding back when the link is slow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Management;
using System.Web.SessionState;
using System.Xml.Serialization;

namespace Ixledor.Analytics
{
    /// <summary>
    /// One queued request: the full request URL, the browser name used for its user agent, and the
    /// local time it was queued, which decides when it expires.
    /// </summary>
    public class ReportElement
    {
        public string browser, url;
        public DateTime timestamp;
    }

    public abstract class Reporter
    {
        public enum ReportSource { INSTALLER, APPLICATION };
        
        /// <summary>
        /// Hashed machine identifier filled in by the constructor; the tracking cookie carries a
        /// number derived from it.
        /// </summary>
        protected string uuid = null;

        /// <summary>
        /// Cap on queued requests; adding to a full queue drops the oldest.
        /// </summary>
        protected static int REPORT_QUEUE_LENGTH = 25;
        /// <summary>
        /// Stays null unless the constructor ran with queueing on; it is also the lock for every
        /// queue change.
        /// </summary>
        protected List<ReportElement> reportQueue = null;
        protected bool queue;

        /// <summary>
        /// Statics are set before any instance exists, so settingsDir is already filled when this
        /// initializer runs.
        /// </summary>
        protected string xmlFile = settingsDir + "\\analytics_queue.xml";

        protected static string settingsDir = Library.Directories.Cache;

        /// <summary>
        /// Copied into each queued element and sent as the first part of the user agent.
        /// </summary>
        protected string currentBrowser = "Ixledor";

        public abstract void _ReportHotspotInit();

        public abstract void ReportNavigation(string section, string feature, string action, Dictionary<string, string> nameValuePairs, ReportSource source);

        public abstract void ReportNavigation(string path, Dictionary<string, string> nameValuePairs, ReportSource source);

        public abstract void ReportEvent(string section, string feature, string action, int? value, Dictionary<string, string> nameValuePairs, ReportSource source);

        public abstract void ReportVariable(string section, string feature, string action, Dictionary<string, string> nameValuePairs, ReportSource source);

        protected abstract void SendReportsInQueue();

        /// <summary>
        /// Queueing is on unless a constructor is told otherwise.
        /// </summary>
        public Reporter() : this(true) { }

        public Reporter(bool queue)
        {
            this.queue = queue;
            // The identifier is read before the queue is loaded; a failed load leaves an empty
            // list instead of an exception.
            this.uuid = FetchSystemUUID();

            if (queue)
            {
                deserializeFromXml();
            }
        }

        /// <summary>
        /// The browser name is set after base construction; a null name keeps the default.
        /// </summary>
        public Reporter(string browser) : this()
        {
            SetBrowser(browser);
        }

        public Reporter(string browser, bool queue)
            : this(queue)
        {
            SetBrowser(browser);
        }

        public void SetBrowser(string browser)
        {
            if (browser != null)
                this.currentBrowser = browser;
        }

        public string GetBrowser()
        {
            return currentBrowser;
        }

        public void ReportHotspotInit()
        {
            _ReportHotspotInit();
        }

        public void ReportNavigation(string section, string feature, string action, ReportSource source)
        {
            ReportNavigation(section, feature, action, null, source);
        }

        public void ReportNavigation(string path, ReportSource source)
        {
            ReportNavigation(path, null, source);
        }

        public void ReportEvent(string section, string feature, string action, ReportSource source)
        {
            ReportEvent(section, feature, action, null, null, source);
        }

        public void ReportEvent(string section, string feature, string action, int? value, ReportSource source)
        {
            ReportEvent(section, feature, action, value, null, source);
        }

        public void ReportEvent(string section, string feature, string action, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            ReportEvent(section, feature, action, null, nameValuePairs, source);
        }

        public void ReportVariable(string section, string feature, string action, ReportSource source)
        {
            ReportVariable(section, feature, action, null, source);
        }

        public static Reporter GetDefaultReporter()
        {
            return new GoogleAnalyticsReporter();
        }

        /// <summary>
        /// "Uninstaller" reports go out directly, without reading or writing the queue file; every
        /// other name gets a queueing reporter.
        /// </summary>
        public static Reporter GetDefaultReporter(string browser)
        {
            if (browser == "Uninstaller")
                return new GoogleAnalyticsReporter(browser, false);
            else
                return new GoogleAnalyticsReporter(browser);
        }

        /// <summary>
        /// Hashes the machine's WMI product UUID with SHA-256 and keeps the first 32 hex digits,
        /// that is, the first 16 bytes, with the dashes removed. If the query returns several
        /// objects the last one wins; any exception leaves the fallback string.
        /// </summary>
        private string FetchSystemUUID()
        {
            string returnValue = "0000000000000000";
            try
            {
                ManagementScope oMs = new ManagementScope();
                ObjectQuery oQuery = new ObjectQuery("SELECT UUID FROM Win32_ComputerSystemProduct");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                ManagementObjectCollection oReturnCollection = oSearcher.Get();

                Byte[] mHash = new Byte[32];

                foreach (ManagementObject obj in oReturnCollection)
                {
                    System.Security.Cryptography.SHA256Managed oSha256 = new System.Security.Cryptography.SHA256Managed();
                    mHash = oSha256.ComputeHash(System.Text.Encoding.ASCII.GetBytes((string) obj["UUID"]));
                    returnValue = BitConverter.ToString(mHash).Replace("-", "").Substring(0, 32);
                }
            }
            catch (Exception e)
            {
            }
            return returnValue.Trim();
        }

        /// <summary>
        /// Reporting is off only when the value is exactly "0"; a missing, empty, "1" or any other
        /// value leaves it on.
        /// </summary>
        public static bool DoNotTrack()
        {
            string r = Library.Registry.ReadString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor", "UsageData");
            if (!String.IsNullOrEmpty(r) && r.Equals("0"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores "0" to turn reporting off and "1" to turn it on, matching the check above.
        /// </summary>
        public static void DoNotTrack(bool doNotTrack)
        {
            if (doNotTrack)
                Library.Registry.WriteString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor", "UsageData", "0");
            else
                Library.Registry.WriteString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor", "UsageData", "1");
        }

        //Add a new report to the queue
        protected void AddToReportQueue(string url)
        {
            // Example: with 25 elements queued, a new report removes index 0 first, so the list
            // stays at 25 in insertion order.
            lock (reportQueue)
            {
                ReportElement element = new ReportElement();
                element.browser = currentBrowser;
                element.url = url;
                element.timestamp = DateTime.Now;

                if (reportQueue.Count >= REPORT_QUEUE_LENGTH)
                    reportQueue.RemoveAt(0);

                reportQueue.Add(element);
            }
        }

        //Remove reports after uploaded
        protected void FlushReportQueue()
        {
            lock (reportQueue)
            {
                reportQueue.Clear();
            }
        }

        //Remove expired reports
        protected void RemoveExpiredReports()
        {
            // Days counts whole days, so an element is dropped only once it is at least 24 hours
            // old; at 23 hours 59 minutes Days is 0 and the element stays. Removal happens in a
            // second pass because the list can't change inside its own foreach. The file is saved
            // even when nothing was removed.
            lock (reportQueue)
            {
                List<ReportElement> delQueue = new List<ReportElement>();

                foreach (ReportElement element in reportQueue)
                {
                    TimeSpan difference = DateTime.Now.Subtract(element.timestamp);
                    if (difference.Days > 0)
                    {
                        delQueue.Add(element);
                    }
                }

                foreach (ReportElement element in delQueue)
                {
                    reportQueue.Remove(element);
                }

                //Save the reports every time you have to delete old ones
                serializeToXml();
            }
        }

        /// <summary>
        /// Writes the queue to xmlFile, creating the cache directory first; any failure is
        /// swallowed and the in-memory list is unaffected. Both callers hold the queue lock while
        /// this runs.
        /// </summary>
        protected void serializeToXml()
        {
            try
            {
                if (!Directory.Exists(settingsDir))
                    Directory.CreateDirectory(settingsDir);

                XmlSerializer serializer = new XmlSerializer(typeof(List<ReportElement>));
                // Overwrites the whole file with the current list; if the file cannot be opened, it
                // keeps its older contents.
                TextWriter textWriter = new StreamWriter(xmlFile);
                serializer.Serialize(textWriter, reportQueue);
                textWriter.Close();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// A missing file, unreadable XML or any other failure yields an empty list rather than an
        /// exception.
        /// </summary>
        protected void deserializeFromXml()
        {
            try
            {
                if (!Directory.Exists(settingsDir))
                    Directory.CreateDirectory(settingsDir);

                XmlSerializer deserializer = new XmlSerializer(typeof(List<ReportElement>));
                using (TextReader textReader = new StreamReader(xmlFile))
                    reportQueue = (List<ReportElement>)deserializer.Deserialize(textReader);
            }
            catch (Exception e)
            { 
                //No saved reports!
                reportQueue = new List<ReportElement>();
            }
        }
    }

    class GoogleAnalyticsReporter : Reporter
    {
        public GoogleAnalyticsReporter() : base() { }

        public GoogleAnalyticsReporter(bool queue) : base(queue) { }

        public GoogleAnalyticsReporter(string browser) : base(browser) { }

        public GoogleAnalyticsReporter(string browser, bool queue) : base(browser, queue) { }

        /// <summary>
        /// Native call that reports the index of the interface the system would use to reach the
        /// given IPv4 address.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        static extern int GetBestInterface(uint DestAddr, out uint BestIfIndex);

        private const String GA_ACCT_INSTALL = "UA-XXXXXX-INSTALLER";
        private const String GA_ACCT_APP = "UA-XXXXXX-APP";

        private const string VERSION = "4.4sa";

        /// <summary>
        /// Threshold in the same units that GetInternetSpeedMbps returns.
        /// </summary>
        private static double MINIMUM_INTERNET_SPEED_MBPS = 0.5;

        public override void _ReportHotspotInit()
        {
            // The event, like every other report, is not sent when usage data is turned off.
            if (!DoNotTrack())
                new Thread(delegate() { GoogleAnalyticsGetImageUrlForEvent("Hotspot", "Init", "", null, null, ReportSource.APPLICATION); }).Start();
            // Writes the current time to HotspotInit.log only if the file does not exist yet, so
            // the file keeps the first init time. This thread runs whether or not reporting is
            // off, and a write failure is ignored.
            new Thread(delegate() {
                string logsDir = Library.Directories.Logs;
                string logFile = logsDir + "\\HotspotInit.log";
                if (!File.Exists(logFile))
                {
                    try
                    {
                        StreamWriter sw = new StreamWriter(logFile);
                        sw.WriteLine(DateTime.Now.ToString());
                        sw.Close();
                    }
                    catch (Exception e) { }
                }
            }).Start();
        }

        /// <summary>
        /// Each report method checks the opt-out on the caller's thread and does the rest on a new
        /// thread, so the caller does not wait on the network; exceptions while starting are
        /// swallowed.
        /// </summary>
        public override void ReportNavigation(string section, string feature, string action, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            ThreadStart ts = null;
            try
            {
                if (DoNotTrack())
                    return;

                ts = delegate() { GoogleAnalyticsGetImageUrlForNavigation(section, feature, action, nameValuePairs, source); };
                new Thread(ts).Start();
            }
            catch (Exception e) { }
        }

        public override void ReportNavigation(string path, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            ThreadStart ts = null;
            try
            {
                if (DoNotTrack())
                    return;

                ts = delegate() { GoogleAnalyticsGetImageUrlForNavigation(path, nameValuePairs, source); };
                new Thread(ts).Start();
            }
            catch (Exception e) { }
        }

        public override void ReportEvent(string section, string feature, string action, int? value, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            ThreadStart ts = null;
            try
            {
                if (DoNotTrack())
                    return;

                ts = delegate() { GoogleAnalyticsGetImageUrlForEvent(section, feature, action, value, nameValuePairs, source); };
                new Thread(ts).Start();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Variables are sent as page views built from section/feature/action, the same as
        /// navigation, not as events.
        /// </summary>
        public override void ReportVariable(string section, string feature, string action, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            ThreadStart ts = null;
            try
            {
                if (DoNotTrack())
                    return;

                ts = delegate() { GoogleAnalyticsGetImageUrlForNavigation(section, feature, action, nameValuePairs, source); };
                new Thread(ts).Start();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Any source not listed falls back to the application account.
        /// </summary>
        private string LookupGaAccountStr(ReportSource source)
        {
            switch (source)
            {
                case ReportSource.APPLICATION: return GA_ACCT_APP;
                case ReportSource.INSTALLER: return GA_ACCT_INSTALL;
            }

            return GA_ACCT_APP;
        }

        private void GoogleAnalyticsGetImageUrlForNavigation(String section, String feature, String action, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            // Parts are joined with slashes, and a null part concatenates as empty: ("a", null,
            // "c") gives "a//c".
            GoogleAnalyticsGetImageUrlForNavigation(section + "/" + feature + "/" + action, nameValuePairs, source);
        }

        private void GoogleAnalyticsGetImageUrlForNavigation(String path, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            Dictionary<string, object> requestObjects = new Dictionary<string, object>();
            requestObjects.Add("utmac", LookupGaAccountStr(source));
            requestObjects.Add("utmp", path);
            requestObjects.Add("guid", "ON");

            TrackPageView(requestObjects, nameValuePairs);
        }

        private void GoogleAnalyticsGetImageUrlForEvent(string section, string feature, string action, int? value, Dictionary<string, string> nameValuePairs, ReportSource source)
        {
            Dictionary<string, object> requestObjects = new Dictionary<string, object>();
            requestObjects.Add("utmac", LookupGaAccountStr(source));

            // Builds the event string. Section "Hotspot", feature "Init", action "Open" and value
            // 3 give "5(Hotspot*Init*Open)(3)". A null action drops its "*" part and a null value
            // drops the second group.
            string utme = "5(" + removeParentheses(section) + "*" + removeParentheses(feature);
            if (action != null)
                utme += "*" + removeParentheses(action);
            utme += ")";
            if (value != null)
                utme += "(" + value + ")";

            requestObjects.Add("utme", utme);
            // A null action leaves a trailing slash here, as in "Hotspot/Init/".
            requestObjects.Add("utmp", removeParentheses(section) + "/" + removeParentheses(feature) + "/" + removeParentheses(action));
            requestObjects.Add("guid", "ON");

            TrackEvent(requestObjects, nameValuePairs);
        }

        /// <summary>
        /// Swaps round brackets for square ones so that names can't break the parenthesised groups
        /// of the event string: "Click(x)" becomes "Click[x]". Null stays null.
        /// </summary>
        private string removeParentheses(string action)
        {
            try
            {
                if (null == action)
                    return null;

                return action.Replace('(', '[').Replace(')', ']');
            }
            catch (Exception e) { return null; }
        }

        /// <summary>
        /// A lone dash counts as empty, like null and "".
        /// </summary>
        private static bool IsEmpty(string input)
        {
            return ((input == null) || ("-" == input) || ("" == input));
        }

        private static Random RandomClass = new Random();
        private static string GetRandomNumber()
        {
            // Reports run on threads of their own; Random is not safe to share between them.
            lock (RandomClass)
                return RandomClass.Next(Int32.MaxValue).ToString();
        }

        /// <summary>
        /// Prunes expired entries and saves the file, then sends only if the link speed is unknown
        /// (0) or at least 0.5; a slower link leaves the queue for a later report. Sending runs on
        /// its own thread under the queue lock, in queue order. The first failure stops the loop,
        /// so sent entries are removed while the failed one and all entries after it stay. The file
        /// is saved afterwards either way.
        /// </summary>
        protected override void SendReportsInQueue()
        {
            RemoveExpiredReports();
            double speed = GetInternetSpeedMbps();

            if (speed == 0 || speed >= MINIMUM_INTERNET_SPEED_MBPS)
            {
                ThreadStart ts = delegate()
                {
                    List<ReportElement> delQueue = new List<ReportElement>();

                    lock (reportQueue)
                    {
                        foreach (ReportElement element in reportQueue)
                        {
                            try
                            {
                                SendRequestToGoogleAnalytics(element.url, element.browser);
                            }
                            catch (Exception e) { break; }
                            delQueue.Add(element);
                        }

                        foreach (ReportElement element in delQueue)
                        {
                            reportQueue.Remove(element);
                        }

                        //Save the reports every time you send out new ones
                        serializeToXml();
                    }
                };

                new Thread(ts).Start();
            }
        }

        private static double GetInternetSpeedMbps()
        {
            uint interfaceIndex = 0;
            uint ignore = BitConverter.ToUInt32(IPAddress.Parse("0.0.0.0").GetAddressBytes(), 0);
            GetBestInterface(ignore, out interfaceIndex);

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = networkInterface.GetIPProperties();
                IPv4InterfaceProperties v4properties = properties.GetIPv4Properties();
                if (v4properties != null && v4properties.Index == interfaceIndex)
                {
                    double speed;
                    try
                    {
                        speed = networkInterface.Speed / 1048576.0;
                    }
                    catch (Exception e)
                    {
                        speed = 0;
                    }

                    return speed;
                }
            }
            return 0;
        }

        /// <summary>
        /// Appends utmdebug=ON, prints the URL and issues a GET whose response is closed unread.
        /// Any failure becomes one generic exception, which the queue sender uses as its signal to
        /// stop.
        /// </summary>
        private void SendRequestToGoogleAnalytics(string utmUrl, string browser)
        {
            try
            {
                Console.WriteLine(utmUrl);

                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(utmUrl + "&utmdebug=ON");
                request.UserAgent = GetUserAgent(browser);

                using (WebResponse response = request.GetResponse())
                {
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error contacting Google Analytics");
            }
        }

        /// <summary>
        /// Builds a page-view request. The path is URL-decoded, then encoded again both as utmp and
        /// inside the already percent-encoded cookie, whose referral source comes from the registry
        /// with a default. The language is the current culture's two-letter code, such as "en". In
        /// queue mode the URL is queued and a queue send is attempted; otherwise it goes straight
        /// out on another thread with the current browser name.
        /// </summary>
        private void TrackPageView(Dictionary<string, object> requestObjects, Dictionary<string, string> nameValuePairs)
        {
            // Seconds since the epoch; the value is computed but never put into the
            // URL.
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime(); // relative to UTC
            double newLastVisit = t.TotalSeconds;
            string lastVisit = Convert.ToString(newLastVisit);

            {
                string utmhn = "hotspot.app.example"; // The domain this data is from
                string utmp = (string)requestObjects["utmp"];
                if (IsEmpty(utmp))
                    utmp = "";
                else
                    utmp = HttpUtility.UrlDecode(utmp);
                string utmac = (string)requestObjects["utmac"]; // The account code for Google Analytics
                string uuid = this.uuid; // This machine's UUID (source of randomness)
                // The absolute value of the identifier's string hash, written as decimal, fills
                // one field of the __utma cookie.
                string hash = Convert.ToString(Math.Abs(uuid.GetHashCode()));
                string src = Library.Registry.ReadString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor", "Source");
                if (string.IsNullOrEmpty(src))
                    src = "ixledor";
                // Cookie information
                string utmcc = "__utma%3D999." + hash + ".999.999.999.1%3B"
                    + "%2B__utmz%3D999.999.999.999.utmcsr%3D" + src + "%7Cutmccn%3D(referral)%7Cutmcmd%3Dreferral%7Cutmcct%3D"
                    + HttpUtility.UrlEncode(utmp)
                    + "%3B";

                String reportUrl = "http://www.google-analytics.com/__utm.gif";

                String utmUrl = reportUrl + "?" + "utmwv=" + VERSION + "&utmn=" + GetRandomNumber() + "&utmhn="
                    + HttpUtility.UrlEncode(utmhn) + "&utmp=" + HttpUtility.UrlEncode(utmp) + "&utmac=" + utmac
                    + "&utmcc=" + utmcc
                    + "&utmul=" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                if(this.queue == true)
                {
                    AddToReportQueue(utmUrl);
                    SendReportsInQueue();
                }
                else
                {
                    ThreadStart ts = delegate()
                    {
                        try
                        {
                            if (utmUrl != null)
                            {
                                SendRequestToGoogleAnalytics(utmUrl, currentBrowser);
                            }
                        }
                        catch (Exception e) { }
                    };

                    new Thread(ts).Start();
                }
            }
        }

        /// <summary>
        /// Follows the same steps as TrackPageView, but the URL carries utmt=event and the encoded
        /// utme string, and the path appears only inside the cookie, not as a utmp parameter.
        /// </summary>
        private void TrackEvent(Dictionary<string, object> requestObjects, Dictionary<string, string> nameValuePairs)
        {
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime(); // relative to UTC
            double newLastVisit = t.TotalSeconds;
            string lastVisit = Convert.ToString(newLastVisit);

            {
                string utmhn = "hotspot.app.example"; // The domain this data is from
                string utmp = (string)requestObjects["utmp"];
                if (IsEmpty(utmp))
                    utmp = "";
                else
                    utmp = HttpUtility.UrlDecode(utmp);
                string utme = (string)requestObjects["utme"];
                if (IsEmpty(utme))
                    utme = "";
                else
                    utme = HttpUtility.UrlDecode(utme);
                string utmac = (string)requestObjects["utmac"]; // The account code for Google Analytics
                string uuid = this.uuid; // This machine's UUID (source of randomness)
                string hash = Convert.ToString(Math.Abs(uuid.GetHashCode()));
                string src = Library.Registry.ReadString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor", "Source");
                if (string.IsNullOrEmpty(src))
                    src = "ixledor";
                // Cookie information
                string utmcc = "__utma%3D999." + hash + ".999.999.999.1%3B"
                    + "%2B__utmz%3D999.999.999.999.utmcsr%3D" + src + "%7Cutmccn%3D(referral)%7Cutmcmd%3Dreferral%7Cutmcct%3D"
                    + HttpUtility.UrlEncode(utmp)
                    + "%3B";

                String reportUrl = "http://www.google-analytics.com/__utm.gif";

                String utmUrl = reportUrl + "?" + "utmwv=" + VERSION + "&utmn=" + GetRandomNumber() + "&utmhn="
                    + HttpUtility.UrlEncode(utmhn) + "&utmt=event" + "&utme=" + HttpUtility.UrlEncode(utme) + "&utmac=" + utmac
                    + "&utmcc=" + utmcc
                    + "&utmul=" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                if (this.queue == true)
                {
                    AddToReportQueue(utmUrl);
                    SendReportsInQueue();
                }
                else
                {
                    ThreadStart ts = delegate()
                    {
                        try
                        {
                            if (utmUrl != null)
                            {
                                SendRequestToGoogleAnalytics(utmUrl, currentBrowser);
                            }
                        }
                        catch (Exception e) { }
                    };

                    new Thread(ts).Start();
                }
            }
        }

        /// <summary>
        /// Windows 9x-family systems report "Windows major.minor" and NT-family ones "Windows NT
        /// major.minor"; the service pack is added only when it is non-empty. The result is also
        /// printed to the console.
        /// </summary>
        private string GetUserAgent(string browser)
        {
            OperatingSystem os = Environment.OSVersion;
            Version osVersion = os.Version;
            string osName = "";

            if (os.Platform == PlatformID.Win32Windows)
                osName = "Windows " + osVersion.Major + "." + osVersion.Minor;
            else if (os.Platform == PlatformID.Win32NT)
                osName = "Windows NT " + osVersion.Major + "." + osVersion.Minor;
            else
                osName = "Unknown OS";

            // The user agent combines the caller's browser name, the product version and the OS,
            // e.g. "Ixledor/x (Windows NT 6.1; .NET CLR 4.0.30319.42000)".
            string userAgent = browser + "/" + BuildProps.Props.FullVersionStr + " (" + osName + ";"
                + (string.IsNullOrEmpty(os.ServicePack) ? "" : " " + os.ServicePack + ";")
                + " .NET CLR " + Environment.Version + ")";
            Console.WriteLine(userAgent);
            return userAgent;
        }
    }
}
