using System.Drawing;

namespace Ixledor.Branding.DefaultTheme
{
    /// <summary>
    /// The built-in theme every other theme is layered on.
    /// </summary>
    public class Theme : Ixledor.Branding.Theme
    {
        /// <summary>
        /// Fields not assigned here keep their defaults. ShowBanners, ShowErrorReporter and Prepend
        /// stay false, and DefaultInternetSelection and every bitmap stay null.
        /// </summary>
        public Theme()
        {
            NameShort = "Ixledor";
            NameLong = "Ixledor Hotspot";
            ColorBackLight = Color.White;
            ColorBackMedium = Color.FromArgb(235, 235, 235);
            ColorBackMediumDark = Color.FromArgb(200, 200, 200);
            ColorBackDark = Color.FromArgb(64, 64, 64);
            ColorFontLight = Color.White;
            ColorFontMedium = Color.Gray;
            ColorFontDark = Color.Black;
            ColorTabActive = Color.White;
            ColorTabInactive = Color.FromArgb(200, 200, 200);
            ColorTabFontActive = Color.Black;
            ColorTabFontInactive = Color.Gray;
            ColorSettingBorder = Color.FromArgb(180, 180, 180);
            ColorButton = Color.FromArgb(0, 102, 204);
            ColorSupportFontDisabled = Color.Silver;
            ColorSupportFontUnselected = Color.Gray;
            ColorSupportFontSelected = Color.Black;
            ColorSupportLinks = Color.FromArgb(0, 102, 204);
            ColorSupportSubtext = Color.Gray;
            URLModifier = string.Empty;
            LicenseDialogStartup = true;
            ShowUpdateCheck = true;
            ShowHelp = true;
            SsidExtension = string.Empty;
            DefaultSsid = "Ixledor";
            // Empty arrays rather than null, so a theme with no slides still has arrays to read.
            IntroSlides_Usage = new Bitmap[0];
            IntroSlides_Pro = new Bitmap[0];
        }
    }

    /// <summary>
    /// Base constructors run first, so only the long name and the license dialog differ from the
    /// default theme.
    /// </summary>
    public class ProTheme : Theme
    {
        public ProTheme()
        {
            NameLong = "Ixledor Hotspot PRO";
            LicenseDialogStartup = false;
        }
    }

    public class BetaTheme : Theme
    {
        public BetaTheme()
        {
            NameLong = "Ixledor Hotspot Beta";
        }
    }

    /// <summary>
    /// Derives from ProTheme, so LicenseDialogStartup stays false; only the long name changes.
    /// </summary>
    public class ProBetaTheme : ProTheme
    {
        public ProBetaTheme()
        {
            NameLong = "Ixledor Hotspot PRO Beta";
        }
    }
}
