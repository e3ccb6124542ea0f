/*
 * Finds the one item whose Id matches case-insensitively. Single throws if none match or several
 * do, so "Abc" and "abc" together fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ThreeSixty.Model
{
    public static class EnumerableExtensions
    {
        public static T SingleById<T>(this IEnumerable<T> source, string id) where T : IPackageMeta
        {
            return source.Single(packageMeta => packageMeta.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
        }
    }
}
