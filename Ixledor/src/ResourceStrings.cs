// Stand-in for the hidden-string table: every id resolves to its own decimal text (see README).
internal static class ResourceStrings
{
	internal static string Get(int id) { return id.ToString(); }
	internal static string GetString(int id) { return id.ToString(); }
}
