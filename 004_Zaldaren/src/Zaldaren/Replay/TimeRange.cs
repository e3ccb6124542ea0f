using System;

namespace Zaldaren.Replay
{
    /// <summary>
    /// A span of time from <see cref="Begin"/> (inclusive) to <see cref="End"/> (exclusive).
    /// </summary>
    [Serializable]
    public struct TimeRange : IEquatable<TimeRange>
    {
        public static readonly TimeRange Zero = new TimeRange(TimeSpan.Zero, TimeSpan.Zero);

        private readonly TimeSpan begin;
        private readonly TimeSpan end;

        private TimeRange(TimeSpan begin, TimeSpan end)
        {
            this.begin = begin;
            this.end = end;
        }

        public TimeSpan Begin { get { return begin; } }
        public TimeSpan End { get { return end; } }
        public TimeSpan Duration { get { return end - begin; } }

        public static TimeRange FromBeginEnd(TimeSpan begin, TimeSpan end)
        {
            return new TimeRange(begin, end);
        }

        public static TimeRange FromBeginDuration(TimeSpan begin, TimeSpan duration)
        {
            return new TimeRange(begin, begin + duration);
        }

        public bool Contains(TimeSpan time)
        {
            return time >= begin && time < end;
        }

        public bool Equals(TimeRange other) { return begin == other.begin && end == other.end; }
        public override bool Equals(object obj) { return obj is TimeRange other && Equals(other); }
        public override int GetHashCode() { return begin.GetHashCode() * 31 + end.GetHashCode(); }
        public static bool operator ==(TimeRange a, TimeRange b) { return a.Equals(b); }
        public static bool operator !=(TimeRange a, TimeRange b) { return !a.Equals(b); }
    }
}
