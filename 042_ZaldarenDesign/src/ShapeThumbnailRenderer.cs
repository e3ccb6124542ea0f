/*
 * Draws a chosen region of an image, scaled to a requested pixel size, onto a new 32-bit ARGB
 * bitmap over the theme's thumbnail background color, then applies transparency to the result.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design
{
    public class ShapeThumbnailRenderer
    {
        public static Bitmap RenderThumbnail(Image image, RectangleF bounds, GraphicsUnit unit, float width, float height)
        {
            // Width and height are truncated, so 63.9 by 40.2 yields a 63 by 40 bitmap.
            var thumbnail = new Bitmap((int)width, (int)height, PixelFormat.Format32bppArgb);

            var destinationBounds = new Rectangle(0, 0, thumbnail.Width, thumbnail.Height);

            using (var g = Graphics.FromImage(thumbnail))
            {
                g.BufferedPaintWithTempContext(destinationBounds, (paintGraphics, _) =>
                {
                    RenderThumbnailCore(image, paintGraphics, bounds, destinationBounds, unit);
                });
            }

            thumbnail.MakeTransparent();

            return thumbnail;
        }

        private static void RenderThumbnailCore(Image sourceImage, Graphics thumbnailGraphics, RectangleF sourceBounds, Rectangle destinationBounds, GraphicsUnit graphicsUnit)
        {
            thumbnailGraphics.Clear(MetroTheme.ColorTable.ThumbnailBackgroundColor);
            thumbnailGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The source region, measured in graphicsUnit, is stretched to fill the whole
            // thumbnail, so its aspect ratio is not kept.
            thumbnailGraphics.DrawImage(sourceImage, destinationBounds, sourceBounds, graphicsUnit);
        }
    }
}
