/*
 * Aspect-preserving size fitting plus small SizeF helpers. Both fitting methods divide by the
 * larger of the width and height ratios, so the result matches the target on one axis and fits
 * inside it on the other.
 */
using System;
using System.Drawing;

namespace Zaldaren.Drawing;

public static class SizeFExtensions
{
    /// <summary>
    /// This also enlarges: 50x25 into 100x100 gives a scale of 0.5 and returns 100x50.
    /// </summary>
    public static SizeF ScaleToFit(this SizeF source, SizeF target)
    {
        var scale = Math.Max(source.Width / target.Width, source.Height / target.Height);
        return new SizeF(source.Width / scale, source.Height / scale);
    }

    public static SizeF ShrinkToFit(this SizeF source, SizeF target)
    {
        var scale = Math.Max(source.Width / target.Width, source.Height / target.Height);

        // We shrink it if it won't fit, but don't enlarge it if it fits.
        if (scale < 1F)
        {
            // A scale below 1 means source already fits, so it is returned unchanged.
            return source;
        }

        return new SizeF(source.Width / scale, source.Height / scale);
    }

    public static float Area(this SizeF source)
    {
        return source.Width * source.Height;
    }

    public static Size AbsoluteSize(this SizeF size)
    {
        // Takes absolute values and then truncates toward zero, so -3.7 becomes 3.
        return new Size((int)Math.Abs(size.Width), (int)Math.Abs(size.Height));
    }

    /// <summary>Whether the two sizes are equal within FloatingPointHelper's tolerance.</summary>
    public static bool Equal(this SizeF size, SizeF other) =>
        Zaldaren.Utility.FloatingPointHelper.Equal(size.Width, other.Width) && Zaldaren.Utility.FloatingPointHelper.Equal(size.Height, other.Height);
}
