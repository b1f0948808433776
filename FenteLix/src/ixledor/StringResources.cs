namespace ixledor
{
    /// <summary>
    /// The hidden strings RuntimeSettings reads: stand-in that decodes nothing and gives each id's own decimal text.
    /// </summary>
    internal static class StringResources
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}

namespace ixledor.library { }
