using System;
using System.Windows.Forms;
using log4net;

namespace Ixledor {
    internal enum ErrorNumbers : uint {
    }

    internal sealed class Errors {
        public string errorText;
        public uint errorCode;
    }
}

internal enum ErrorCategory {
    Success,
    Error
}

/// <summary>
/// LogError writes the error to the log; Report also shows its text to the user.
/// </summary>
internal static class ErrorReporter {
    public static void LogError(Ixledor.Errors error, string source, ILog log, Exception ex) {
        log.Error(source + ": " + error.errorText + " (0x" + error.errorCode.ToString("X8") + ")", ex);
    }

    public static void Report(Ixledor.Errors error, string source, ILog log, Exception ex) {
        LogError(error, source, log, ex);
        MessageBox.Show(error.errorText);
    }
}
