/*
 * Renders a paint callback into an image with transparency. The callback runs twice, once over a
 * white background and once over black, into alpha-less 32bpp bitmaps, and RestoreAlpha combines
 * the pair into the result. One overload first records the callback into an enhanced metafile to
 * measure the drawing's extent.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System;

namespace Zaldaren.Design;

public sealed class ImagePainter
{
    public static Image PaintToImage(Action<Graphics> paint, out RectangleF bounds)
    {
        return PaintToImage(paint, out bounds, out _);
    }

    /// <summary>
    /// The callback runs three times: once to measure, then once for each rendering. It must draw
    /// the same thing on every call.
    /// </summary>
    public static Image PaintToImage(Action<Graphics> paint, out RectangleF bounds, out PointF offset)
    {
        offset = default;

        //calculating the bounds:
        using (var enhMetafile = new EnhMetafile())
        {
            var metafile = enhMetafile.Metafile;
            using (var graphics = Graphics.FromImage(metafile))
                paint(graphics);
            bounds = metafile.GetBounds();
            var formWidth = Math.Max((int)Math.Round(bounds.Width), 1);
            var formHeight = Math.Max((int)Math.Round(bounds.Height), 1);
            // The offset is the negated, rounded top-left of the drawing, which moves the drawing
            // to the origin. For example, bounds at (-3.4, 2.6) of size 10.6×4 give offset (3,
            // -3), an 11×4 bitmap, and returned bounds at (-0.4, -0.4).
            offset.X = (float)-Math.Round(bounds.Left);
            offset.Y = (float)-Math.Round(bounds.Top);
            bounds.Offset(offset.X, offset.Y);
            return PaintToBitmap(paint, new SizeF(formWidth, formHeight), offset);
        }
    }

    public static Image PaintToImage(Action<Graphics> paint, SizeF size, PointF offset)
    {
        return PaintToBitmap(paint, size, offset);
    }

    private static Image PaintToBitmap(Action<Graphics> paint, SizeF size, PointF offset)
    {
        // Sizes are rounded and kept at least 1 pixel, since a zero-sized Bitmap cannot be
        // created.
        var width = Math.Max((int)Math.Round(size.Width), 1);
        var height = Math.Max((int)Math.Round(size.Height), 1);
        using (var maskBitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb))
        {
            using (var graphics = Graphics.FromImage(maskBitmap))
            {
                using (var bufferedContext = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(graphics, new Rectangle(0, 0, width, height)))
                {
                    var renderGraphics = bufferedContext.Graphics;
                    renderGraphics.TranslateTransform(offset.X, offset.Y);
                    // The two passes differ only in background colour. Any pixel that changes
                    // between them is one the painting left uncovered or only partly covered.
                    renderGraphics.Clear(Color.White);
                    paint(renderGraphics);
                    // Render runs before the buffer is disposed, so the drawing reaches the bitmap
                    // that RestoreAlpha reads.
                    bufferedContext.Render();
                }
            }

            using (var patternBitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb))
            {
                using (var graphics = Graphics.FromImage(patternBitmap))
                {
                    using (var bufferedContext = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(graphics, new Rectangle(0, 0, width, height)))
                    {
                        var renderGraphics = bufferedContext.Graphics;
                        renderGraphics.TranslateTransform(offset.X, offset.Y);
                        renderGraphics.Clear(Color.Black);
                        paint(renderGraphics);
                        bufferedContext.Render();
                    }
                }
                return maskBitmap.RestoreAlpha(patternBitmap);
            }
        }
    }

    /// <summary>
    /// Uses the same two-pass rendering, but only clipBounds is buffered, and the callback also
    /// gets the buffer's pixels through a BitmapPrimitive.
    /// </summary>
    public static Image PaintToClippedBitmap(Action<Graphics, BitmapPrimitive> paint, SizeF size, PointF offset, Rectangle clipBounds)
    {
        using (var maskBitmap = GetBitmap(paint, size, offset, clipBounds, Color.White))
        {
            using (var patternBitmap = GetBitmap(paint, size, offset, clipBounds, Color.Black))
                return maskBitmap.RestoreAlpha(patternBitmap);
        }
    }

    private static Bitmap GetBitmap(Action<Graphics, BitmapPrimitive> paint, SizeF size, PointF offset, Rectangle clipBounds, Color backColor)
    {
        // Unlike PaintToBitmap, sizes round up here, so 10.2 becomes 11 rather than 10.
        var width = Math.Max((int)Math.Ceiling(size.Width), 1);
        var height = Math.Max((int)Math.Ceiling(size.Height), 1);
        var maskBitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
        using (var graphics = Graphics.FromImage(maskBitmap))
        {
            // Each call creates its own buffered context rather than using the shared Current one.
            using (var maskContext = new Zaldaren.Drawing.BufferedGraphicsContext())
            {
                using (var bufferedContext = maskContext.Allocate(graphics, clipBounds))
                {
                    using (var primitive = BitmapPrimitive.FromBits(bufferedContext.Bits, clipBounds))
                    {
                        var renderGraphics = bufferedContext.Graphics;
                        renderGraphics.TranslateTransform(offset.X, offset.Y);
                        renderGraphics.Clear(backColor);
                        paint(renderGraphics, primitive);
                        bufferedContext.Render();
                    }
                }
            }
        }

        // The caller owns the returned bitmap and must dispose it, as PaintToClippedBitmap does
        // with its using blocks.
        return maskBitmap;
    }
}
