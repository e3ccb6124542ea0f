using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.Imaging;

public static partial class ImagingHelper
{
    /// <summary>
    /// A new bitmap of the same size in shades of grey (luminance weights 0.3, 0.59, 0.11), keeping
    /// each pixel's alpha. The source is left as it is.
    /// </summary>
    public static Bitmap CreateGrayScale(this Bitmap bitmap)
    {
        var gray = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
        var matrix = new ColorMatrix(new[]
        {
            new[] { 0.3f, 0.3f, 0.3f, 0, 0 },
            new[] { 0.59f, 0.59f, 0.59f, 0, 0 },
            new[] { 0.11f, 0.11f, 0.11f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 },
        });
        using (var attributes = new ImageAttributes())
        using (Graphics graphics = Graphics.FromImage(gray))
        {
            attributes.SetColorMatrix(matrix);
            graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
        }
        return gray;
    }
}
