using System;
using System.Drawing;

namespace Zaldaren.Drawing;

public static class SizeExtensions
{
    /// <summary>
    /// Divides by the larger ratio so both sides fit, enlarging or shrinking as needed. For
    /// example, 400x200 into 100x100 gives a scale of 4 and a result of 100x50. A zero target side
    /// gives an infinite ratio.
    /// </summary>
    public static Size ScaleToFit(this Size source, Size target)
    {
        var scale = Math.Max((float)source.Width / target.Width, (float)source.Height / target.Height);
        var scaledSource = new SizeF(source.Width / scale, source.Height / scale);
        return Size.Round(scaledSource);
    }

    public static Size ShrinkToFit(this Size source, Size target)
    {
        // A scale below 1 means the source already fits inside the target.
        var scale = Math.Max((float)source.Width / target.Width, (float)source.Height / target.Height);

        // We shrink it if it won't fit, but don't enlarge it if it fits.
        if (scale < 1F)
        {
            return source;
        }

        var scaledSource = new SizeF(source.Width / scale, source.Height / scale);
        return Size.Round(scaledSource);
    }

    /// <summary>
    /// The integer product can overflow for very large sizes.
    /// </summary>
    public static int Area(this Size source)
    {
        return source.Width * source.Height;
    }

    /// <summary>
    /// Simply returns the maximum length of a side in this size.
    /// </summary>
    /// <param name="source">The size to evaluate</param>
    /// <returns>The length of the longer side.</returns>
    /// <example>4x14 = 14</example>
    public static int MaximumBound(this Size source)
    {
        return Math.Max(source.Width, source.Height);
    }

    public static Size MaxSize(Size size1, Size size2)
    {
        return new Size(Math.Max(size1.Width, size2.Width), Math.Max(size1.Height, size2.Height));
    }
}
