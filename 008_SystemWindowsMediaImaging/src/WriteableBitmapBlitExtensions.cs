using System;

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Copies part of one WriteableBitmap onto another.
    /// </summary>
    public static class WriteableBitmapBlitExtensions
    {
        /// <summary>
        /// Draws the source rectangle of the source bitmap into the destination rectangle of this
        /// bitmap, scaled to fit (nearest pixel), blending by the source alpha over what is there.
        /// Rectangles are in pixels; both bitmaps are taken as premultiplied 32-bit BGRA.
        /// </summary>
        public static void Blit(this WriteableBitmap bmp, Rect destRect, WriteableBitmap source, Rect sourceRect)
        {
            int dw = bmp.PixelWidth, dh = bmp.PixelHeight;
            var src = source.Format == PixelFormats.Pbgra32 ? (BitmapSource)source : new FormatConvertedBitmap(source, PixelFormats.Pbgra32, null, 0);
            int sw = src.PixelWidth, sh = src.PixelHeight;
            var srcPixels = new int[sw * sh];
            src.CopyPixels(srcPixels, sw * 4, 0);
            var destPixels = new int[dw * dh];
            bmp.CopyPixels(destPixels, dw * 4, 0);

            int dx0 = (int)destRect.X, dy0 = (int)destRect.Y;
            int w = (int)destRect.Width, h = (int)destRect.Height;
            if (w <= 0 || h <= 0)
            {
                return;
            }
            double scaleX = sourceRect.Width / w, scaleY = sourceRect.Height / h;
            for (int y = 0; y < h; y++)
            {
                int dy = dy0 + y;
                int sy = (int)(sourceRect.Y + y * scaleY);
                if (dy < 0 || dy >= dh || sy < 0 || sy >= sh)
                {
                    continue;
                }
                for (int x = 0; x < w; x++)
                {
                    int dx = dx0 + x;
                    int sx = (int)(sourceRect.X + x * scaleX);
                    if (dx < 0 || dx >= dw || sx < 0 || sx >= sw)
                    {
                        continue;
                    }
                    int s = srcPixels[sy * sw + sx];
                    int sa = (s >> 24) & 0xFF;
                    if (sa == 0)
                    {
                        continue;
                    }
                    int i = dy * dw + dx;
                    if (sa == 255)
                    {
                        destPixels[i] = s;
                        continue;
                    }
                    // Premultiplied "over": each channel is source + destination * (1 - source alpha).
                    int d = destPixels[i];
                    int inv = 255 - sa;
                    int a = sa + (((d >> 24) & 0xFF) * inv) / 255;
                    int r = ((s >> 16) & 0xFF) + (((d >> 16) & 0xFF) * inv) / 255;
                    int g = ((s >> 8) & 0xFF) + (((d >> 8) & 0xFF) * inv) / 255;
                    int b = (s & 0xFF) + ((d & 0xFF) * inv) / 255;
                    destPixels[i] = (a << 24) | (r << 16) | (g << 8) | b;
                }
            }
            bmp.WritePixels(new Int32Rect(0, 0, dw, dh), destPixels, dw * 4, 0);
        }
    }
}
