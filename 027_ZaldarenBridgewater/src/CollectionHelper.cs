using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater
{
    public static class CollectionHelper
    {
        /// <summary>
        /// Compares two sequences for equality using the default equality comparer for type T.
        /// </summary>
        /// <typeparam name="T">The type of elements in the sequence.</typeparam>
        /// <param name="a">First sequence to compare. May be null.</param>
        /// <param name="b">Second sequence to compare. May be null.</param>
        /// <returns>True if sequences are present and equal or are both null. False if only one sequence id null, or if they are not equal.</returns>
        public static bool ContentEqual<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            // Two nulls count as equal, one null as unequal; the same instance returns true
            // without enumerating.
            if (a == null && b == null)
                return true;
            else if (a == null)
                return false;
            else if (b == null)
                return false;
            else if (a == b)
                return true;

            // Order matters: [1,2] and [2,1] differ. Elements use the default equality comparer.
            return a.SequenceEqual(b);
        }
    }
}
