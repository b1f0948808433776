using System;
using Ixledor.Branding;

/// <summary>
/// The network defaults: a name for a new hotspot and the theme plugins are given.
/// </summary>
internal static class NetworkDefaults
{
    public sealed class SsidSuggestion
    {
        public string DefaultSsid;
    }

    public static SsidSuggestion GenerateSSID()
    {
        SsidSuggestion suggestion = new SsidSuggestion();
        suggestion.DefaultSsid = "Ixledor" + new Random().Next(1000, 10000);
        return suggestion;
    }

    public static Theme GetTheme()
    {
        return ThemeFactory.GetCurrentTheme(Ixledor.BuildProps.Props.beta ? "beta" : string.Empty, string.Empty);
    }
}
