using System;
using System.Collections.Generic;

namespace Zaldaren.Collections.Generic;

/// <summary>
/// Extension methods for <see cref="IEnumerable{T}" />.
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// Runs <paramref name="action" /> on each item, in order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }

    /// <summary>
    /// The sequence itself, or an empty one when it is null, so a foreach needs no null check.
    /// </summary>
    public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Array.Empty<T>();

    /// <summary>
    /// The item after <paramref name="item" /> in the list, or the default when it is the last one
    /// or not in the list.
    /// </summary>
    public static T NextOrDefault<T>(this IList<T> list, T item)
    {
        var index = list.IndexOf(item);
        return index >= 0 && index < list.Count - 1 ? list[index + 1] : default;
    }

    /// <summary>
    /// The item before <paramref name="item" /> in the list, or the default when it is the first
    /// one or not in the list.
    /// </summary>
    public static T PreviousOrDefault<T>(this IList<T> list, T item)
    {
        var index = list.IndexOf(item);
        return index > 0 ? list[index - 1] : default;
    }

    /// <summary>The index of the first item equal to <paramref name="item" />, or -1.</summary>
    public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
    {
        var comparer = EqualityComparer<T>.Default;
        for (var i = 0; i < list.Count; i++)
        {
            if (comparer.Equals(list[i], item))
            {
                return i;
            }
        }

        return -1;
    }
}
