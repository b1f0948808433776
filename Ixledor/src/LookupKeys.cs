/// <summary>
/// Keys used to look up stored settings
/// </summary>
internal static class LookupKeys
{
    /// <summary>
    /// Every key is built once, when the class is first used, from a string looked up in
    /// ResourceStrings by a numeric id; the ids are kept as they stand and their texts are not part
    /// of this class. If any lookup throws, the type initializer fails and the class cannot be
    /// used.
    /// </summary>
    public static readonly LookupKey StoreKey = new LookupKey( ResourceStrings.GetString( -1639368444 ) );
    public static readonly LookupKey StoreNameKey = new LookupKey( ResourceStrings.GetString( -1639368404 ) );
    public static readonly LookupKey StoreIdKey = new LookupKey( ResourceStrings.GetString( -1639368364 ) );
    public static readonly LookupKey StoreUrlKey = new LookupKey( ResourceStrings.GetString( -1639368336 ) );
    public static readonly LookupKey ProductKey = new LookupKey( ResourceStrings.GetString( -1639368292 ) );
    public static readonly LookupKey ProductIdKey = new LookupKey( ResourceStrings.GetString( -1639368264 ) );
    public static readonly LookupKey ReferrerKey = new LookupKey( ResourceStrings.GetString( -1639368288 ) );
    public static readonly LookupKey PathKey = new LookupKey( ResourceStrings.GetString( -1639368248 ) );
    /// <summary>
    /// Static fields are initialised in the order they are written, so PathKey must stay above this
    /// line; moved below, it would still be null when this key is built. The child key is PathKey
    /// followed by a suffix text.
    /// </summary>
    public static readonly LookupKey PathRootKey = new LookupKey( PathKey + ResourceStrings.GetString( -1639368208 ) );
    public static readonly LookupKey PathSegmentKey = new LookupKey( PathKey + ResourceStrings.GetString( -1639368213 ) );
    public static readonly LookupKey PathFileKey = new LookupKey( PathKey + ResourceStrings.GetString( -1639368222 ) );
    public static readonly LookupKey PathExtensionKey = new LookupKey( PathKey + ResourceStrings.GetString( -1639368163 ) );
    /// <summary>
    /// ApiKey is the root of both the route group and the nested group below.
    /// </summary>
    public static readonly LookupKey ApiKey = new LookupKey( ResourceStrings.GetString( -1639368172 ) );
    /// <summary>
    /// ApiRouteKey is itself derived from ApiKey, which gives a three-level chain for the route
    /// keys below: ApiKey, then ApiRouteKey, then each route suffix.
    /// </summary>
    public static readonly LookupKey ApiRouteKey = new LookupKey( ApiKey + ResourceStrings.GetString( -1639368134 ) );
    /// <summary>
    /// The suffix ids repeat across groups: the one used here also ends PathRootKey, ApiNestedKey,
    /// ApiNestedOrderKey and ThemeNameKey, so keys that share a suffix differ only through their
    /// parent prefix. Changing a shared resource text changes every key that uses it.
    /// </summary>
    public static readonly LookupKey ApiRouteOrderKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368208 ) );
    public static readonly LookupKey ApiRouteCartKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368213 ) );
    public static readonly LookupKey ApiRouteCheckoutKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368222 ) );
    public static readonly LookupKey ApiRouteItemKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368163 ) );
    public static readonly LookupKey ApiRouteLicenseKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368139 ) );
    public static readonly LookupKey ApiRouteCouponKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368148 ) );
    public static readonly LookupKey ApiRouteCustomerKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368153 ) );
    public static readonly LookupKey ApiRoutePaymentKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368098 ) );
    public static readonly LookupKey ApiRouteShippingKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368119 ) );
    public static readonly LookupKey ApiRouteTaxKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368128 ) );
    public static readonly LookupKey ApiRouteStatusKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368070 ) );
    public static readonly LookupKey ApiRouteHistoryKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368076 ) );
    public static readonly LookupKey ApiRouteInvoiceKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368082 ) );
    public static readonly LookupKey ApiRouteProfileKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368040 ) );
    public static readonly LookupKey ApiRouteSessionKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368046 ) );
    public static readonly LookupKey ApiRouteTokenKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368052 ) );
    public static readonly LookupKey ApiRouteAddressKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368058 ) );
    public static readonly LookupKey ApiRouteRegionKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368016 ) );
    public static readonly LookupKey ApiRouteCountryKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368022 ) );
    public static readonly LookupKey ApiRouteCurrencyKey = new LookupKey( ApiRouteKey + ResourceStrings.GetString( -1639368028 ) );
    /// <summary>
    /// ApiNestedKey is ApiKey plus the same suffix that ends PathRootKey, and ApiNestedOrderKey
    /// below appends that suffix once more, so it carries the suffix twice after ApiKey.
    /// </summary>
    public static readonly LookupKey ApiNestedKey = new LookupKey( ApiKey + ResourceStrings.GetString( -1639368208 ) );
    public static readonly LookupKey ApiNestedOrderKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368208 ) );
    /// <summary>
    /// The nested children reuse the first seven route suffix ids in the same order, so each nested
    /// key differs from its route counterpart only by the ApiNestedKey prefix.
    /// </summary>
    public static readonly LookupKey ApiNestedCartKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368213 ) );
    public static readonly LookupKey ApiNestedCheckoutKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368222 ) );
    public static readonly LookupKey ApiNestedItemKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368163 ) );
    public static readonly LookupKey ApiNestedLicenseKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368139 ) );
    public static readonly LookupKey ApiNestedCouponKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368148 ) );
    public static readonly LookupKey ApiNestedCustomerKey = new LookupKey( ApiNestedKey + ResourceStrings.GetString( -1639368153 ) );
    /// <summary>
    /// The Config keys stand alone, built only from their own resource text with no parent prefix;
    /// only the ConfigSection group below derives children.
    /// </summary>
    public static readonly LookupKey ConfigKey = new LookupKey( ResourceStrings.GetString( -1639367970 ) );
    public static readonly LookupKey ConfigNameKey = new LookupKey( ResourceStrings.GetString( -1639367994 ) );
    public static readonly LookupKey ConfigValueKey = new LookupKey( ResourceStrings.GetString( -1639367954 ) );
    public static readonly LookupKey ConfigSectionKey = new LookupKey( ResourceStrings.GetString( -1639367914 ) );
    public static readonly LookupKey ConfigSectionNameKey = new LookupKey( ConfigSectionKey + ResourceStrings.GetString( -1639368213 ) );
    public static readonly LookupKey ConfigSectionValueKey = new LookupKey( ConfigSectionKey + ResourceStrings.GetString( -1639368222 ) );
    /// <summary>
    /// ConfigSectionPathKey reuses the suffix id that ends ApiRouteTokenKey.
    /// </summary>
    public static readonly LookupKey ConfigSectionPathKey = new LookupKey( ConfigSectionKey + ResourceStrings.GetString( -1639368052 ) );
    public static readonly LookupKey ThemeKey = new LookupKey( ResourceStrings.GetString( -1639367888 ) );
    /// <summary>
    /// The Theme children reuse, in the same order, the first eight suffix ids of the route group,
    /// from the order suffix through the payment suffix.
    /// </summary>
    public static readonly LookupKey ThemeNameKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368208 ) );
    public static readonly LookupKey ThemeColorKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368213 ) );
    public static readonly LookupKey ThemeFontKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368222 ) );
    public static readonly LookupKey ThemeBorderKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368163 ) );
    public static readonly LookupKey ThemeBackgroundKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368139 ) );
    public static readonly LookupKey ThemeForegroundKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368148 ) );
    public static readonly LookupKey ThemeIconKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368153 ) );
    /// <summary>
    /// ThemeSizeKey is the last field; a key added after it may use any field above, but no field
    /// above may use a key declared later.
    /// </summary>
    public static readonly LookupKey ThemeSizeKey = new LookupKey( ThemeKey + ResourceStrings.GetString( -1639368098 ) );
}
