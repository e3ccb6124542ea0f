using System;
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
    /// Runs the action and then puts the graphics' state (transform, clip, quality settings) back as it was.
    /// </summary>
    public static void PerformActionAndRestoreState(this Graphics graphics, Action action)
    {
        var state = graphics.Save();
        try
        {
            action();
        }
        finally
        {
            graphics.Restore(state);
        }
    }

    /// <summary>
    /// Draws the source part of the image (in pixels) into the destination rectangle, with the
    /// attributes' colour adjustments when given; a negative width or height mirrors the image.
    /// </summary>
    public static void DrawImageUnmanaged(this Graphics graphics, Image image, RectangleF destination, RectangleF source, DrawImageAttributes attributes)
    {
        PointF[] destinationPoints =
        [
            new PointF(destination.Left, destination.Top),
            new PointF(destination.Right, destination.Top),
            new PointF(destination.Left, destination.Bottom)
        ];
        graphics.DrawImage(image, destinationPoints, source, GraphicsUnit.Pixel, attributes?.Attributes);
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

