using System;

namespace Zaldaren.Replay
{
    /// <summary>
    /// A point or length of time held as an exact number of seconds.
    /// </summary>
    [Serializable]
    public struct RationalTime : IEquatable<RationalTime>, IComparable<RationalTime>
    {
        public static readonly RationalTime Zero = new RationalTime(Rational.Zero);
        public static readonly RationalTime NaN = new RationalTime(Rational.Null);
        public static readonly RationalTime PositiveInfinity = new RationalTime(Rational.PositiveInfinity);
        public static readonly RationalTime NegativeInfinity = new RationalTime(Rational.NegativeInfinity);
        public static readonly RationalTime MaxValue = new RationalTime(new Rational(TimeSpan.MaxValue.Ticks, TimeSpan.TicksPerSecond));
        public static readonly RationalTime MinValue = new RationalTime(new Rational(TimeSpan.MinValue.Ticks, TimeSpan.TicksPerSecond));

        private readonly Rational seconds;

        private RationalTime(Rational seconds)
        {
            this.seconds = seconds;
        }

        public Rational TotalSeconds
        {
            get { return seconds; }
        }

        public long Ticks
        {
            get { return (long)(seconds * TimeSpan.TicksPerSecond); }
        }

        public bool IsNaN
        {
            get { return seconds.IsNull; }
        }

        public static RationalTime FromSeconds(Rational seconds)
        {
            return new RationalTime(seconds);
        }

        public static RationalTime FromMilliseconds(Rational milliseconds)
        {
            return new RationalTime(milliseconds / 1000);
        }

        public static RationalTime FromTicks(long ticks)
        {
            return new RationalTime(new Rational(ticks, TimeSpan.TicksPerSecond));
        }

        public static RationalTime FromTimeSpan(TimeSpan value)
        {
            return FromTicks(value.Ticks);
        }

        public TimeSpan ToTimeSpan()
        {
            return TimeSpan.FromTicks(Ticks);
        }

        public static RationalTime Min(RationalTime a, RationalTime b)
        {
            return a <= b ? a : b;
        }

        public static RationalTime Max(RationalTime a, RationalTime b)
        {
            return a >= b ? a : b;
        }

        public static implicit operator RationalTime(TimeSpan value)
        {
            return FromTimeSpan(value);
        }

        public static explicit operator TimeSpan(RationalTime value)
        {
            return value.ToTimeSpan();
        }

        public static RationalTime operator -(RationalTime a) { return new RationalTime(-a.seconds); }
        public static RationalTime operator +(RationalTime a, RationalTime b) { return new RationalTime(a.seconds + b.seconds); }
        public static RationalTime operator -(RationalTime a, RationalTime b) { return new RationalTime(a.seconds - b.seconds); }
        public static RationalTime operator *(RationalTime a, Rational b) { return new RationalTime(a.seconds * b); }
        public static RationalTime operator *(Rational a, RationalTime b) { return new RationalTime(a * b.seconds); }
        public static RationalTime operator /(RationalTime a, Rational b) { return new RationalTime(a.seconds / b); }
        public static Rational operator /(RationalTime a, RationalTime b) { return a.seconds / b.seconds; }

        public int CompareTo(RationalTime other) { return seconds.CompareTo(other.seconds); }
        public static bool operator <(RationalTime a, RationalTime b) { return a.CompareTo(b) < 0; }
        public static bool operator >(RationalTime a, RationalTime b) { return a.CompareTo(b) > 0; }
        public static bool operator <=(RationalTime a, RationalTime b) { return a.CompareTo(b) <= 0; }
        public static bool operator >=(RationalTime a, RationalTime b) { return a.CompareTo(b) >= 0; }
        public static bool operator ==(RationalTime a, RationalTime b) { return a.Equals(b); }
        public static bool operator !=(RationalTime a, RationalTime b) { return !a.Equals(b); }

        public bool Equals(RationalTime other) { return seconds.Equals(other.seconds); }
        public override bool Equals(object obj) { return obj is RationalTime other && Equals(other); }
        public override int GetHashCode() { return seconds.GetHashCode(); }
        public override string ToString() { return (double)seconds + " s"; }
    }
}
