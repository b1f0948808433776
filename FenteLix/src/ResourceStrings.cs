/// <summary>
/// The service's hidden strings: stand-in that decodes nothing and gives each id's own decimal text.
/// </summary>
internal static class ResourceStrings
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}
