using Ixledor.Branding;

/// <summary>
/// Builds the theme once through ThemeFactory, adding a resolved name only in beta builds, then
/// returns the cached instance.
/// </summary>
internal sealed class ThemeProvider {
    private static Theme theme;
    public ThemeProvider() {
    }
    public static Theme GetTheme() {
        if (null == theme) {
            theme = ThemeFactory.GetCurrentTheme(
                Ixledor.BuildProps.Props.beta ? StringResolver.Get(1379030405) : string.Empty,
                StringResolver.Get(1379030462));
        }
        return theme;
    }
}
