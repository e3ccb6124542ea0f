using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
    /// <summary>
    /// Maps disjoint, non-empty character ranges to values, kept in text order. With simplify set,
    /// neighbouring ranges that hold equal values are joined into one. Insertions and deletions in
    /// the text move the ranges with it (Expand, Insert, Contract).
    /// </summary>
    public class RangeMap<TValue> : IEnumerable<KeyValuePair<Range, TValue>>
    {
        private readonly List<KeyValuePair<Range, TValue>> entries = new List<KeyValuePair<Range, TValue>>();
        private readonly bool simplify;

        public RangeMap(bool simplify = true)
        {
            this.simplify = simplify;
        }

        /// <summary>
        /// From the first range's begin to the last range's end; Range.None when the map is empty.
        /// </summary>
        public Range Domain => entries.Count == 0 ? Range.None : new Range(entries[0].Key.Begin, entries[entries.Count - 1].Key.End);

        public IEnumerable<Range> Keys => entries.Select(pair => pair.Key);

        public IEnumerable<Range> Ranges => Keys;

        public IEnumerable<TValue> Values => entries.Select(pair => pair.Value);

        public TValue this[Range range] => GetAt(range.Begin);

        /// <summary>
        /// The value at index, or the default when no range holds it.
        /// </summary>
        public TValue GetAt(int index)
        {
            int i = IndexOfRangeContaining(index);
            return i < 0 ? default : entries[i].Value;
        }

        /// <summary>
        /// The entries that overlap range, cut to it. An empty range gives the entry holding its
        /// position, as an empty range there.
        /// </summary>
        public IEnumerable<KeyValuePair<Range, TValue>> Sub(Range range)
        {
            if (range.Length == 0)
            {
                int i = IndexOfRangeContaining(range.Begin);
                return i < 0
                    ? Enumerable.Empty<KeyValuePair<Range, TValue>>()
                    : new[] { new KeyValuePair<Range, TValue>(range, entries[i].Value) };
            }

            return entries.Where(pair => pair.Key.Intersects(range))
                .Select(pair => new KeyValuePair<Range, TValue>(pair.Key.Intersect(range), pair.Value))
                .ToList();
        }

        public IEnumerable<KeyValuePair<Range, TValue>> GetRangeValues(Range range) => Sub(range);

        public void Set(Range range, TValue value)
        {
            if (range.Length <= 0)
                return;

            Cut(range);
            int index = entries.FindIndex(pair => pair.Key.Begin >= range.End);
            if (index < 0)
                index = entries.Count;
            entries.Insert(index, new KeyValuePair<Range, TValue>(range, value));
            if (simplify)
                JoinAround(index);
        }

        public void Set(IEnumerable<KeyValuePair<Range, TValue>> values)
        {
            foreach (var pair in values.ToList())
                Set(pair.Key, pair.Value);
        }

        public void Clear()
        {
            entries.Clear();
        }

        public void Clear(Range range)
        {
            if (range.Length > 0)
                Cut(range);
        }

        /// <summary>
        /// Makes room for length characters inserted at point.EditIndex. A range that holds the
        /// index inside grows; one that ends there grows when the insertion inherits from the
        /// previous character, one that starts there when it inherits from the following one
        /// (Preserve takes the previous one where there is one).
        /// Otherwise the new characters stay unmapped.
        /// </summary>
        public void Expand(InsertionPoint point, int length)
        {
            if (length <= 0)
                return;

            int at = point.EditIndex;
            var inheritance = point.StyleInhertance;
            if (inheritance == InsertionStyleInheritance.Preserve)
                inheritance = entries.Any(pair => pair.Key.End == at) ? InsertionStyleInheritance.FromPrevious : InsertionStyleInheritance.FromFollowing;
            for (int i = 0; i < entries.Count; i++)
            {
                var range = entries[i].Key;
                Range moved;
                if (range.Begin < at && at < range.End)
                    moved = new Range(range.Begin, range.End + length);
                else if (range.End == at && inheritance == InsertionStyleInheritance.FromPrevious)
                    moved = new Range(range.Begin, range.End + length);
                else if (range.Begin == at && inheritance == InsertionStyleInheritance.FromFollowing)
                    moved = new Range(range.Begin, range.End + length);
                else if (range.Begin >= at)
                    moved = range.Offset(length);
                else
                    continue;
                entries[i] = new KeyValuePair<Range, TValue>(moved, entries[i].Value);
            }
        }

        /// <summary>
        /// Moves everything from range.Begin on to the right by range.Length (splitting a range
        /// that holds range.Begin) and maps the opened range to value.
        /// </summary>
        public void Insert(Range range, TValue value)
        {
            if (range.Length <= 0)
                return;

            SplitAt(range.Begin);
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].Key.Begin >= range.Begin)
                    entries[i] = new KeyValuePair<Range, TValue>(entries[i].Key.Offset(range.Length), entries[i].Value);
            }
            Set(range, value);
        }

        /// <summary>
        /// Removes the characters of range: what lay in it goes, what followed moves left.
        /// </summary>
        public void Contract(Range range)
        {
            if (range.Length <= 0)
                return;

            Cut(range);
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].Key.Begin >= range.End)
                    entries[i] = new KeyValuePair<Range, TValue>(entries[i].Key.Offset(-range.Length), entries[i].Value);
            }
            if (simplify)
            {
                int index = entries.FindIndex(pair => pair.Key.Begin >= range.Begin);
                if (index > 0)
                    JoinAround(index);
            }
        }

        public IEnumerator<KeyValuePair<Range, TValue>> GetEnumerator() => entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private int IndexOfRangeContaining(int index) => entries.FindIndex(pair => pair.Key.Contains(index));

        private void SplitAt(int index)
        {
            int i = IndexOfRangeContaining(index);
            if (i < 0 || entries[i].Key.Begin == index)
                return;
            var pair = entries[i];
            entries[i] = new KeyValuePair<Range, TValue>(new Range(pair.Key.Begin, index), pair.Value);
            entries.Insert(i + 1, new KeyValuePair<Range, TValue>(new Range(index, pair.Key.End), pair.Value));
        }

        /// <summary>
        /// Leaves range unmapped, cutting the entries that reach into it.
        /// </summary>
        private void Cut(Range range)
        {
            SplitAt(range.Begin);
            SplitAt(range.End);
            entries.RemoveAll(pair => range.Contains(pair.Key));
        }

        private void JoinAround(int index)
        {
            if (index + 1 < entries.Count && CanJoin(entries[index], entries[index + 1]))
            {
                entries[index] = new KeyValuePair<Range, TValue>(entries[index].Key.Include(entries[index + 1].Key), entries[index].Value);
                entries.RemoveAt(index + 1);
            }
            if (index > 0 && CanJoin(entries[index - 1], entries[index]))
            {
                entries[index - 1] = new KeyValuePair<Range, TValue>(entries[index - 1].Key.Include(entries[index].Key), entries[index - 1].Value);
                entries.RemoveAt(index);
            }
        }

        private static bool CanJoin(KeyValuePair<Range, TValue> left, KeyValuePair<Range, TValue> right) =>
            left.Key.End == right.Key.Begin && EqualityComparer<TValue>.Default.Equals(left.Value, right.Value);
    }
}
