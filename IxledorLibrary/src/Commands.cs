using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.Cryptography;

namespace Ixledor.Library
{
    /// <summary>
    /// This class provides an encapsulation of common functions for executing programs/commands from C#.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// The timeout in seconds for executing a command.
        /// </summary>
        private static int INITIAL_TIMEOUT = 60;
        /// <summary>
        /// The timeout in seconds for final command termination process to kill a process.
        /// </summary>
        private static int SECONDARY_TIMEOUT = 15;

        /// <summary>
        /// This exit code indicates a process has timed out completely and could not be killed.
        /// </summary>
        public static int HUNG_PROCESS_ERROR_CODE = -9999;

        /// <summary>
        /// Executes a command in the windows console.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="directory">The working directory to run the command in.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, string directory)
        {
            string output;
            // Passing 0 as the timeout turns into the 60 second INITIAL_TIMEOUT in the full
            // overload, so this call does not wait forever.
            return ExecuteCommand(Command, directory, out output, 0, true);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="directory">The working directory to run the command in.</param>
        /// <param name="output">The output of the command.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, string directory, out string output)
        {
            return ExecuteCommand(Command, directory, out output, 0, true);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="output">The output of the command.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, out string output)
        {
            // A null directory leaves the working directory as the one the current process
            // inherits.
            return ExecuteCommand(Command, null, out output, 0, true);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well while 
        /// choosing to have the output echoed or not.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="output">The output of the command.</param>
        /// <param name="echoOutput">Controls whether to display the output to the console or not.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, out string output, bool echoOutput)
        {
            return ExecuteCommand(Command, null, out output, 0, echoOutput);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="output">The output of the command.</param>
        /// <param name="timeout">How long to wait for the command to finish. Passing 0 waits INITIAL_TIMEOUT; a negative value waits forever.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, out string output, int timeout)
        {
            return ExecuteCommand(Command, null, out output, timeout, true);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well while 
        /// choosing to have the output echoed or not.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="output">The output of the command.</param>
        /// <param name="timeout">How long to wait for the command to finish. 
        /// Passing 0 waits INITIAL_TIMEOUT; a negative value waits forever.</param>
        /// <param name="echoOutput">Controls whether to display the output to the console or not.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, out string output, int timeout, bool echoOutput)
        {
            return ExecuteCommand(Command, null, out output, timeout, echoOutput);
        }

        /// <summary>
        /// Executes a command in the windows console and lets you process the output as well.
        /// </summary>
        /// <param name="Command">The program or console command to execute.</param>
        /// <param name="directory">The working directory to use when starting the command.</param>
        /// <param name="output">The output of the command.</param>
        /// <param name="timeout">How long to wait for the command to finish. 
        /// Passing 0 waits INITIAL_TIMEOUT; a negative value waits forever.</param>
        /// <param name="echoOutput">Controls whether to display the output to the console or not.</param>
        /// <returns>The error code the command exited with.</returns>
        public static int ExecuteCommand(string Command, string directory, out string output, int timeout,
            bool echoOutput)
        {
            if (echoOutput)
            {
                Console.WriteLine(Command);
            }
            // Zero never reaches the infinite wait branch; it becomes INITIAL_TIMEOUT. Only a
            // negative timeout waits without limit.
            if (timeout == 0)
            {
                timeout = INITIAL_TIMEOUT;
            }
            // Setup the process info
            ProcessStartInfo processInfo;
            try
            {
                // Splitting on the first space only keeps the arguments intact, so "netsh
                // advfirewall firewall ..." starts netsh with everything after the first space as
                // one argument string. A quoted file name ("C:\Program Files\x.exe" -a) is split at
                // its closing quote instead, so its spaces stay in the file name.
                string[] commandAndArgs = Command.StartsWith("\"")
                    ? Command.Substring(1).Split(new char[] { '"' }, 2)
                    : Command.Split(new char[] { ' ' }, 2);
                // A command with no space (or an unclosed quote) gives a one element array, and
                // indexing the second element throws, which falls through to running it via cmd.exe.
                processInfo = new ProcessStartInfo(commandAndArgs[0], commandAndArgs[1]);
            }
            catch (Exception)
            {
                // Fallback for single word commands or a null argument string. With a null Command
                // the concatenation still yields "/C", so an empty cmd.exe runs.
                processInfo = new ProcessStartInfo("cmd.exe", "/C" + Command);
            }
            // Setup the rest of the process info
            output = string.Empty;
            processInfo.CreateNoWindow = true;
            // UseShellExecute must be false for RedirectStandardOutput to be allowed and for the
            // output events to fire.
            processInfo.UseShellExecute = false;
            processInfo.RedirectStandardOutput = true;
            if (directory != null)
            {
                processInfo.WorkingDirectory = directory;
            }
            // Start the process
            Process process;
            try
            {
                process = System.Diagnostics.Process.Start(processInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No such file, as for a shell built-in followed by arguments ("echo on"): the
                // whole command runs via cmd.exe, as a single word command does.
                processInfo.FileName = "cmd.exe";
                processInfo.Arguments = "/C" + Command;
                process = System.Diagnostics.Process.Start(processInfo);
            }
            // Setup some temporary variables to aid in failover string building
            object lockObj = new object();
            // Output lines may arrive on thread pool threads while this method is still running,
            // so the shared buffer is only touched under lockObj.
            string commandOut = string.Empty;
            // Define a local delegate to concisely build our output string
            DataReceivedEventHandler commandOutputHandler = delegate(object sender, DataReceivedEventArgs e)
            {
                // Lock to synchronize the concurrent buffer to prevent last ditch failovers from conflicting with this
                // handler
                lock (lockObj)
                {
                    // Null strings indicate stream closure
                    if (e.Data != null)
                    {
                        // Echo if the user wants
                        if (echoOutput)
                        {
                            Console.WriteLine(e.Data);
                        }
                        // Each received line loses its terminator, so one is added back; the
                        // captured text always ends with a newline when any line arrived.
                        commandOut += e.Data + Environment.NewLine;
                    }
                }
            };
            // Add our new handlers
            process.ErrorDataReceived += commandOutputHandler;
            // The same handler is attached to the error event, but only standard output is
            // redirected and read, so the error handler is not fed here.
            process.OutputDataReceived += commandOutputHandler;
            // Begin event reporting for the output stream
            process.BeginOutputReadLine();
            // Wait for the proper amount of time before a timeout
            if (timeout > 0)
            {
                // The timeout is in seconds and WaitForExit takes milliseconds, so a 60 second
                // timeout becomes 60000.
                Console.WriteLine("Waiting up to " + timeout + " seconds at " + DateTime.Now.ToShortTimeString() 
                    + "...");
                // If killing the process on the first timeout fails, we're just totally hung and cannot kill this process
                if (!process.WaitForExit(1000 * timeout))
                {
                    Console.WriteLine("Killing process at " + DateTime.Now.ToShortTimeString() + "...");
                    // Kill throws if the process exits between the timed wait and this call; the
                    // wait below then returns at once.
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception)
                    {
                    }
                    Console.WriteLine("process killed at " + DateTime.Now.ToShortTimeString() + "...");
                    
                    // Sometimes it takes a while to kill it, we'll wait again until yet another timeout has passed.
                    if (!process.WaitForExit(1000 * SECONDARY_TIMEOUT))
                    {
                        // The process is left running. The ExitCode read below then throws and the
                        // result becomes HUNG_PROCESS_ERROR_CODE.
                        Console.WriteLine("Initial process cannot be killed: " + DateTime.Now.ToShortTimeString() + "...");
                    }
                    else
                    {
                        Console.WriteLine("Process ended at " 
                            + DateTime.Now.ToShortTimeString() + "...");
                    }
                }
                else
                {
                    // A true from the timed wait does not mean every queued output line was
                    // handled; the untimed wait returns once the output has been read to its end.
                    process.WaitForExit();
                }
            }
            else
            {
                // Reached only for a negative timeout, since zero was replaced earlier.
                Console.WriteLine("Waiting to infinitely for process to end" + DateTime.Now.ToShortTimeString() + "...");
                process.WaitForExit();
                Console.WriteLine("Process ended at " + DateTime.Now.ToShortTimeString() + "...");
            }
            // Get rid of the output handler
            process.CancelOutputRead();
            // Log the output string in the out variable
            lock (lockObj)
            {
                output = commandOut;
            }
            // Determine the exit code of the command
            int commandResults;
            try
            {
                // ExitCode throws while the process has not exited, which is how a process that
                // survived Kill is detected.
                commandResults = process.ExitCode;
            }
            catch (Exception)
            {
                // HUNG_PROCESS_ERROR_CODE (-9999) means the process outlived both the timeout and
                // the SECONDARY_TIMEOUT grace period after Kill.
                commandResults = Commands.HUNG_PROCESS_ERROR_CODE;
            }
            // Cleanup
            process.Close();
            if (echoOutput)
            {
                Console.WriteLine("Got exit code: " + commandResults);
            }
            return commandResults;
        }

        /// <summary>
        /// This method returns the path to the default browser's executable on a client windows machine.
        /// </summary>
        /// <returns>A string representing the path to the default browser executable.</returns>
        public static string GetDefaultBrowserPath()
        {
            // String representing path to default browser
            string browserPath;
            // Any failure, including a missing key or a null default value, gives an empty string
            // rather than an exception.
            try
            {
                // The key for the default browser
                string key = @"htmlfile\shell\open\command";
                string[] tokens;
                // Get the key; it is closed once its value is read
                using (RegistryKey subkey = Registry.ClassesRoot.OpenSubKey(key, false))
                {
                    // Trim off the %1
                    tokens = ((string)subkey.GetValue(null, null)).Split('"');
                }
                // Trim off blank ones from spaces in the path
                int nextIndex = 0;
                // A quoted path such as "\"C:\\x\\b.exe\" -- \"%1\"" splits to ["",
                // "C:\\x\\b.exe", ...], so empty leading tokens are skipped to reach the path. An
                // unquoted value returns its whole text, arguments included.
                while (string.IsNullOrEmpty(tokens[nextIndex]))
                {
                    // There has to be at least one token or an exception will be thrown
                    nextIndex++;
                }
                browserPath = tokens[nextIndex];
            }
            catch (Exception)
            {
                // Callers must treat an empty string as "no browser found".
                browserPath = string.Empty;
            }
            return browserPath;
        }

    }
}
