using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Xml;
using Ixledor.Library;
using NdisapiSpace;

/// <summary>
/// Hands the results of the checks to the callback of the view that runs them.
/// </summary>
internal sealed class CheckContext {
    public delegate void MessageHandler(ErrorInfo info);

    private readonly MessageHandler callback;

    public CheckContext(MessageHandler callback) {
        this.callback = callback;
    }

    public void Report(ErrorInfo info) {
        callback(info);
    }
}

/// <summary>
/// One troubleshooting check: DoCheck reports MessageCount results and returns false on a failure.
/// </summary>
internal abstract class Check {
    protected readonly CheckContext context;

    protected Check(CheckContext context) {
        this.context = context;
    }

    public abstract bool DoCheck();

    public virtual int MessageCount() {
        return 1;
    }

    /// <summary>
    /// Reports one result row and returns whether it passed.
    /// </summary>
    protected bool Result(bool passed, string title, string message) {
        context.Report(new ErrorInfo(title, message, passed ? ErrorCategory.Success : ErrorCategory.Error));
        return passed;
    }
}

internal sealed class RuntimeCheck : Check {
    public RuntimeCheck(CheckContext context) : base(context) {
    }

    public override bool DoCheck() {
        Version version = Environment.Version;
        return Result(version.Major >= 4, "Runtime " + version,
            version.Major >= 4 ? "The .NET runtime is recent enough." : "The .NET Framework 4 or later is needed.");
    }
}

/// <summary>
/// The service must be running. Where the service manager can't be asked (Mono), the lock file that
/// mono-service keeps with the service's process id is read instead.
/// </summary>
internal sealed class ServiceCheck : Check {
    private const string ServiceName = "IxledorNOWService";
    private const string ServiceProgram = "FenteLix.exe";

    public ServiceCheck(CheckContext context) : base(context) {
    }

    public override bool DoCheck() {
        bool running;
        try {
            using (var service = new ServiceController(ServiceName))
                running = service.Status == ServiceControllerStatus.Running;
        } catch (NotImplementedException) {
            running = IsProcessAlive(Path.Combine(Path.GetTempPath(), ServiceProgram + ".lock"));
        } catch (InvalidOperationException) {
            running = false;
        }
        return Result(running, running ? "The service is running" : "The service is not running",
            running ? ServiceName + " (" + ServiceProgram + ") is started." : "Start " + ServiceName + " (" + ServiceProgram + "), then check again.");
    }

    private static bool IsProcessAlive(string lockFile) {
        int pid;
        if (!File.Exists(lockFile) || !int.TryParse(File.ReadAllText(lockFile).Trim(), out pid))
            return false;
        try {
            return !System.Diagnostics.Process.GetProcessById(pid).HasExited;
        } catch (ArgumentException) {
            return false;
        }
    }
}

/// <summary>
/// The network filter driver must be loaded.
/// </summary>
internal sealed class DriverCheck : Check {
    public DriverCheck(CheckContext context) : base(context) {
    }

    public override bool DoCheck() {
        bool loaded;
        try {
            IntPtr handle = Ndisapi.OpenFilterDriver(@"\\.\NDISRD");
            loaded = Ndisapi.IsDriverLoaded(handle);
            Ndisapi.CloseFilterDriver(handle);
        } catch (Exception) {
            loaded = false;
        }
        return Result(loaded, loaded ? "The network driver is loaded" : "The network driver is not loaded",
            loaded ? "The filter driver answers." : "Reinstall the program to install the network driver.");
    }
}

/// <summary>
/// An interface other than loopback must be up with a gateway, so there is a connection to share.
/// </summary>
internal sealed class NetworkCheck : Check {
    public NetworkCheck(CheckContext context) : base(context) {
    }

    public override bool DoCheck() {
        NetworkInterface connected = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
            n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
            && n.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
        return Result(connected != null, connected != null ? "Connected to a network" : "No network connection",
            connected != null ? connected.Name + " has a gateway." : "Connect this computer to the Internet, then check again.");
    }
}

/// <summary>
/// The service's settings file must be there and readable.
/// </summary>
internal sealed class ConfigCheck : Check {
    public ConfigCheck(CheckContext context) : base(context) {
    }

    public override bool DoCheck() {
        string file = Directories.Settings + "IxledorSaveFile.xml";
        string problem = null;
        if (!File.Exists(file)) {
            problem = "The settings file " + file + " is missing; start the hotspot once to save it.";
        } else {
            try {
                new XmlDocument().Load(file);
            } catch (Exception ex) {
                problem = "The settings file " + file + " can't be read: " + ex.Message;
            }
        }
        return Result(problem == null, problem == null ? "Settings are readable" : "Settings problem",
            problem ?? "The settings file " + file + " is readable.");
    }
}
