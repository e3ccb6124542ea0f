using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Keeps the crop and bounds of a flipped picture so a merge result can be mirrored back and
/// cropped the same way.
/// </summary>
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
        // A flip mirrors the crop offset inside the image bounds. For example, with bounds X 0 to
        // 100, a crop at X 10 and width 30 becomes X 60 once flipped.
        if (flippedY || flippedX)
        {
            // The horizontal mirror is applied when FlippedYAxis is set, so the axis names
            // describe the mirror line, not the direction.
            float num = flippedY
                ? savedImageBounds.Right - (normalizedCropRect.X - savedImageBounds.X) - normalizedCropRect.Width
                : normalizedCropRect.X;
            float num2 = flippedX
                ? savedImageBounds.Bottom - (normalizedCropRect.Y - savedImageBounds.Y) - normalizedCropRect.Height
                : normalizedCropRect.Y;
            RectangleF rectangleF = normalizedCropRect;
            rectangleF.X = num;
            rectangleF.Y = num2;
            normalizedCropRect = rectangleF;
        }
    }

    /// <summary>
    /// Unflipped pictures need no adjustment and are left unchanged.
    /// </summary>
    public void AdjustAfterMerge(GraphicsPath croppedMergedPath, ref RectangleF combinedBounds, ref RectangleF cropRect)
    {
        if (!flippedY && !flippedX)
        {
            return;
        }
        RectangleF bounds = croppedMergedPath.GetBounds();
        float num = flippedY ? bounds.X + bounds.Width / 2f : 0f;
        float num2 = flippedX ? bounds.Y + bounds.Height / 2f : 0f;
        int num3 = flippedY ? -1 : 1;
        int num4 = flippedX ? -1 : 1;
        using Matrix matrix = new Matrix();
        matrix.Translate(num, num2);
        matrix.Scale(num3, num4);
        matrix.Translate(-num, -num2);
        croppedMergedPath.Transform(matrix);
        // FromLTRB with swapped edges can give a negative width or height. Callers receive it
        // exactly as built.
        combinedBounds = RectangleF.FromLTRB(
            flippedY ? combinedBounds.Right : combinedBounds.Left,
            flippedX ? combinedBounds.Bottom : combinedBounds.Top,
            flippedY ? combinedBounds.Left : combinedBounds.Right,
            flippedX ? combinedBounds.Top : combinedBounds.Bottom);
        float num5 = flippedY
            ? savedImageBounds.Right - (cropRect.X - savedImageBounds.X) - cropRect.Width
            : cropRect.X;
        float num6 = flippedX
            ? savedImageBounds.Bottom - (cropRect.Y - savedImageBounds.Y) - cropRect.Height
            : cropRect.Y;
        RectangleF rectangleF = cropRect;
        rectangleF.X = num5;
        rectangleF.Y = num6;
        cropRect = rectangleF;
    }

    /// <summary>
    /// Scales the combined bounds from on-slide units into image units. Zero uncropped width or
    /// height makes the ratio infinite.
    /// </summary>
    public RectangleF GetCropRectangle(RectangleF uncroppedImageBounds, RectangleF combinedBounds)
    {
        float num = savedImageBounds.Width / uncroppedImageBounds.Width;
        float num2 = savedImageBounds.Height / uncroppedImageBounds.Height;
        float x = (combinedBounds.X - uncroppedImageBounds.X) * num;
        float y = (combinedBounds.Y - uncroppedImageBounds.Y) * num2;
        float width = combinedBounds.Width * num;
        float height = combinedBounds.Height * num2;
        return new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Extends the shown area back to the full image. For example, bounds 50 wide showing a crop 25
    /// wide give a scale of 2, so an image 100 wide spans 200.
    /// </summary>
    public RectangleF GetUncroppedImageBounds()
    {
        float num = normalizedBounds.Width / normalizedCropRect.Width;
        float num2 = normalizedBounds.Height / normalizedCropRect.Height;
        float x = normalizedBounds.Left - normalizedCropRect.X * num;
        float y = normalizedBounds.Top - normalizedCropRect.Y * num2;
        float width = savedImageBounds.Width * num;
        float height = savedImageBounds.Height * num2;
        return new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Only the base picture uses normalized bounds, matching the normalization done in the
    /// constructor.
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
