/*
 * Walks two range-keyed sequences side by side and cuts positions into consecutive parts at every
 * Begin and End that either side reports. Each part is paired with the value of each side whose
 * current entry covers it, or with that type's default. The walk keeps one current entry per side
 * and a list of boundaries not yet passed. A side moves to its next entry only once the cut
 * position reaches that entry's End, so each side is read in the order given.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Text
{
    internal class RangeZipper<T1, T2> : IEnumerable<RangeZipper<T1, T2>.Part>
    {
        private readonly IEnumerable<KeyValuePair<Range, T1>> side1;
        private readonly IEnumerable<KeyValuePair<Range, T2>> side2;

        public RangeZipper(IEnumerable<KeyValuePair<Range, T1>> side1, IEnumerable<KeyValuePair<Range, T2>> side2)
        {
            this.side1 = side1;
            this.side2 = side2;
        }

        public IEnumerator<Part> GetEnumerator()
        {
            var transitions = new List<int>();

            using (var e1 = side1.GetEnumerator())
            using (var e2 = side2.GetEnumerator())
            {
                var have1 = Advance(transitions, e1);
                var have2 = Advance(transitions, e2);

                if (!have1 && !have2)
                {
                    yield break;
                }

                transitions.Sort();
                var start = transitions[0];
                transitions.RemoveAt(0);
                while (transitions.Count > 0)
                {
                    var there = transitions[0];
                    transitions.RemoveAt(0);
                    var r = new Range(start, there);
                    // For side1 {0..10: A} and side2 {4..6: B}, the boundaries 0, 4, 6 and 10
                    // yield 0..4 (A, default), 4..6 (A, B) and 6..10 (A, default). A gap between
                    // entries yields a part with default on that side.
                    yield return new Part
                    {
                        Range = r,
                        Part1 = have1 && e1.Current.Key.Contains(r) ? e1.Current.Value : default(T1),
                        Part2 = have2 && e2.Current.Key.Contains(r) ? e2.Current.Value : default(T2)
                    };
                    start = there;
                    if (have1 && e1.Current.Key.End <= start)
                    {
                        have1 = Advance(transitions, e1);
                    }

                    if (have2 && e2.Current.Key.End <= start)
                    {
                        have2 = Advance(transitions, e2);
                    }

                    // A next entry that begins where the last one ended adds start back through
                    // Advance, and removing it here prevents a zero-length part.
                    transitions.Remove(start);

                    transitions.Sort();
                }
            }
        }

        /// <summary>
        /// Adds the new entry's Begin and End only if they are absent, so shared boundaries appear
        /// once.
        /// </summary>
        private static bool Advance<T>(ICollection<int> transitions, IEnumerator<KeyValuePair<Range, T>> e1)
        {
            var ok = e1.MoveNext();
            if (ok)
            {
                if (!transitions.Contains(e1.Current.Key.Begin))
                {
                    transitions.Add(e1.Current.Key.Begin);
                }

                if (!transitions.Contains(e1.Current.Key.End))
                {
                    transitions.Add(e1.Current.Key.End);
                }
            }

            return ok;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public struct Part
        {
            public Range Range { get; set; }
            public T1 Part1 { get; set; }
            public T2 Part2 { get; set; }
        }
    }
}
