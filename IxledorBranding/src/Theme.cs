using System.Drawing;

namespace Ixledor.Branding
{
    /// <summary>
    /// This class defines the entire skinable interface of the program.
    /// </summary>
    public class Theme
    {
        /// <summary>
        /// Colours are Color.Empty, with alpha 0, until a theme assigns them. The default theme
        /// assigns all eighteen.
        /// </summary>
        public Color ColorBackLight;
        public Color ColorBackMedium;
        public Color ColorBackMediumDark;
        public Color ColorBackDark;
        public Color ColorFontLight;
        public Color ColorFontMedium;
        public Color ColorFontDark;
        public Color ColorTabActive;
        public Color ColorTabInactive;
        public Color ColorTabFontActive;
        public Color ColorTabFontInactive;
        public Color ColorSettingBorder;
        public Color ColorButton;
        public Color ColorSupportFontDisabled;
        public Color ColorSupportFontUnselected;
        public Color ColorSupportFontSelected;
        public Color ColorSupportLinks;
        public Color ColorSupportSubtext;
        /// <summary>
        /// These two names are the values ReplaceWithBrandedNames puts into text.
        /// </summary>
        public string NameLong;
        public string NameShort;
        /// <summary>
        /// No bitmap is assigned in this class or in the default theme, so each stays null until a
        /// theme sets it.
        /// </summary>
        public Bitmap RowProgress;
        public Bitmap Circle;
        public Bitmap ServiceEnabledSingle;
        public Bitmap ServiceEnabledDouble;
        public Bitmap ServiceDisabledSingle;
        public Bitmap ServiceDisabledDouble;
        public Bitmap ClientDefault;
        public Bitmap ClientDown;
        public Bitmap ClientOver;
        public Bitmap ClientProgress;
        public Bitmap ClientDisabled;
        public Bitmap LogoDefault;
        public Bitmap LogoDown;
        public Bitmap LogoOver;
        public Bitmap About;
        public Bitmap ListCollapseDefault;
        public Bitmap ListCollapseDown;
        public Bitmap ListCollapseOver;
        public Bitmap ListExpandDefault;
        public Bitmap ListExpandDown;
        public Bitmap ListExpandOver;
        public Bitmap BoxDefault;
        public Bitmap BoxDown;
        public Bitmap BoxOver;
        public Bitmap MinimizeDefault;
        public Bitmap MinimizeDown;
        public Bitmap MinimizeOver;
        public Bitmap RefreshDefault;
        public Bitmap RefreshDown;
        public Bitmap RefreshOver;
        public Bitmap RefreshProgress;
        public Bitmap ProblemReport;
        public Bitmap LogoBox;
        public Bitmap AccessInternetEnabled;
        public Bitmap AccessInternetDisabled;
        public Bitmap AccessLocalEnabled;
        public Bitmap AccessLocalDisabled;

        [Restricted]
        public string URLModifier;
        [Restricted]
        public bool LicenseDialogStartup;
        [Restricted]
        public bool ShowBanners;
        [Restricted]
        public bool ShowErrorReporter;
        [Restricted]
        public bool ShowUpdateCheck;
        [Restricted]
        public bool ShowHelp;
        [Restricted]
        public string SsidExtension;
        [Restricted]
        public bool Prepend;
        [Restricted]
        public string DefaultSsid;
        [Restricted]
        public string DefaultInternetSelection;

        [Restricted]
        public Bitmap[] IntroSlides_Usage;
        [Restricted]
        public Bitmap[] IntroSlides_Pro;

        /// <summary>
        /// Replaces every {NameShort} and {NameLong} placeholder. Null or empty text is returned
        /// unchanged.
        /// </summary>
        public string ReplaceWithBrandedNames(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string newText = text;
            int i = -1;
            // Each pass searches from the start again. For example, "Run {NameShort}" with
            // NameShort "Ixledor" becomes "Run Ixledor".
            while ((i = newText.IndexOf("{NameShort}")) != -1)
            {
                // 11 is the length of "{NameShort}".
                newText = newText.Remove(i, 11);
                // Insert throws ArgumentNullException when NameShort is null and the text holds
                // the placeholder.
                newText = newText.Insert(i, NameShort);
            }
            // Short names are replaced first, so a "{NameLong}" brought in by NameShort is
            // expanded as well.
            while ((i = newText.IndexOf("{NameLong}")) != -1)
            {
                // 10 is the length of "{NameLong}".
                newText = newText.Remove(i, 10);
                newText = newText.Insert(i, NameLong);
            }
            return newText;
        }
    }
}
