/*
 * Bitmap helpers built on System.Drawing. One blends a multiply overlay by working directly on
 * locked 32-bit ARGB pixel memory. The other two pass resizing to BitmapPrimitive: one resizes to
 * an exact size, the other shrinks the image so that its longest side fits a limit.
 */
namespace Zaldaren.Drawing
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using Zaldaren.Drawing.Imaging;

    public static class BitmapExtensions
    {
        /// <summary>
        /// A new bitmap of the source's size with the overlay multiplied onto it: each colour channel
        /// becomes source times overlay (255 is 1), weighted by the overlay's alpha; the source's
        /// alpha stays. Where the overlay is smaller the source stays as it is.
        /// </summary>
        public static unsafe Bitmap Multiply(this Bitmap source, Bitmap overlay)
        {
            // Copies the source into a new 32bpp ARGB bitmap so the pixel loop can count on 4
            // bytes per pixel, whatever format the source has.
            var result = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(result))
            {
                g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height));
            }
            var resultData = result.LockBits(new Rectangle(Point.Empty, result.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // Both bitmaps are locked as Format32bppArgb, so GDI+ hands back overlay rows in the
            // same byte layout as the result.
            var overlayData = overlay.LockBits(new Rectangle(Point.Empty, overlay.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // Only the overlapping area is blended, so an overlay smaller than the source
                // never reads or writes past a row or column.
                int width = Math.Min(resultData.Width, overlayData.Width);
                int height = Math.Min(resultData.Height, overlayData.Height);
                for (int y = 0; y < height; y++)
                {
                    byte* target = (byte*)resultData.Scan0 + y * resultData.Stride;
                    byte* blend = (byte*)overlayData.Scan0 + y * overlayData.Stride;
                    for (int x = 0; x < width; x++, target += 4, blend += 4)
                    {
                        // In Format32bppArgb memory each pixel is blue, green, red, alpha, so
                        // index 3 is the overlay's alpha and the loop over c < 3 never changes the
                        // result's alpha.
                        int alpha = blend[3];
                        for (int c = 0; c < 3; c++)
                        {
                            int multiplied = target[c] * blend[c] / 255;
                            // Example: target 200, overlay 128, alpha 255 gives multiplied
                            // 25600/255 = 100 and then (0 + 100·255)/255 = 100; with alpha 0 the
                            // target stays 200.
                            target[c] = (byte)((target[c] * (255 - alpha) + multiplied * alpha) / 255);
                        }
                    }
                }
            }
            finally
            {
                // Unlocking in finally releases both locks even if the loop throws.
                overlay.UnlockBits(overlayData);
                result.UnlockBits(resultData);
            }
            return result;
        }

        public static Bitmap FastResize(this Bitmap source, Size newSize)
        {
            // The primitive is disposed after ResizeToBitmap returns, so the returned bitmap must
            // not depend on it.
            using (var sourceP = BitmapPrimitive.FromBitmap(source))
            {
                return sourceP.ResizeToBitmap(newSize);
            }
        }

        public static Bitmap FastResize(this Bitmap source, int maxSize)
        {
            var newSize = source.Size;
            // Example: 4000×3000 with maxSize 1000 gives ratio 4 and a new size of 1000×750; a
            // ratio of 1 or less keeps the original size, so images are never enlarged.
            var ratio = Math.Max(source.Width, source.Height) / (double)maxSize;
            if (ratio > 1)
            {
                newSize = new Size((int)(source.Width / ratio), (int)(source.Height / ratio));
            }

            using (var sourceP = BitmapPrimitive.FromBitmap(source))
            {
                return sourceP.ResizeToBitmap(newSize);
            }
        }
    }
}
