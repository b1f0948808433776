/*
 * Turns command-line arguments into a single analytics report, or restarts itself in the
 * background to do so. Main stops with a message when the usage-data switch is off. Otherwise Run
 * dispatches on the first argument, and the report actions pick an installer or application source
 * from the second argument before handing off to the default reporter.
 */
using Ixledor.Analytics;
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Ixledor.Analytics
{
    class CLI
    {
        public static void Run(string[] args)
        {
            if (args.Length < 1)
                return;

            switch (args[0])
            {
                case "daemon":
                    // Starts a hidden copy of this executable with every argument after "daemon",
                    // each one quoted, and does not wait for it; the child passes through Main
                    // again, so the opt-out check repeats there.
                    ProcessStartInfo p = new ProcessStartInfo()
                    {
                        FileName = Assembly.GetExecutingAssembly().Location,
                        Arguments = String.Join(" ", args.Skip(1).Select(Quote)),
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    Process.Start(p);
                    break;
                case "navigation":
                    // Needs a browser name plus at least two path parts, e.g. "navigation App
                    // Main Open".
                    if (args.Length < 4)
                        return;

                    // The whole tail becomes the path, browser name included: "navigation App Main
                    // Open" gives "App/Main/Open".
                    StringBuilder str = new StringBuilder();
                    for (int i = 1; i < args.Length; ++i)
                    {
                        str.Append(args[i]);
                        if (i != args.Length - 1)
                            str.Append("/");
                    }

                    Reporter.ReportSource source;
                    if(args[1] == "Installer" || args[1] == "Uninstaller")
                        source = Reporter.ReportSource.INSTALLER;
                    else
                        source = Reporter.ReportSource.APPLICATION;

                    // The browser name "Uninstaller" gets a reporter without the on-disk queue.
                    Reporter.GetDefaultReporter(args[1]).ReportNavigation(str.ToString(), source);

                    break;
                case "event":
                    if (args.Length < 4)
                        return;

                    // Switch sections share one scope, so this assigns the variable declared under
                    // "navigation".
                    if (args[1] == "Installer" || args[1] == "Uninstaller")
                        source = Reporter.ReportSource.INSTALLER;
                    else
                        source = Reporter.ReportSource.APPLICATION;

                    // The second argument is both browser name and section, the third is the
                    // feature and the fourth the action; any further arguments are ignored.
                    Reporter.GetDefaultReporter(args[1]).ReportEvent(args[1], args[2], args[3], source);
                    break;
                case "variable":
                    if (args.Length < 4)
                        return;

                    if (args[1] == "Installer" || args[1] == "Uninstaller")
                        source = Reporter.ReportSource.INSTALLER;
                    else
                        source = Reporter.ReportSource.APPLICATION;

                    Reporter.GetDefaultReporter(args[1]).ReportVariable(args[1], args[2], args[3], source);
                    break;
            }
        }

        // Quotes one argument for the child's command line, so that it is split back into the
        // same argument: backslashes before a quote or the end are doubled, quotes escaped.
        static string Quote(string arg)
        {
            // For input C:\dir\ the result is "C:\dir\\", and for a"b it is "a\"b".
            string s = Regex.Replace(arg, @"(\\*)""", @"$1$1\""");
            return "\"" + Regex.Replace(s, @"(\\+)\z", "$1$1") + "\"";
        }

        static void Main(string[] args)
        {
            if (Reporter.DoNotTrack())
            {
                Console.WriteLine("DONOTTRACK");
                return;
            }

            Run(args);
        }
    }
}
