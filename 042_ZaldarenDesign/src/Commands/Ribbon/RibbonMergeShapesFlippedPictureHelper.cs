/*
 * Keeps a merged picture lined up with its image when the picture is mirrored. The constructor
 * records the flip flags, image bounds and normalized location, and mirrors the crop rectangle
 * into unflipped image space. After the merge, AdjustAfterMerge mirrors the path, the bounds and
 * the crop back. GetUncroppedImageBounds and GetCropRectangle convert between display coordinates
 * and image coordinates using the saved sizes. GetShapeBounds normalizes the location only for the
 * base picture.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMergeShapesFlippedPictureHelper
{
    private readonly bool flippedY;
    private readonly bool flippedX;
    private readonly RectangleF normalizedBounds;
    private readonly RectangleF normalizedCropRect;
    private readonly RectangleF savedImageBounds;

    public RibbonMergeShapesFlippedPictureHelper(Picture picture)
    {
        flippedY = picture.FlippedYAxis;
        flippedX = picture.FlippedXAxis;
        normalizedCropRect = picture.CropRectangle;
        savedImageBounds = picture.ImageBounds;
        normalizedBounds = ImagingHelper.NormalizeRectangle(picture.Location);
        // Mirrors the crop inside the image bounds. With image X 0 and Width 100, a crop at X 10
        // with Width 30 gives 100 - 10 - 30 = 60, so the crop covers 60..90 instead of 10..40.
        if (flippedY || flippedX)
        {
            float cropX = flippedY
                ? savedImageBounds.Right - (normalizedCropRect.X - savedImageBounds.X) - normalizedCropRect.Width
                : normalizedCropRect.X;
            float cropY = flippedX
                ? savedImageBounds.Bottom - (normalizedCropRect.Y - savedImageBounds.Y) - normalizedCropRect.Height
                : normalizedCropRect.Y;
            RectangleF rectangleF = normalizedCropRect;
            rectangleF.X = cropX;
            rectangleF.Y = cropY;
            normalizedCropRect = rectangleF;
        }
    }

    /// <summary>
    /// Returns without changing the path or the ref arguments when the picture has no flip.
    /// Otherwise it undoes the mirroring that the constructor applied.
    /// </summary>
    public void AdjustAfterMerge(GraphicsPath croppedMergedPath, ref RectangleF combinedBounds, ref RectangleF cropRect)
    {
        if (!flippedY && !flippedX)
        {
            return;
        }
        // Mirrors the path about the centre of its own bounds, so it flips in place and does not
        // move.
        RectangleF bounds = croppedMergedPath.GetBounds();
        float centerX = flippedY ? bounds.X + bounds.Width / 2f : 0f;
        float centerY = flippedX ? bounds.Y + bounds.Height / 2f : 0f;
        int scaleX = flippedY ? -1 : 1;
        int scaleY = flippedX ? -1 : 1;
        using Matrix matrix = new Matrix();
        matrix.Translate(centerX, centerY);
        matrix.Scale(scaleX, scaleY);
        matrix.Translate(-centerX, -centerY);
        croppedMergedPath.Transform(matrix);
        // Swaps the opposite edges on each flipped axis. FromLTRB then yields a negative width or
        // height, which encodes the mirror in the bounds.
        combinedBounds = RectangleF.FromLTRB(
            flippedY ? combinedBounds.Right : combinedBounds.Left,
            flippedX ? combinedBounds.Bottom : combinedBounds.Top,
            flippedY ? combinedBounds.Left : combinedBounds.Right,
            flippedX ? combinedBounds.Top : combinedBounds.Bottom);
        // Uses the same reflection as the constructor, which maps the crop back to the flipped
        // image space.
        float cropX = flippedY
            ? savedImageBounds.Right - (cropRect.X - savedImageBounds.X) - cropRect.Width
            : cropRect.X;
        float cropY = flippedX
            ? savedImageBounds.Bottom - (cropRect.Y - savedImageBounds.Y) - cropRect.Height
            : cropRect.Y;
        RectangleF rectangleF = cropRect;
        rectangleF.X = cropX;
        rectangleF.Y = cropY;
        cropRect = rectangleF;
    }

    /// <summary>
    /// Converts combinedBounds from display coordinates into image pixels. With an image 400 wide
    /// shown 800 wide, the scale is 0.5, so a bound 100 in from the image's left edge becomes crop
    /// X 50.
    /// </summary>
    public RectangleF GetCropRectangle(RectangleF uncroppedImageBounds, RectangleF combinedBounds)
    {
        float scaleX = savedImageBounds.Width / uncroppedImageBounds.Width;
        float scaleY = savedImageBounds.Height / uncroppedImageBounds.Height;
        float x = (combinedBounds.X - uncroppedImageBounds.X) * scaleX;
        float y = (combinedBounds.Y - uncroppedImageBounds.Y) * scaleY;
        float width = combinedBounds.Width * scaleX;
        float height = combinedBounds.Height * scaleY;
        return new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Projects the visible crop outward to the whole image. A 200-wide display of a 50-wide crop
    /// gives a scale of 4, so crop X 10 puts the image's left edge 40 left of the display, and its
    /// width is the image width times 4.
    /// </summary>
    public RectangleF GetUncroppedImageBounds()
    {
        float scaleX = normalizedBounds.Width / normalizedCropRect.Width;
        float scaleY = normalizedBounds.Height / normalizedCropRect.Height;
        float x = normalizedBounds.Left - normalizedCropRect.X * scaleX;
        float y = normalizedBounds.Top - normalizedCropRect.Y * scaleY;
        float width = savedImageBounds.Width * scaleX;
        float height = savedImageBounds.Height * scaleY;
        return new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Only the base shape, and only when it is a Picture, gets its location normalized. Every
    /// other shape returns its raw Location.
    /// </summary>
    public static RectangleF GetShapeBounds(IShape shape, IShape baseShape)
    {
        if (ReferenceEquals(shape, baseShape) && shape is Picture)
        {
            return ImagingHelper.NormalizeRectangle(shape.Location);
        }
        return shape.Location;
    }
}
