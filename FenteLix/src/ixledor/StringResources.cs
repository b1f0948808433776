namespace ixledor
{
    /// <summary>
    /// The hidden strings of this part: stand-in that decodes nothing and gives each id's own decimal text.
    /// </summary>
    internal static class StringResources
    {
        public static string ab(int id)
        {
            return id.ToString();
        }
    }
}

namespace ixledor.library { }
