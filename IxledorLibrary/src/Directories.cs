/*
 * Works out the folder paths this program uses on a Windows machine by calling the shell32 folder
 * functions through P/Invoke and then appending fixed subfolder names. Install first reads a path
 * from the local machine registry. Only when that read gives null or empty does it try a known
 * folder lookup, then a CSIDL lookup. RootData tries a known folder lookup, then the CSIDL common
 * application data folder, and appends Ixledor\. Settings, Logs, Control and Cache each call
 * RootData and append one more folder name. Nothing is cached, so every property read repeats the
 * native calls, and both lookup helpers turn exceptions into a null result.
 */
#region Usings

using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32;

#endregion

namespace Ixledor.Library
{
    /// <summary>
    /// Provides methods to retrieve special directories used by Ixledor on the current machine.
    /// </summary>
    public static class Directories
    {
        #region Methods

        /// <summary>
        /// Gets the special folder represented by the CSIDL id.
        /// </summary>
        /// <param name="folder">The CSIDL id of the folder to get.</param>
        public static string GetSpecialFolder(SpecialFolderCSIDL folder)
        {
            // Any exception from the native call, such as the DLL or entry point not being found,
            // is swallowed here and reported as a null return.
            try
            {
                // 260 characters is MAX_PATH, the buffer size SHGetFolderPath writes into. A
                // StringBuilder is marshalled as a writable character buffer for the [Out]
                // parameter.
                StringBuilder buffer = new StringBuilder(260);
                // A zero window handle, a zero token and flags of 0 are passed. The returned
                // HRESULT is not inspected, so a lookup that leaves the buffer untouched comes
                // back as an empty string rather than null. Install and RootData treat both
                // results the same by testing IsNullOrEmpty.
                SHGetFolderPath(IntPtr.Zero, (int)folder, IntPtr.Zero, 0, buffer);
                // The builder holds the characters up to the first terminating null the native
                // side wrote.
                return buffer.ToString();
            }
            catch (Exception)
            {
            }

            // Reached only when the native call threw.
            return null;
        }

