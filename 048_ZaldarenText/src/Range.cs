/*
 * Half-open span of integer positions, with Begin included and End excluded, normalized so Begin
 * is never greater than End; every operation returns a new value. None marks the absence of a
 * range with int.MinValue at both ends, and equality and hashing use both ends.
 */
using System;
using System.Globalization;

namespace Zaldaren.Text
{
    [Serializable]
    public struct Range : IEquatable<Range>
    {
        public static readonly Range None = new Range(int.MinValue, int.MinValue);
        private readonly int begin;
        private readonly int end;

        public int Begin => begin;

        public int End => end;

        public Range(int begin, int end)
        {
            // Ends are ordered here, so new Range(5, 2) is 2..5, with Length 3.
            this.begin = Math.Min(begin, end);
            this.end = Math.Max(begin, end);
        }

        public int Length => End - Begin;

        public Range Offset(int offset)
        {
            return new Range(Begin + offset, End + offset);
        }

        public Range Include(Range that)
        {
            return new Range(Math.Min(Begin, that.Begin), Math.Max(End, that.End));
        }

        public Range Intersect(Range that)
        {
            return new Range(Math.Max(Begin, that.Begin), Math.Min(End, that.End));
        }

        /// <summary>
        /// Strict comparisons mean that ranges which only touch, such as 0..2 and 2..4, do not
        /// intersect.
        /// </summary>
        public bool Intersects(Range that)
        {
            return Begin < that.End && that.Begin < End;
        }

        /// <summary>
        /// Both ends are inclusive here, so a range contains itself and an empty range at its own
        /// End, while Contains(int) excludes End.
        /// </summary>
        public bool Contains(Range that)
        {
            return Begin <= that.Begin && that.End <= End;
        }

        public bool Contains(int i)
        {
            return Begin <= i && i < End;
        }

        public bool Equals(Range other)
        {
            return other.Begin == Begin && other.End == End;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (obj.GetType() != typeof(Range))
            {
                return false;
            }

            return Equals((Range) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Begin * 397) ^ End;
            }
        }

        public static bool operator ==(Range left, Range right)
        {
            // The static object.Equals boxes both operands and reaches the override, which
            // compares Begin and End.
            return Equals(left, right);
        }

        public static bool operator !=(Range left, Range right)
        {
            return Equals(left, right) == false;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}..{1}", Begin, End);
        }
    }
}
