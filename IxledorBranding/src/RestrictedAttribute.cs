using System;

namespace Ixledor.Branding
{
    /// <summary>
    /// Has no members; only its presence on a field carries meaning.
    /// </summary>
    public class RestrictedAttribute : Attribute
    {
        public RestrictedAttribute()
        {
        }
    }
}