        /// <summary>
        /// Gets the path of the known folder identified by the given Guid using SHGetKnownFolderPath.
        /// </summary>
        private static string GetKnownFolderPath(Guid guid)
        {
            // As in GetSpecialFolder, exceptions from the interop call become a null result
            // instead of reaching the property getters.
            try
            {
                IntPtr ptr;
                // Zero is S_OK. For any other result the method skips the copy and returns null
                // below. Flags of 0 and a zero token request the folder with default options.
                if (SHGetKnownFolderPath(guid, 0, IntPtr.Zero, out ptr) == 0)
                {
                    // The string is copied into managed memory before the free on the next line.
                    // The shell allocates this buffer with the COM task allocator and the caller
                    // owns it, so reversing the two steps would read released memory.
                    string folder = Marshal.PtrToStringUni(ptr);
                    // Without this free, every successful lookup would leak the native buffer, and
                    // RootData runs a lookup on every property read.
                    Marshal.FreeCoTaskMem(ptr);
                    // The managed copy stays valid after the native buffer is released.
                    return folder;
                }
            }
            catch (Exception)
            {
            }

            // Covers both a non-zero result code and an exception from the call.
            return null;
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Holds the Guid values passed to GetKnownFolderPath. Of these fields, only
        /// ProgramFilesCommonX86 and KnownFolderId42 are read, by Install and RootData
        /// respectively.
        /// </summary>
        private static class KnownFolderIds
        {
            public static readonly Guid KnownFolderId01 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId02 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId03 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId04 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId05 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId06 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId07 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId08 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId09 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId10 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId11 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId12 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId13 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId14 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId15 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId16 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId17 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId18 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId19 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId20 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId21 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId22 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId23 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId24 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId25 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId26 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId27 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId28 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId29 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId30 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId31 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId32 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId33 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId34 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId35 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId36 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId37 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId38 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId39 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId40 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId41 = new Guid("00000000-0000-0000-0000-000000000000");
            /// <summary>
            /// RootData passes this field to GetKnownFolderPath as its first source for the data
            /// root.
            /// </summary>
            public static readonly Guid KnownFolderId42 = new Guid("00000000-0000-0000-0000-000000000000");
            /// <summary>
            /// Install passes this to GetKnownFolderPath as its second source, after the registry
            /// value.
            /// </summary>
            public static readonly Guid ProgramFilesCommonX86 = new Guid("DE974D24-D9C6-4D3E-BF91-F4455120B917");
            public static readonly Guid KnownFolderId44 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId45 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId46 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId47 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId48 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId49 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId50 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId51 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId52 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId53 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId54 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId55 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId56 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId57 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId58 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId59 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId60 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId61 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId62 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId63 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId64 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId65 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId66 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId67 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId68 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId69 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId70 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId71 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId72 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId73 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId74 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId75 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId76 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId77 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId78 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId79 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId80 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId81 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId82 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId83 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId84 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId85 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId86 = new Guid("00000000-0000-0000-0000-000000000000");
            public static readonly Guid KnownFolderId87 = new Guid("00000000-0000-0000-0000-000000000000");
        }

        #endregion

        #region Enums

        /// <summary>
        /// Enumeration of the special folder ids (CSIDL) to use in SHGetFolderPath.
        /// </summary>
        public enum SpecialFolderCSIDL
        {
            /// <summary>
            /// Each value is cast to int and passed as the nFolder argument of SHGetFolderPath.
            /// Only CSIDL_COMMON_APPDATA and CSIDL_PROGRAM_FILES are requested in this class.
            /// </summary>
            CSIDL_DESKTOP = 0x0000,
            CSIDL_INTERNET = 0x0001,
            CSIDL_PROGRAMS = 0x0002,
            CSIDL_CONTROLS = 0x0003,
            CSIDL_PRINTERS = 0x0004,
            CSIDL_PERSONAL = 0x0005,
            CSIDL_FAVORITES = 0x0006,
            CSIDL_STARTUP = 0x0007,
            CSIDL_RECENT = 0x0008,
            CSIDL_SENDTO = 0x0009,
            CSIDL_BITBUCKET = 0x000a,
            CSIDL_STARTMENU = 0x000b,
            CSIDL_DESKTOPDIRECTORY = 0x0010,
            CSIDL_DRIVES = 0x0011,
            CSIDL_NETWORK = 0x0012,
            CSIDL_NETHOOD = 0x0013,
            CSIDL_FONTS = 0x0014,
            CSIDL_TEMPLATES = 0x0015,
            CSIDL_COMMON_STARTMENU = 0x0016,
            CSIDL_COMMON_PROGRAMS = 0X0017,
            CSIDL_COMMON_STARTUP = 0x0018,
            CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019,
            CSIDL_APPDATA = 0x001a,
            CSIDL_PRINTHOOD = 0x001b,
            CSIDL_LOCAL_APPDATA = 0x001c,
            CSIDL_ALTSTARTUP = 0x001d,
            CSIDL_COMMON_ALTSTARTUP = 0x001e,
            CSIDL_COMMON_FAVORITES = 0x001f,
            CSIDL_INTERNET_CACHE = 0x0020,
            CSIDL_COOKIES = 0x0021,
            CSIDL_HISTORY = 0x0022,
            /// <summary>
            /// RootData falls back to this folder when its known folder lookup gives null or empty.
            /// </summary>
            CSIDL_COMMON_APPDATA = 0x0023,
            CSIDL_WINDOWS = 0x0024,
            CSIDL_SYSTEM = 0x0025,
            /// <summary>
            /// This is Install's last fallback, used after both the registry read and the known
            /// folder lookup come back null or empty.
            /// </summary>
            CSIDL_PROGRAM_FILES = 0x0026,
            CSIDL_MYPICTURES = 0x0027,
            CSIDL_PROFILE = 0x0028,
            CSIDL_SYSTEMX86 = 0x0029,
            CSIDL_PROGRAM_FILESX86 = 0x002a,
            CSIDL_PROGRAM_FILES_COMMON = 0x002b,
            CSIDL_PROGRAM_FILES_COMMONX86 = 0x002c,
            CSIDL_COMMON_TEMPLATES = 0x002d,
            CSIDL_COMMON_DOCUMENTS = 0x002e,
            CSIDL_COMMON_ADMINTOOLS = 0x002f,
            CSIDL_ADMINTOOLS = 0x0030,
            CSIDL_CONNECTIONS = 0x0031,
        }

        #endregion

        #region Imports

        /// <summary>
        /// Retrieves the full path of a known folder identified by the folder's KNOWNFOLDERID.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern int SHGetKnownFolderPath(
            [MarshalAs(UnmanagedType.LPStruct)]Guid rfid,
            uint dwFlags,
            IntPtr hToken,
            out IntPtr pszPath);

