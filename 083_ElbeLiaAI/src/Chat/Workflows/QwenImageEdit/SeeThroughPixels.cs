using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

/// <summary>
/// How much of an image is see-through. Images whose pixel format can't carry alpha count as fully opaque.
/// </summary>
static class SeeThroughPixels
{
    /// <summary>
    /// The most alpha a pixel can have and still count as see-through.
    /// </summary>
    const int MaxAlpha = 31;

    /// <summary>The share of an image's pixels that are see-through, from 0 to 1.</summary>
    public static double ShareOf(Image image)
    {
        // Indexed formats pass this check because their palette entries can carry alpha, even
        // though IsAlphaPixelFormat doesn't report it.
        if (!Image.IsAlphaPixelFormat(image.PixelFormat) && image.PixelFormat is not PixelFormat.Format1bppIndexed
            and not PixelFormat.Format4bppIndexed and not PixelFormat.Format8bppIndexed)
        {
            return 0;
        }

        // Other image types are copied into a Bitmap for reading. Only that copy is disposed, and
        // the caller's image is left alone.
        var bitmap = image as Bitmap ?? new Bitmap(image);
        try
        {
            return ShareOf(bitmap);
        }
        finally
        {
            if (bitmap != image)
            {
                bitmap.Dispose();
            }
        }
    }

    /// <summary>Counts the pixels by their alpha, read as 32-bit ARGB.</summary>
    static double ShareOf(Bitmap bitmap)
    {
        long seeThroughPixels = 0;
        // Locking as 32bppArgb converts any source format, so each pixel reads as one int with
        // alpha in the top byte.
        var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly,
            PixelFormat.Format32bppArgb);
        try
        {
            var row = new int[bitmap.Width];
            for (var y = 0; y < bitmap.Height; y++)
            {
                // Rows are copied one at a time at Stride because a row can be padded beyond Width
                // × 4 bytes.
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                foreach (var pixel in row)
                {
                    // The unsigned shift brings down the alpha byte without sign extension, so the
                    // result runs from 0 to 255.
                    if ((uint)(pixel >>> 24) <= MaxAlpha)
                    {
                        seeThroughPixels++;
                    }
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }

        return (double)seeThroughPixels / ((long)bitmap.Width * bitmap.Height);
    }
}
