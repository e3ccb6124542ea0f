using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.Imaging;

public static partial class ImagingHelper
{
    /// <summary>
    /// Whether two images show the same picture: the same size and the same colour in every
    /// pixel. Null equals only null.
    /// </summary>
    public static bool IsEqual(Image first, Image second)
    {
        if (ReferenceEquals(first, second))
            return true;
        if (first == null || second == null || first.Size != second.Size)
            return false;

        var firstPixels = GetPixels(first);
        var secondPixels = GetPixels(second);
        for (int i = 0; i < firstPixels.Length; i++)
        {
            if (firstPixels[i] != secondPixels[i])
                return false;
        }
        return true;
    }

    private static int[] GetPixels(Image image)
    {
        var bitmap = image as Bitmap ?? new Bitmap(image);
        try
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var pixels = new int[data.Width * data.Height];
                for (int y = 0; y < data.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * data.Width, data.Width);
                return pixels;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
        finally
        {
            if (!ReferenceEquals(bitmap, image))
                bitmap.Dispose();
        }
    }
}
