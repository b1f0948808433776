using System.IO;
using Ixledor.Library;

namespace Ixledor.Help.LogGen
{
    internal static class LogGenFileList
    {
        /// <summary>
        /// The files of the log folder; none when it does not exist yet.
        /// </summary>
        public static string[] getFilesList()
        {
            string logs = Directories.Logs;
            return Directory.Exists(logs) ? Directory.GetFiles(logs) : new string[0];
        }
    }
}
