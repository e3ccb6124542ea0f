/*
 * Reads position, size, rotation and flips from whichever of three transform element kinds a shape
 * or shape tree carries, exposing them through one set of properties. FromShapelike tries a group
 * transform, then a graphic frame transform, then a plain 2D transform, and returns null when none
 * is present. Only the group form fills ChildOffset and ChildExtents. Only the graphic frame form
 * can set IsSmartArtGraphicFrame.
 */
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Slides;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal class Transformlike
{
    /// <summary>
    /// Uses the transform of the part's top-level shape tree group, giving null when any link in
    /// that chain is missing.
    /// </summary>
    public static Transformlike FromSlidelikePart(SlidelikePart slidelikePart)
    {
        DocumentFormat.OpenXml.Drawing.TransformGroup transform = slidelikePart?.CommonSlideData?.ShapeTree?.GroupShapeProperties?.TransformGroup;

        if (transform == null) return null;

        return new Transformlike(transform);
    }
    
    public static Transformlike FromShapelike(Shapelike shapelike)
    {
        DocumentFormat.OpenXml.Drawing.TransformGroup transformGroup = shapelike?.TransformGroup;

        if (transformGroup != null)
            return new Transformlike(transformGroup);

        DocumentFormat.OpenXml.Presentation.Transform transform = shapelike?.AsGraphicFrame?.Transform;

        // Graphic frames also carry the shape's SmartArt flag.
        if (transform != null)
            return new Transformlike(transform, shapelike.IsSmartArtGraphicFrame);

        DocumentFormat.OpenXml.Drawing.Transform2D transform2D = shapelike?.Transform2D;

        if (transform2D != null)
            return new Transformlike(transform2D);

        return null;
    }

    public bool IsSmartArtGraphicFrame { get; }
    public DocumentFormat.OpenXml.Drawing.Offset Offset { get; }
    public DocumentFormat.OpenXml.Drawing.PositiveSize2DType Extents { get; }
    public DocumentFormat.OpenXml.Drawing.ChildOffset ChildOffset { get; }
    public DocumentFormat.OpenXml.Drawing.PositiveSize2DType ChildExtents { get; }
    /// <summary>
    /// Raw DrawingML rotation in 60000ths of a degree, 0 when absent; no unit conversion is done
    /// here.
    /// </summary>
    public int Rotation { get; }
    public bool HorizontalFlip { get; }
    public bool VerticalFlip { get; }

    public Transformlike(DocumentFormat.OpenXml.Drawing.Transform2D transform)
    {
        // Offset and Extents are kept as the OpenXml elements themselves and are null when the
        // element is missing.
        Offset = transform.Offset;
        Extents = transform.Extents;
        Rotation = transform.Rotation.Nullable().GetValueOrDefault();
        HorizontalFlip = transform.HorizontalFlip.Nullable().GetValueOrDefault();
        VerticalFlip = transform.VerticalFlip.Nullable().GetValueOrDefault();
    }

    public Transformlike(DocumentFormat.OpenXml.Presentation.Transform transform, bool isSmartArtGraphicFrame)
    {
        IsSmartArtGraphicFrame = isSmartArtGraphicFrame;
        Offset = transform.Offset;
        Extents = transform.Extents;
        Rotation = transform.Rotation.Nullable().GetValueOrDefault();
        HorizontalFlip = transform.HorizontalFlip.Nullable().GetValueOrDefault();
        VerticalFlip = transform.VerticalFlip.Nullable().GetValueOrDefault();
    }

    public Transformlike(DocumentFormat.OpenXml.Drawing.TransformGroup transform)
    {
        Offset = transform.Offset;
        Extents = transform.Extents;
        // Child offset and extents define the coordinate space of the group's children, which is
        // needed to map child positions into the group's frame.
        ChildOffset = transform.ChildOffset;
        ChildExtents = transform.ChildExtents;
        Rotation = transform.Rotation.Nullable().GetValueOrDefault();
        HorizontalFlip = transform.HorizontalFlip.Nullable().GetValueOrDefault();
        VerticalFlip = transform.VerticalFlip.Nullable().GetValueOrDefault();
    }
}
