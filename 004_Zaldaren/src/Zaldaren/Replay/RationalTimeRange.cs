using System;

namespace Zaldaren.Replay
{
    /// <summary>
    /// A span of exact time from <see cref="Begin"/> (inclusive) to <see cref="End"/> (exclusive).
    /// </summary>
    [Serializable]
    public struct RationalTimeRange : IEquatable<RationalTimeRange>
    {
        public static readonly RationalTimeRange Zero = new RationalTimeRange(RationalTime.Zero, RationalTime.Zero);

        private readonly RationalTime begin;
        private readonly RationalTime end;

        public RationalTimeRange(RationalTime begin, RationalTime end)
        {
            this.begin = begin;
            this.end = end;
        }

        public RationalTimeRange(TimeRange range)
            : this(RationalTime.FromTimeSpan(range.Begin), RationalTime.FromTimeSpan(range.End))
        {
        }

        public RationalTime Begin { get { return begin; } }
        public RationalTime End { get { return end; } }
        public RationalTime Duration { get { return end - begin; } }

        public static RationalTimeRange FromBeginEnd(RationalTime begin, RationalTime end)
        {
            return new RationalTimeRange(begin, end);
        }

        public static RationalTimeRange FromBeginDuration(RationalTime begin, RationalTime duration)
        {
            return new RationalTimeRange(begin, begin + duration);
        }

        public bool Contains(RationalTime time)
        {
            return time >= begin && time < end;
        }

        public TimeRange ToTimeRange()
        {
            return TimeRange.FromBeginEnd(begin.ToTimeSpan(), end.ToTimeSpan());
        }

        public bool Equals(RationalTimeRange other) { return begin == other.begin && end == other.end; }
        public override bool Equals(object obj) { return obj is RationalTimeRange other && Equals(other); }
        public override int GetHashCode() { return begin.GetHashCode() * 31 + end.GetHashCode(); }
        public static bool operator ==(RationalTimeRange a, RationalTimeRange b) { return a.Equals(b); }
        public static bool operator !=(RationalTimeRange a, RationalTimeRange b) { return !a.Equals(b); }
    }
}
