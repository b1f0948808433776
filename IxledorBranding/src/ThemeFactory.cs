/*
 * Builds a Theme by first picking one of a fixed set of built-in types and then layering a
 * matching exported type from a plugin DLL in the application's plugins folder on top. Plugin
 * assemblies are scanned once and cached in a static array. Each plugin is marked priveledged when
 * one of its WinCrypt signature strings equals one taken from the entry assembly in the static
 * constructor. Types are chosen by name, most specific first. GetCurrentTheme caches its first
 * result, while GetNewTheme stores new build and license values and rebuilds every time.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Ixledor.Branding.DefaultTheme;
using System.IO;
using log4net;

namespace Ixledor.Branding
{
    public class ThemeFactory
    {
        /// <summary>
        /// An empty array disables the priveledged check in GetThemableClasses, so every plugin is
        /// then loaded unprivileged.
        /// </summary>
        private static string[] loaderHashes;
        private static readonly ILog log = LogManager.GetLogger(typeof(ThemeFactory));

        static ThemeFactory()
        {
            try
            {
                loaderHashes = WinCrypt.GetSignatureOf(Assembly.GetEntryAssembly().Location);
            }
            catch (Exception)
            {
                // Any failure while reading the entry assembly's signature falls back to an empty
                // array, so the type initializer itself does not throw.
                loaderHashes = new string[] { };
            }
        }

        private static string GetApplicationDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public struct ThemeEntry
        {
            public FileInfo fi;
            public Assembly asm;
            public bool priveledged;
        };

        /// <summary>
        /// Stays null until LoadThemes runs; after that it is never null but may be empty. Its
        /// order follows what GetFiles returned, and LoadTheme uses only the last element.
        /// </summary>
        private static ThemeEntry[] themes;
        private static Theme currentTheme;
        /// <summary>
        /// build and license are shared static state read by GenerateThemeNameList, so each public
        /// entry point sets both before loading.
        /// </summary>
        private static string build = "";
        private static string license = "";

        private static void LoadThemes()
        {
            List<ThemeEntry> returned = new List<ThemeEntry>();
            // An exception partway through the scan is logged, and the entries collected before it
            // are still kept.
            try
            {
                if (Directory.Exists(ThemeFactory.GetApplicationDirectory() + "\\plugins"))
                {
                    DirectoryInfo directory = new DirectoryInfo(ThemeFactory.GetApplicationDirectory() + "\\plugins");
                    foreach (FileInfo fi in directory.GetFiles())
                    {
                        // The extension check is case-sensitive, and Ixledor.dll is never loaded
                        // as a plugin.
                        if (fi.Extension.Equals(".dll") && !fi.Name.Equals("Ixledor.dll"))
                        {
                            returned.AddRange(GetThemableClasses(fi));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception loading themes", e);
            }
            themes = returned.ToArray();
        }

        private static Theme LoadTheme()
        {
            if (ThemeFactory.themes == null)
            {
                ThemeFactory.LoadThemes();
            }
            // Built-in themes are applied first. Then only the last plugin entry is layered on
            // top, and its unrestricted fields override the defaults; a plugin with no type of a
            // listed name leaves the built-in theme.
            Theme theme = LoadDefaltTheme();
            if (themes.Length > 0)
            {
                // LoadThemeEntry returns null when no exported type has a generated name or
                // loading throws; the ?? then keeps the built-in theme.
                theme = LoadThemeEntry(theme, themes[themes.Length - 1]) ?? theme;
            }
            return theme;
        }

        private static Theme LoadDefaltTheme()
        {
            return LoadThemeFrom(new Type[] {
                typeof(ProBetaTheme),
                typeof(BetaTheme),
                typeof(ProTheme),
                typeof(DefaultTheme.Theme)
            }, true);
        }

        /// <summary>
        /// Starts from no base theme, unlike the layered path used by LoadTheme.
        /// </summary>
        private static Theme LoadThemeEntry(ThemeEntry themeEntry)
        {
            return LoadThemeEntry(null, themeEntry);
        }
        private static Theme LoadThemeEntry(Theme theme, ThemeEntry themeEntry)
        {
            Type[] types = themeEntry.asm.GetExportedTypes();
            return LoadThemeFrom(theme, types, themeEntry.priveledged);
        }

        private static Theme LoadThemeFrom(Type[] types, bool priveledged)
        {
            return LoadThemeFrom(null, types, priveledged);
        }

        /// <summary>
        /// Names form the outer loop, so a more specific name wins even when a plainer "Theme" type
        /// comes earlier in types. The first match is returned; null comes back when nothing
        /// matches or an exception is logged.
        /// </summary>
        private static Theme LoadThemeFrom(Theme theme, Type[] types, bool priveledged)
        {
            string[] names;
            try
            {
                names = GenerateThemeNameList();
                foreach(string name in names)
                {
                    foreach (Type t in types)
                    {
                        if (t.Name.Equals(name))
                        {
                            return ExternalTheme.Load(theme, t, priveledged);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("error loading theme", e);
            }
            return null;
        }

        /// <summary>
        /// For build "Beta" and license "Pro" the list is ProBetaTheme, BetaTheme, ProTheme, Theme.
        /// With only build "Beta" it is BetaTheme, Theme, and with neither it is just Theme.
        /// </summary>
        private static string[] GenerateThemeNameList()
        {
            List<string> names = new List<string>();
            if (!string.IsNullOrEmpty(build) && !string.IsNullOrEmpty(license))
            {
                names.Add(license + build + "Theme");
            }
            if (!string.IsNullOrEmpty(build))
            {
                names.Add(build + "Theme");
            }
            if (!string.IsNullOrEmpty(license))
            {
                names.Add(license + "Theme");
            }
            names.Add("Theme");
            return names.ToArray();
        }

        /// <summary>
        /// Yields at most one entry per file. A plugin qualifies when any exported type's full name
        /// ends with "Theme", which is looser than the exact Name match in LoadThemeFrom, so it may
        /// later match nothing.
        /// </summary>
        private static List<ThemeEntry> GetThemableClasses(FileInfo fi)
        {
            List<ThemeEntry> returned = new List<ThemeEntry>();
            try
            {
                Assembly asm = Assembly.LoadFrom(fi.FullName);
                bool foundOne = false;
                foreach (Type t in asm.GetExportedTypes())
                {
                    if (t.FullName.EndsWith("Theme"))
                    {
                        foundOne = true;
                    }
                }
                if (foundOne)
                {
                    ThemeEntry te = new ThemeEntry();
                    te.fi = fi;
                    te.asm = asm;
                    bool priv = false;
                    // The first equal pair ends both loops. priv stays false when the entry
                    // assembly gave no signature strings.
                    if (loaderHashes.Length > 0)
                    {
                        foreach (string hash in WinCrypt.GetSignatureOf(te.fi.FullName))
                        {
                            foreach (string knownHash in loaderHashes)
                            {
                                if (knownHash.Equals(hash))
                                {
                                    priv = true;
                                    break;
                                }
                            }
                            if (priv)
                                break;
                        }
                    }
                    te.priveledged = priv;
                    returned.Add(te);
                }
            }
            catch(Exception e)
            {
                // A file that fails to load or reflect is logged and contributes an empty list, so
                // it is skipped.
                log.Error("Exception loading assembly in " + fi.FullName, e);
            }
            return returned;
        }

        public static ThemeEntry[] GetThemes()
        {
            if (themes == null)
            {
                LoadThemes();
            }
            return themes;
        }

        /// <summary>
        /// build and license take effect only on the first call; later calls return the cached
        /// theme and ignore both arguments.
        /// </summary>
        public static Theme GetCurrentTheme(string build, string license)
        {
            if (currentTheme == null)
            {
                ThemeFactory.build = build;
                ThemeFactory.license = license;
                currentTheme = ThemeFactory.LoadTheme();
            }
            return currentTheme;
        }

        /// <summary>
        /// The result is not stored in currentTheme, but the build and license values stay in the
        /// shared fields.
        /// </summary>
        public static Theme GetNewTheme(string build, string license)
        {
            ThemeFactory.build = build;
            ThemeFactory.license = license;
            return ThemeFactory.LoadTheme();
        }
    }
}
