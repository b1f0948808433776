// Stand-in for the hidden-string table: gives each id's own decimal text, decodes nothing.
internal static class StringResolver {
    public static string Get(int id) {
        return id.ToString();
    }
}
