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
    /// True when both sequences hold the same distinct items, in any order.
    /// </summary>
    public static bool Equivalent<T>(this IEnumerable<T> first, IEnumerable<T> second) => new HashSet<T>(first).SetEquals(second);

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

    /// <summary>
    /// The value that every item holds, or the default of <typeparamref name="T" /> when the
    /// sequence is empty or its items differ.
    /// </summary>
    public static T GetConsistentValue<T>(this IEnumerable<T> source) => source.GetConsistentValue(default(T));

    /// <summary>
    /// The value that every item holds, or <paramref name="defaultValue" /> when the sequence is
    /// empty or its items differ.
    /// </summary>
    public static T GetConsistentValue<T>(this IEnumerable<T> source, T defaultValue) =>
        GetConsistentValue(source, defaultValue, defaultValue, EqualityComparer<T>.Default.Equals);

    /// <summary>
    /// The value that every item holds; <paramref name="emptyValue" /> when the sequence is empty,
    /// <paramref name="mixedValue" /> when its items differ.
    /// </summary>
    public static T GetConsistentValue<T>(this IEnumerable<T> source, T emptyValue, T mixedValue) =>
        GetConsistentValue(source, emptyValue, mixedValue, EqualityComparer<T>.Default.Equals);

    /// <summary>
    /// The value that every item holds, as <paramref name="equals" /> compares them, or
    /// <paramref name="defaultValue" /> when the sequence is empty or its items differ.
    /// </summary>
    public static T GetConsistentValue<T>(this IEnumerable<T> source, T defaultValue, Func<T, T, bool> equals) =>
        GetConsistentValue(source, defaultValue, defaultValue, equals);

    /// <summary>
    /// The one item of the sequence, or the default of <typeparamref name="T" /> when it holds
    /// none or more than one.
    /// </summary>
    public static T GetOnlyOrDefault<T>(this IEnumerable<T> source)
    {
        using var enumerator = source.GetEnumerator();
        if (!enumerator.MoveNext())
            return default;

        var only = enumerator.Current;
        return enumerator.MoveNext() ? default : only;
    }

    private static T GetConsistentValue<T>(IEnumerable<T> source, T emptyValue, T mixedValue, Func<T, T, bool> equals)
    {
        using var enumerator = source.GetEnumerator();
        if (!enumerator.MoveNext())
            return emptyValue;

        var first = enumerator.Current;
        while (enumerator.MoveNext())
        {
            if (!equals(first, enumerator.Current))
                return mixedValue;
        }

        return first;
    }

    /// <summary>
    /// The items and, depth first, each item's descendants (an item before its children); an item
    /// whose children are null is a leaf.
    /// </summary>
    public static IEnumerable<T> Traverse<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children)
    {
        foreach (var item in source)
        {
            yield return item;
            var itemChildren = children(item);
            if (itemChildren != null)
            {
                foreach (var child in itemChildren.Traverse(children))
                {
                    yield return child;
                }
            }
        }
    }
}
