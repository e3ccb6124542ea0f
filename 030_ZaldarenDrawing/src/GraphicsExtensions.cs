using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Drawing;

public static class GraphicsExtensions
{
    /// <summary>
    /// Draws the source part of the image stretched over the destination rectangle.
    /// </summary>
    public static void StretchDraw(this Graphics graphics, Rectangle destination, Rectangle source, Image image)
    {
        graphics.DrawImage(image, destination, source, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Draws the source part of the image (in pixels) over the destination rectangle, through the
    /// attributes when there are any.
    /// </summary>
    public static void DrawImageUnmanaged(this Graphics graphics, Image image, RectangleF destination, RectangleF source, ImageAttributes attributes)
    {
        var points = new[]
        {
            destination.Location,
            new PointF(destination.Right, destination.Top),
            new PointF(destination.Left, destination.Bottom),
        };
        graphics.DrawImage(image, points, source, GraphicsUnit.Pixel, attributes);
    }

    /// <summary>Draws the whole image over the destination rectangle.</summary>
    public static void DrawImageUnmanaged(this Graphics graphics, Image image, RectangleF destination)
    {
        graphics.DrawImage(image, destination);
    }

    /// <summary>Draws the whole image at its pixel size at the given point.</summary>
    public static void DrawImageUnmanaged(this Graphics graphics, Image image, Point location)
    {
        graphics.DrawImage(image, new Rectangle(location, image.Size));
    }
}
