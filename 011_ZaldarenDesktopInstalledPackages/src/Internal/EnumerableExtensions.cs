/*
 * Wraps LINQ Except for a single item; the result is lazy and also drops duplicate elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal static class EnumerableExtensions
    {
        internal static IEnumerable<T> Except<T>(this IEnumerable<T> collection, T item)
        {
            return collection.Except(new[] {item});
        }
    }
}
