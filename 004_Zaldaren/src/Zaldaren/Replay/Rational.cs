using System;
using FFmpeg.AutoGen;

namespace Zaldaren.Replay
{
    /// <summary>
    /// An exact fraction, kept reduced with a positive denominator. A zero denominator stands for
    /// the infinities (numerator 1 or -1) and for <see cref="Null"/> (0/0).
    /// </summary>
    public struct Rational : IEquatable<Rational>, IComparable<Rational>
    {
        public static readonly Rational Zero = new Rational(0, 1);
        public static readonly Rational One = new Rational(1, 1);
        public static readonly Rational Null = new Rational(0, 0);
        public static readonly Rational PositiveInfinity = new Rational(1, 0);
        public static readonly Rational NegativeInfinity = new Rational(-1, 0);

        private readonly long numerator;
        private readonly long denominator;

        public Rational(long numerator, long denominator)
        {
            if (denominator == 0)
            {
                this.numerator = Math.Sign(numerator);
                this.denominator = 0;
                return;
            }
            if (denominator < 0)
            {
                numerator = -numerator;
                denominator = -denominator;
            }
            long gcd = Gcd(Math.Abs(numerator), denominator);
            this.numerator = numerator / gcd;
            this.denominator = denominator / gcd;
        }

        public long Numerator
        {
            get { return numerator; }
        }

        public long Denominator
        {
            get { return denominator; }
        }

        /// <summary>The whole part, rounded toward zero (0 for the infinities and Null).</summary>
        public long WholePart
        {
            get { return denominator == 0 ? 0 : numerator / denominator; }
        }

        public bool IsNull
        {
            get { return numerator == 0 && denominator == 0; }
        }

        public static Rational Param(long value)
        {
            return new Rational(value, 1);
        }

        private static long Gcd(long a, long b)
        {
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            return a == 0 ? 1 : a;
        }

        public static implicit operator Rational(int value)
        {
            return new Rational(value, 1);
        }

        public static implicit operator Rational(long value)
        {
            return new Rational(value, 1);
        }

        public static implicit operator Rational(AVRational value)
        {
            return new Rational(value.num, value.den);
        }

        public static explicit operator Rational(double value)
        {
            if (double.IsNaN(value))
            {
                return Null;
            }
            if (double.IsInfinity(value))
            {
                return value > 0 ? PositiveInfinity : NegativeInfinity;
            }
            const long scale = 1000000000;
            return new Rational((long)Math.Round(value * scale), scale);
        }

        public static explicit operator double(Rational value)
        {
            if (value.denominator == 0)
            {
                return value.numerator > 0 ? double.PositiveInfinity : value.numerator < 0 ? double.NegativeInfinity : double.NaN;
            }
            return (double)value.numerator / value.denominator;
        }

        public static explicit operator long(Rational value)
        {
            return value.WholePart;
        }

        public static explicit operator int(Rational value)
        {
            return (int)(long)value;
        }

        public static Rational operator -(Rational a)
        {
            return new Rational(-a.numerator, a.denominator);
        }

        public static Rational operator +(Rational a, Rational b)
        {
            if (a.denominator == b.denominator && a.denominator != 0)
            {
                return new Rational(a.numerator + b.numerator, a.denominator);
            }
            return new Rational(a.numerator * b.denominator + b.numerator * a.denominator, a.denominator * b.denominator);
        }

        public static Rational operator -(Rational a, Rational b)
        {
            return a + -b;
        }

        public static Rational operator *(Rational a, Rational b)
        {
            long g1 = Gcd(Math.Abs(a.numerator), b.denominator);
            long g2 = Gcd(Math.Abs(b.numerator), a.denominator);
            return new Rational((a.numerator / g1) * (b.numerator / g2), (a.denominator / g2) * (b.denominator / g1));
        }

        public static Rational operator /(Rational a, Rational b)
        {
            return a * new Rational(b.denominator, b.numerator);
        }

        public int CompareTo(Rational other)
        {
            if (denominator == 0 || other.denominator == 0)
            {
                return ((double)this).CompareTo((double)other);
            }
            return ((decimal)numerator * other.denominator).CompareTo((decimal)other.numerator * denominator);
        }

        public static bool operator <(Rational a, Rational b) { return a.CompareTo(b) < 0; }
        public static bool operator >(Rational a, Rational b) { return a.CompareTo(b) > 0; }
        public static bool operator <=(Rational a, Rational b) { return a.CompareTo(b) <= 0; }
        public static bool operator >=(Rational a, Rational b) { return a.CompareTo(b) >= 0; }
        public static bool operator ==(Rational a, Rational b) { return a.Equals(b); }
        public static bool operator !=(Rational a, Rational b) { return !a.Equals(b); }

        public bool Equals(Rational other)
        {
            return numerator == other.numerator && denominator == other.denominator;
        }

        public override bool Equals(object obj)
        {
            return obj is Rational other && Equals(other);
        }

        public override int GetHashCode()
        {
            return numerator.GetHashCode() * 31 + denominator.GetHashCode();
        }

        public override string ToString()
        {
            return numerator + "/" + denominator;
        }
    }
}
