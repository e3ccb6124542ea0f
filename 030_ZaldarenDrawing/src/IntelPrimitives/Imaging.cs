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
    }
}
