/*
 * Drawing helpers: one draws an image with uniform transparency through a color matrix, the other
 * draws a BitmapPrimitive rendered at a target size.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using ColorMatrix = System.Drawing.Imaging.ColorMatrix;

namespace Zaldaren.ContentLibrary.View.Internal;

internal static class GraphicsExtensions
{
    public static void DrawImageWithOpacity(this Graphics graphics, Image image, Rectangle destRectangle, float opacity)
    {
        // A new ColorMatrix is the identity; Matrix33 scales alpha, so an opacity of 0.5 halves
        // every pixel's alpha and leaves its color unchanged.
        var matrix = new ColorMatrix { Matrix33 = opacity };
        using var imageAttributes = new DrawImageAttributes();
        imageAttributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        var pageUnit = GraphicsUnit.Pixel;
        // Uses the whole image, in pixels, as the source rectangle, so it is scaled to fill
        // destRectangle.
        var imageBounds = image.GetBounds(ref pageUnit);
        graphics.DrawImageUnmanaged(image, destRectangle, imageBounds, imageAttributes);
    }

    public static void DrawBitmapPrimitive(this Graphics graphics, BitmapPrimitive bitmapPrimitive, Rectangle imageBounds)
    {
        // Renders at the target size, so DrawImage draws without further scaling at the
        // rectangle's corner; the temporary bitmap is disposed after drawing.
        using var resizedImage = bitmapPrimitive.ResizeToBitmap(imageBounds.Size);
        graphics.DrawImage(resizedImage, imageBounds.Location);
    }
}