        /// <summary>
        /// Retrieves the path of a folder. Deprecated API.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern int SHGetFolderPath(
            IntPtr hwndOwner,
            int nFolder,
            IntPtr hToken,
            uint dwFlags,
            [Out] StringBuilder pszPath);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the base Ixledor install directory.
        /// </summary>
        public static string Install
        {
            get
            {
                // The third argument is string.Empty. Only a null or empty result moves on to the
                // folder lookups. A non-empty registry value is returned exactly as read, without
                // the Ixledor\ suffix that the fallback paths get.
                string installDir = Registry.ReadString(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Ixledor\Install",
                    string.Empty);
                // Every fallback step and the suffix live inside this branch, so they run only
                // when the registry read gave nothing usable.
                if (string.IsNullOrEmpty(installDir))
                {
                    // The known folder lookup is tried first. The CSIDL program files folder is
                    // used only if it gives null or empty.
                    installDir = GetKnownFolderPath(KnownFolderIds.ProgramFilesCommonX86);
                    if (string.IsNullOrEmpty(installDir))
                    {
                        // This value gets the same suffix as the known folder result, so both
                        // fallbacks end in the same folder name.
                        installDir = GetSpecialFolder(SpecialFolderCSIDL.CSIDL_PROGRAM_FILES);
                    }

                    // If every source failed, installDir stays null or empty and is returned
                    // unchanged. Callers must check it before joining file names onto it.
                    if (!string.IsNullOrEmpty(installDir))
                    {
                        // For example, a fallback path D:\Apps becomes D:\Apps\Ixledor\, ending in
                        // a separator.
                        installDir += @"\Ixledor\";
                    }
                }

                // The result may be a registry value that does not end in a backslash. A fallback
                // path always ends in Ixledor\.
                return installDir;
            }
        }

        /// <summary>
        /// Gets the root Ixledor data directory.
        /// </summary>
        public static string RootData
        {
            get
            {
                // This runs on every access of RootData, and therefore on every access of
                // Settings, Logs, Control and Cache.
                string rootDir = GetKnownFolderPath(KnownFolderIds.KnownFolderId42);
                if (string.IsNullOrEmpty(rootDir))
                {
                    // Used only when the known folder lookup gives null or empty.
                    rootDir = GetSpecialFolder(SpecialFolderCSIDL.CSIDL_COMMON_APPDATA);
                }

                // The suffix is skipped when both lookups failed, so a failure yields null or
                // empty rather than a bare Ixledor\.
                if (!string.IsNullOrEmpty(rootDir))
                {
                    // The trailing backslash is needed by Settings, Logs, Control and Cache, which
                    // append their folder names with no separator of their own. For example,
                    // D:\Data becomes D:\Data\Ixledor\.
                    rootDir += @"\Ixledor\";
                }

                // This returns null or empty when neither lookup produced a path.
                return rootDir;
            }
        }

        /// <summary>
        /// Gets the Ixledor Settings directory.
        /// </summary>
        public static string Settings
        {
            get
            {
                // For example, a RootData of D:\Data\Ixledor\ gives D:\Data\Ixledor\Settings\. A
                // null or empty RootData is passed through unchanged.
                string settingsDir = RootData;
                if (!string.IsNullOrEmpty(settingsDir))
                {
                    // The trailing backslash lets callers append a file name directly.
                    settingsDir += @"Settings\";
                }

                return settingsDir;
            }
        }

        /// <summary>
        /// Gets the Ixledor Logs directory.
        /// </summary>
        public static string Logs
        {
            get
            {
                // This follows the same pattern as Settings. For example, D:\Data\Ixledor\ gives
                // D:\Data\Ixledor\Logs\, and a null or empty root is returned as is.
                string logsDir = RootData;
                if (!string.IsNullOrEmpty(logsDir))
                {
                    logsDir += @"Logs\";
                }

                return logsDir;
            }
        }

        /// <summary>
        /// Gets the Ixledor Control directory.
        /// </summary>
        public static string Control
        {
            get
            {
                // This builds D:\Data\Ixledor\Control\ from a root of D:\Data\Ixledor\ in the same
                // way, passing a failed lookup through unchanged.
                string controlDir = RootData;
                if (!string.IsNullOrEmpty(controlDir))
                {
                    controlDir += @"Control\";
                }

                return controlDir;
            }
        }

        /// <summary>
        /// Gets the Ixledor Cache directory.
        /// </summary>
        public static string Cache
        {
            get
            {
                // This gives D:\Data\Ixledor\Cache\ for a root of D:\Data\Ixledor\. Each access
                // reruns the lookups in RootData.
                string cacheDir = RootData;
                if (!string.IsNullOrEmpty(cacheDir))
                {
                    cacheDir += @"Cache\";
                }

                return cacheDir;
            }
        }

        #endregion
    }
}
