/*
 * Small extension helpers for pictogram checks, short base-62 keys derived from strings and Guids,
 * tolerant float comparison, a scan of an image's alpha channel, and bool to BoolState conversion.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Zaldaren.Enums;
using JetBrains.Annotations;
using System;

namespace Zaldaren.Design;

public static class DataModelExtensions
{
    /// <summary>
    /// Matches exactly four values: both chevrons and the enum value directly after each.
    /// </summary>
    public static bool IsChevron(this Pictogram value) => value is Pictogram.LeftChevron or Pictogram.RightChevron or (Pictogram.RightChevron + 1) or (Pictogram.LeftChevron + 1);

    /// <summary>
    /// Only the first 8 ASCII bytes are used; BitConverter.ToInt64 throws for a string shorter than
    /// 8 bytes.
    /// </summary>
    public static string UniqueKey(this string value) => Base62ToString(BitConverter.ToInt64(Encoding.ASCII.GetBytes(value), 0));

    /// <summary>
    /// Uses the first 8 bytes of the Guid, so Guids that differ only in later bytes give the same
    /// key.
    /// </summary>
    public static string UniqueKey(this Guid value) => Base62ToString(BitConverter.ToInt64(value.ToByteArray(), 0));

    public static string MediaReferenceKey(this Guid value) => "R" + UniqueKey(value);

    public static bool FloatingPointEqual(this float leftValue, float rightValue, double epsilon = 1e-5)
    {
        if (leftValue == rightValue)
        {
            return true;
        }
        var Delta = Math.Abs(leftValue - rightValue);
        // When one side is zero or the difference is tiny, a relative difference is meaningless,
        // so the absolute difference is compared instead.
        if (leftValue == 0 || rightValue == 0 || Delta < float.Epsilon)
        {
            return Delta < epsilon;
        }
        var AbsX = Math.Abs(leftValue);
        var AbsY = Math.Abs(rightValue);
        // Relative difference; for example 1000 and 1000.01 give 0.01 / 2000.01 ≈ 5e-6, below the
        // default 1e-5. The float sum can overflow to infinity, and Min caps it at float.MaxValue.
        return Delta / System.Math.Min((AbsX + AbsY), float.MaxValue) < epsilon;
    }

    private static string Base62ToString(long value)
    {
        // Recurses on the quotient so the most significant digit comes first; for example 62 gives
        // "1" then "0", so "10".
        var d = Math.DivRem(value, 62, out var r);
        return d > 0 ? Base62ToString(d) + ValToChar(r) : ValToChar(r).ToString();
    }

    private static char ValToChar(long value)
    {
        if (value > 9)
        {
            // Digits 10–35 map to 'A'–'Z'. Values past 'Z' skip 6 characters to land in 'a'–'z',
            // so 36 gives 'a' and 61 gives 'z'.
            var i = 65 + (int)(value - 10);
            if (i > 90)
            {
                i += 6;
            }
            return (char)i;
        }
        return value.ToString()[0];
    }

    /// <summary>
    ///     Returns true if there is any transparent pixel
    /// </summary>
    public static unsafe bool HasTransparency(this Image image, int padding = 0)
    {
        // Only 32-bit ARGB or premultiplied ARGB bitmaps are scanned; every other image returns
        // false.
        if (image is not Bitmap { PixelFormat: PixelFormat.Format32bppArgb or PixelFormat.Format32bppPArgb } bitmap)
        {
            return false;
        }
        // The bits are locked as Format32bppArgb, so byte 3 of each 4-byte pixel is alpha.
        var data = bitmap.LockBits(new Rectangle(new Point(0, 0), bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        try
        {
            var ptr = (byte*)data.Scan0;
            // Skips padding rows at the top; each row also starts padding pixels in, at padding *
            // 4 bytes.
            ptr += (data.Stride * padding);
            for (int y = padding; y < bitmap.Height - (padding * 2); y++)
            {
                for (int x = padding * 4; x < (bitmap.Width - (padding * 2)) * 4; x += 4)
                {
                    // Any alpha below 255 counts, so partial transparency returns true at the
                    // first such pixel.
                    if (ptr[x + 3] != byte.MaxValue)
                    {
                        return true;
                    }
                }
                ptr += data.Stride;
            }
        }
        finally
        {
            // Runs even on the early return, so the bitmap is always unlocked.
            bitmap.UnlockBits(data);
        }
        return false;
    }

    public static BoolState ToBoolState(this bool value) => value ? BoolState.True : BoolState.False;
}
