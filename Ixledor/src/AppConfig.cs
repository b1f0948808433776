using log4net;
using Ixledor.Branding;

/// <summary>
/// This class is a work-arround to give a singleton instance of <see cref="Theme"/>
/// to the API.
/// </summary>
public sealed class AppConfig
{
	private static Theme theme;

	/// <summary>
	/// A singleton instance of <see cref="Theme"/> used to supply
	/// brand-specific data to the web interface.
	/// </summary>
	public static Theme GetTheme ()
	{
		// Built on first call and cached; later edition changes do not affect the returned theme.
		if (theme == null) {
			theme = ThemeFactory.GetCurrentTheme (Ixledor.BuildProps.Props.beta ? "beta" : string.Empty, FeatureFlags2.GetInstance ().GetEditionName ());
		}
		return theme;
	}
}
