/*
 * Returns the last write time of a log file under the logs directory, or null when the file is
 * missing or shorter than 10 bytes.
 */
using Ixledor.Library;
using System;
using System.IO;

internal sealed class LogFileInfo {
    public LogFileInfo() {
    }
    public static DateTime? GetLogWriteTime() {
        var log4fileName = Directories.Logs + StringResolver.Get(1379037885);
        if (File.Exists(log4fileName) && new FileInfo(log4fileName).Length >= 10) {
            return File.GetLastWriteTime(log4fileName);
        }
        return null;
    }
}
