using System.Drawing;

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
}
