using System;

namespace Ixledor.Library
{
    /// <summary>
    /// A collection of functions to compare two or more objects. As many c#
    /// objects don't define comparison operators.
    /// </summary>
    public class Comparators
    {
        /// <summary>
        /// This functions compare empty strings and null values as well as all the arguments
        /// are the same.
        /// </summary>
        public static bool areStringsEqual(string a, string b)
        {
            // Two nulls count as equal, unlike a plain Equals call, which would throw on a null
            // receiver.
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null && b != null)
            {
                return false;
            }
            if (a != null && b == null)
            {
                return false;
            }
            // This is an ordinal, case sensitive comparison; "a" and "A" differ.
            return a.Equals(b);
        }

        /// <summary>
        /// This functions compares two strings representing guids to see if they are equal.
        /// </summary>
        public static bool CompareGuidStrings(string guid1, string guid2)
        {
            try
            {
                // A null argument throws here and is caught, so null and empty both give false.
                // Two empty strings are also unequal.
                if(!guid1.Equals(string.Empty) && !guid2.Equals(string.Empty))
                {
                    // Parsing makes format and case differences irrelevant, so "{ABC...}" and
                    // "abc..." compare equal if they hold the same value.
                    Guid guid1_temp = new Guid(guid1);
                    Guid guid2_temp = new Guid(guid2);
                    return guid1_temp.Equals(guid2_temp);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any unparsable string makes the pair unequal rather than throwing.
                return false;
            }
        }

        /// <summary>
        /// This method determines if one of the two objects is null.
        /// </summary>
        /// <returns>True if one is null or false if both or none are null.</returns>
        public static bool isSingleNull(object a, object b)
        {
            // This is an exclusive or on nullness; true means exactly one argument is null.
            if (a == null && b != null)
            {
                return true;
            }
            if (a != null && b == null)
            {
                return true;
            }
            return false;
        }
    }
}
