/*
 * Sequence helpers: an order-sensitive hash, the single value shared by all elements, and the most
 * frequent element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
    public static class EnumerableExtensions
    {
        public static int GetSequenceHashCode<T>(this IEnumerable<T> value)
        {
            // Folds each item's hash into the running value. Example: item hashes 1 then 2 give (0
            // * 397) ^ 1 = 1, then 397 ^ 2 = 399. Swapping the items changes the result, an empty
            // sequence gives 0, and overflow wraps in the default unchecked context.
            return value.Aggregate(0, (hashCode, item) => (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(item));
        }

        public static T CommonOrDefault<T>(this IEnumerable<T> sequence)
        {
            using var enumerator = sequence.GetEnumerator();

            // An empty sequence and any mismatch both return default(T), so a default result does
            // not tell these cases apart.
            if (enumerator.MoveNext() == false)
                return default(T);

            var first = enumerator.Current;

            while (enumerator.MoveNext())
            {
                if (Equals(first, enumerator.Current) == false)
                    return default(T);
            }

            return first;
        }

        /// <summary>
        /// The most frequent element, the earliest one on a tie; an empty sequence yields default(T).
        /// </summary>
        public static T MostCommon<T>(this IEnumerable<T> sequence)
        {
            // Each item is paired with its position, and grouping keeps positions in source order.
            // group.First() is therefore the earliest index, which breaks count ties.
            return sequence
                .Select((item, index) => (item, index))
                .GroupBy(pair => pair.item, pair => pair.index)
                .OrderByDescending(group => group.Count())
                .ThenBy(group => group.First())
                .Select(group => group.Key)
                .FirstOrDefault();
        }
    }
}
