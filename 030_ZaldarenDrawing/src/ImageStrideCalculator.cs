using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing;

public static class ImageStrideCalculator
{
    /// <summary>
    /// The bytes of one scan line: width times the bits of a pixel, rounded up to whole 4-byte
    /// words (GDI and GDI+ align rows so).
    /// </summary>
    public static int Calculate(int width, PixelFormat pixelFormat)
    {
        return (width * Image.GetPixelFormatSize(pixelFormat) + 31) / 32 * 4;
    }
}
