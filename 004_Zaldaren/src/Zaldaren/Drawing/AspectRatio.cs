using System;
using System.Drawing;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// The ratio of a picture's width to its height.
    /// </summary>
    [Serializable]
    public struct AspectRatio : IEquatable<AspectRatio>, IComparable<AspectRatio>
    {
        public static readonly AspectRatio Same = new AspectRatio(1.0);
        public static readonly AspectRatio Standard = new AspectRatio(4.0 / 3.0);
        public static readonly AspectRatio Widescreen = new AspectRatio(16.0 / 9.0);
        public static readonly AspectRatio MinValue = new AspectRatio(double.Epsilon);
        public static readonly AspectRatio MaxValue = new AspectRatio(double.MaxValue);

        private readonly double value;

        public AspectRatio(double value)
        {
            this.value = value;
        }

        public double Value
        {
            get { return value; }
        }

        public static AspectRatio FromSizeF(SizeF size)
        {
            return new AspectRatio(size.Width / (double)size.Height);
        }

        public static AspectRatio Min(AspectRatio a, AspectRatio b)
        {
            return a.value <= b.value ? a : b;
        }

        public static AspectRatio Max(AspectRatio a, AspectRatio b)
        {
            return a.value >= b.value ? a : b;
        }

        public double WidthFromHeight(double height)
        {
            return height * value;
        }

        public double HeightFromWidth(double width)
        {
            return width / value;
        }

        public static explicit operator double(AspectRatio value)
        {
            return value.value;
        }

        public static explicit operator float(AspectRatio value)
        {
            return (float)value.value;
        }

        public int CompareTo(AspectRatio other) { return value.CompareTo(other.value); }
        public bool Equals(AspectRatio other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is AspectRatio other && Equals(other); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public static bool operator ==(AspectRatio a, AspectRatio b) { return a.Equals(b); }
        public static bool operator !=(AspectRatio a, AspectRatio b) { return !a.Equals(b); }
        public static bool operator <(AspectRatio a, AspectRatio b) { return a.value < b.value; }
        public static bool operator >(AspectRatio a, AspectRatio b) { return a.value > b.value; }
    }
}
