using System;
using System.CodeDom.Compiler;
using System.IO;
using Ixledor.Branding;
using Microsoft.CSharp;
using Xunit;

namespace Ixledor.Tests.Library
{
    public class ThemeTests
    {
        // ThemeFactory scans its plugins folder once per process, so each case runs in a fresh
        // AppDomain whose base directory holds this build's assemblies.
        static AppDomain NewDomain(string externalTheme)
        {
            // Each domain gets its own folder with an empty plugins subfolder, so no theme
            // compiled for an earlier case can be found.
            string dir = Path.Combine(Path.GetTempPath(), "ixledor-theme-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "plugins"));
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
            if (externalTheme != null)
            {
                var result = new CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters { OutputAssembly = Path.Combine(dir, "plugins", "Acme.dll") }, externalTheme);
                // A compile error fails the case here, rather than showing up later as the wrong
                // theme.
                Assert.Empty(result.Errors);
            }
            return AppDomain.CreateDomain(dir, null, new AppDomainSetup { ApplicationBase = dir });
        }

        /// <summary>
        /// Runs inside the new domain. A CrossAppDomainDelegate takes no arguments, so inputs and
        /// the result travel as domain data strings.
        /// </summary>
        static void LoadTheme()
        {
            AppDomain d = AppDomain.CurrentDomain;
            Theme t = ThemeFactory.GetNewTheme((string)d.GetData("build"), (string)d.GetData("license"));
            // The result has the form "short|long|startup", matching the expected values below.
            d.SetData("result", t.NameShort + "|" + t.NameLong + "|" + t.LicenseDialogStartup);
        }

        static string Run(string externalTheme, string build, string license)
        {
            AppDomain domain = NewDomain(externalTheme);
            try
            {
                domain.SetData("build", build);
                domain.SetData("license", license);
                domain.DoCallBack(LoadTheme);
                return (string)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally keeps a failing case from leaving a domain alive that holds
                // the copied assemblies.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Pro adds PRO to the long name and a build name follows it. Only the non-Pro licence
        /// shows the licence dialog on startup.
        /// </summary>
        [Theory]
        [InlineData("", "en", "Ixledor|Ixledor Hotspot|True")]
        [InlineData("Beta", "Pro", "Ixledor|Ixledor Hotspot PRO Beta|False")]
        [InlineData("", "Pro", "Ixledor|Ixledor Hotspot PRO|False")]
        public void BuiltInThemeIsChosenByName(string build, string license, string expected)
        {
            Assert.Equal(expected, Run(null, build, license));
        }

        [Fact]
        public void UnsignedExternalThemeIsLayeredOnTopButCannotSetRestrictedFields()
        {
            // The external type is named Theme. Its NameShort is applied, while its
            // LicenseDialogStartup = false is ignored.
            string source = "public class Theme { public string NameShort = \"Acme\"; public bool LicenseDialogStartup = false; }";
            Assert.Equal("Acme|Ixledor Hotspot|True", Run(source, "", "en"));
        }

        [Fact]
        public void ExternalThemeWithNoTypeOfAListedNameLeavesTheBuiltInTheme()
        {
            // AcmeTheme is not a name the factory looks for, so nothing from this assembly reaches
            // the result.
            string source = "public class AcmeTheme { public string NameShort = \"Acme\"; }";
            Assert.Equal("Ixledor|Ixledor Hotspot|True", Run(source, "", "en"));
        }
    }
}
