using System;

namespace Ixledor.Library
{
    /// <summary>
    /// The Windows version the program runs on. Off Windows (under Mono) the host stands in for a
    /// current Windows: 7 or later.
    /// </summary>
    public static class OS
    {
        private static Version Version
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT ? Environment.OSVersion.Version : new Version(6, 1); }
        }

        public static bool IsXP() { return Version.Major == 5; }

        public static bool IsAtLeastVista() { return Version.Major >= 6; }

        public static bool IsAtLeastWin7() { return Version >= new Version(6, 1); }
    }
}
