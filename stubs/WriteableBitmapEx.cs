// Stand-in for WriteableBitmapEx (the drawing extensions of WPF's WriteableBitmap), which no
// registry serves here: the members the closed captions editor's waveform calls, drawing into the
// bitmap's back buffer (32-bit premultiplied BGRA). Lines are drawn plainly, without smoothing.
using System;

namespace System.Windows.Media.Imaging
{
    /// <summary>Makes writeable bitmaps of the format the drawing methods write.</summary>
    public static class BitmapFactory
    {
        public static WriteableBitmap New(int pixelWidth, int pixelHeight)
            => new WriteableBitmap(Math.Max(pixelWidth, 1), Math.Max(pixelHeight, 1), 96, 96, PixelFormats.Pbgra32, null);
    }

    /// <summary>Holds a bitmap's back buffer locked while drawing; disposing marks it changed and unlocks it.</summary>
    public struct BitmapContext : IDisposable
    {
        private readonly WriteableBitmap bitmap;

        public BitmapContext(WriteableBitmap bitmap)
        {
            this.bitmap = bitmap;
            bitmap.Lock();
        }

        public void Dispose()
        {
            if (bitmap == null)
                return;
            bitmap.AddDirtyRect(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            bitmap.Unlock();
        }
    }

    public static class WriteableBitmapExtensions
    {
        public static BitmapContext GetBitmapContext(this WriteableBitmap bitmap) => new BitmapContext(bitmap);

        /// <summary>Draws lines through the points, given as x, y pairs.</summary>
        public static void DrawPolyline(this WriteableBitmap bitmap, int[] points, Color color)
        {
            for (var index = 0; index + 3 < points.Length; index += 2)
                DrawLine(bitmap, points[index], points[index + 1], points[index + 2], points[index + 3], color, 1);
        }

        /// <summary>Draws a line of the given thickness.</summary>
        public static void DrawLineAa(this WriteableBitmap bitmap, int x1, int y1, int x2, int y2, Color color, int strokeThickness)
            => DrawLine(bitmap, x1, y1, x2, y2, color, Math.Max(strokeThickness, 1));

        private static unsafe void DrawLine(WriteableBitmap bitmap, int x1, int y1, int x2, int y2, Color color, int thickness)
        {
            var width = bitmap.PixelWidth;
            var height = bitmap.PixelHeight;
            var stride = bitmap.BackBufferStride;
            var a = color.A;
            var pixel = (a << 24) | (color.R * a / 255 << 16) | (color.G * a / 255 << 8) | (color.B * a / 255);
            var buffer = (byte*)bitmap.BackBuffer;
            var half = (thickness - 1) / 2;

            // Bresenham's line; each point is a square of the thickness.
            int dx = Math.Abs(x2 - x1), sx = x1 < x2 ? 1 : -1;
            int dy = -Math.Abs(y2 - y1), sy = y1 < y2 ? 1 : -1;
            var error = dx + dy;
            while (true)
            {
                for (var y = y1 - half; y < y1 - half + thickness; y++)
                {
                    if (y < 0 || y >= height)
                        continue;
                    var row = (int*)(buffer + (long)y * stride);
                    for (var x = x1 - half; x < x1 - half + thickness; x++)
                    {
                        if (x >= 0 && x < width)
                            row[x] = pixel;
                    }
                }

                if (x1 == x2 && y1 == y2)
                    break;
                var doubled = 2 * error;
                if (doubled >= dy)
                {
                    error += dy;
                    x1 += sx;
                }
                if (doubled <= dx)
                {
                    error += dx;
                    y1 += sy;
                }
            }
        }
    }
}
