namespace Zaldaren.Drawing
{
    using System;
    using System.Drawing;
    using Zaldaren.Drawing.Imaging;

    public static class BitmapExtensions
    {
        public static Bitmap FastResize(this Bitmap source, Size newSize)
        {
            using (var sourceP = BitmapPrimitive.FromBitmap(source))
            {
                return sourceP.ResizeToBitmap(newSize);
            }
        }

        public static Bitmap FastResize(this Bitmap source, int maxSize)
        {
            var newSize = source.Size;
            // The longest side divided by the limit. For example, 4000x3000 with maxSize 1000
            // gives ratio 4 and a 1000x750 result. Sizes truncate toward zero.
            var ratio = Math.Max(source.Width, source.Height) / (double)maxSize;
            // This only shrinks. An image already within maxSize is resampled at its own size.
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
