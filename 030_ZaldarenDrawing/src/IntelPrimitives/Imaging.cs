using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing.IntelPrimitives
{
    /// <summary>
    /// Whole-image measures of a bitmap, such as the sum by which a capture is compared with the
    /// one before it.
    /// </summary>
    public static class Imaging
    {
        /// <summary>
        /// The sum of the red, green and blue values of every pixel; a black image sums to 0.
        /// </summary>
        public static unsafe double CalculateSum(this Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                double sum = 0;
                for (int y = 0; y < data.Height; y++)
                {
                    byte* pixel = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < data.Width; x++, pixel += 4)
                        sum += pixel[0] + pixel[1] + pixel[2];
                }
                return sum;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// A copy of the part of the bitmap that holds its pixels that are not fully transparent;
        /// rectangle is where that part stands in the bitmap. With no such pixel, the whole bitmap.
        /// </summary>
        public static unsafe Bitmap CropTransparent(Bitmap bitmap, out Rectangle rectangle)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < data.Height; y++)
                {
                    byte* pixel = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < data.Width; x++, pixel += 4)
                    {
                        if (pixel[3] == 0) continue;
                        if (x < left) left = x;
                        if (x > right) right = x;
                        if (y < top) top = y;
                        bottom = y;
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            rectangle = right < 0
                ? new Rectangle(Point.Empty, bitmap.Size)
                : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
            return bitmap.Clone(rectangle, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Blurs the bitmap in place with a box filter of the given size (the mean of each pixel's
        /// size-by-size neighbourhood, channel by channel). With a colour, the blurred image becomes
        /// a shadow of that colour: its red, green and blue are the colour's and its alpha the
        /// blurred alpha scaled by the colour's alpha.
        /// </summary>
        public static unsafe void FilterBox(Bitmap bitmap, int size, Color? color = null)
        {
            int radius = System.Math.Max(0, size / 2);
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            try
            {
                int width = data.Width, height = data.Height;
                var source = new int[width * height * 4];
                var pass = new int[width * height * 4];
                for (int y = 0; y < height; y++)
                {
                    byte* pixel = (byte*)data.Scan0 + y * data.Stride;
                    for (int i = 0; i < width * 4; i++)
                        source[y * width * 4 + i] = pixel[i];
                }
                if (radius > 0)
                {
                    // Horizontal pass, then vertical pass over its result.
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                            for (int c = 0; c < 4; c++)
                            {
                                int sum = 0, count = 0;
                                for (int k = System.Math.Max(0, x - radius); k <= System.Math.Min(width - 1, x + radius); k++, count++)
                                    sum += source[(y * width + k) * 4 + c];
                                pass[(y * width + x) * 4 + c] = sum / count;
                            }
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                            for (int c = 0; c < 4; c++)
                            {
                                int sum = 0, count = 0;
                                for (int k = System.Math.Max(0, y - radius); k <= System.Math.Min(height - 1, y + radius); k++, count++)
                                    sum += pass[(k * width + x) * 4 + c];
                                source[(y * width + x) * 4 + c] = sum / count;
                            }
                }
                for (int y = 0; y < height; y++)
                {
                    byte* pixel = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < width; x++, pixel += 4)
                    {
                        int i = (y * width + x) * 4;
                        if (color is { } shadow)
                        {
                            pixel[0] = shadow.B;
                            pixel[1] = shadow.G;
                            pixel[2] = shadow.R;
                            pixel[3] = (byte)(source[i + 3] * shadow.A / 255);
                        }
                        else
                        {
                            pixel[0] = (byte)source[i];
                            pixel[1] = (byte)source[i + 1];
                            pixel[2] = (byte)source[i + 2];
                            pixel[3] = (byte)source[i + 3];
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
