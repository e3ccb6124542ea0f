/*
 * Maps shape offsets and extents from nested group coordinate spaces to slide logical pixels. Each
 * context holds its frame's offset in the parent's units, its own child origin and child extents,
 * and its extents in parent units. Contexts chain from a slide root down through groups. Position
 * and size conversions recurse through ParentContext to the root, scaling at each level by extents
 * divided by child extents.
 */
using System;
using System.Drawing;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using A = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal class GeometryContext
{
    /// <summary>
    /// Null only for the slide root context.
    /// </summary>
    private GeometryContext ParentContext { get; }
    private PointF PositionParentOriginParentUnits { get; }
    private PointF PositionOwnOriginOwnUnits { get; }
    private PointF SizeParentUnits { get; }
    private PointF SizeOwnUnits { get; }

    /// <summary>
    /// The root context expects no child offset or extents and maps one to one onto the slide size.
    /// </summary>
    public GeometryContext(Size slideSize, Transformlike slideTransformlike)
    {
        PowerPointImportLog.Assert(
            (OpenXmlTypes.Nullable<long>(slideTransformlike.ChildOffset.X) is null or 0L)
            && (OpenXmlTypes.Nullable<long>(slideTransformlike.ChildOffset.Y) is null or 0L),
            "Unexpected slide child offset");
        PowerPointImportLog.Assert(
            (OpenXmlTypes.Nullable<long>(slideTransformlike.ChildExtents.Cx) is null or 0L)
            && (OpenXmlTypes.Nullable<long>(slideTransformlike.ChildExtents.Cy) is null or 0L),
            "Unexpected slide child extent");
        PositionParentOriginParentUnits = new PointF(0, 0);
        PositionOwnOriginOwnUnits = new PointF(0, 0);
        SizeParentUnits = new PointF(slideSize.Width, slideSize.Height);
        SizeOwnUnits = SizeParentUnits;
    }

    public GeometryContext(GeometryContext parentContext, Transformlike transformlike)
    {
        ParentContext = parentContext ?? throw new ArgumentNullException(nameof(parentContext));
        PositionParentOriginParentUnits =
            OpenXmlTypes.LogicalPixelPointFFromPoint2D(transformlike?.Offset) ?? parentContext.PositionOwnOriginOwnUnits;
        
        // A SmartArt graphic frame keeps only its offset. Its contents use the parent's scale with
        // origin zero.
        if (transformlike != null && transformlike.IsSmartArtGraphicFrame)
        {
            PositionOwnOriginOwnUnits = new PointF(0, 0);
            SizeParentUnits = parentContext.SizeOwnUnits;
            SizeOwnUnits = parentContext.SizeOwnUnits;
            return;
        }

        PositionOwnOriginOwnUnits =
            OpenXmlTypes.LogicalPixelPointFFromPoint2D(transformlike?.ChildOffset) ?? new PointF(0, 0);
        // Missing extents or child extents fall back to the parent's values.
        SizeParentUnits = OpenXmlTypes.LogicalPixelPointFFromSize2D(transformlike?.Extents) ?? parentContext.SizeParentUnits;
        SizeOwnUnits = OpenXmlTypes.LogicalPixelPointFFromSize2D(transformlike?.ChildExtents) ?? parentContext.SizeOwnUnits;
    }

    public PointF LogicalPixelPositionFromChild(Transformlike childTransformlike)
    {
        var positionOwnOriginOwnUnits = OpenXmlTypes.LogicalPixelPointFFromPoint2D(childTransformlike?.Offset) ?? new PointF(0, 0);
        return LogicalPixelPositionFromOwnOriginOwnUnits(positionOwnOriginOwnUnits);
    }

    /// <summary>
    /// Subtracts this frame's child origin, scales into parent units, then adds this frame's own
    /// position resolved through the parent. For example, a group at (100,50) with child extents
    /// 200x100 and extents 400x200 maps a child at (20,10) to (40,20) plus (100,50), which is
    /// (140,70).
    /// </summary>
    private PointF LogicalPixelPositionFromOwnOriginOwnUnits(PointF positionOwnOriginOwnUnits)
    {
        var positionParentOriginOwnUnits =
            new PointF(
                positionOwnOriginOwnUnits.X - PositionOwnOriginOwnUnits.X,
                positionOwnOriginOwnUnits.Y - PositionOwnOriginOwnUnits.Y);
        var positionOwnOriginParentUnits = LogicalPixelsFromOwnUnits(positionParentOriginOwnUnits);

        var offsetLogicalPixels = ParentContext?.LogicalPixelPositionFromOwnOriginOwnUnits(PositionParentOriginParentUnits) ?? new PointF(0, 0);
        return new PointF(
            positionOwnOriginParentUnits.X + offsetLogicalPixels.X,
            positionOwnOriginParentUnits.Y + offsetLogicalPixels.Y);
    }

    public PointF LogicalPixelSizeFromChild(Transformlike childTransformlike)
    {
        var sizeOwnUnits = OpenXmlTypes.LogicalPixelPointFFromSize2D(childTransformlike?.Extents) ?? SizeOwnUnits;
        return LogicalPixelsFromOwnUnits(sizeOwnUnits);
    }

    private PointF LogicalPixelsFromOwnUnits(PointF pointOwnUnits)
    {
        // The scale factor is this frame's extents, converted to pixels through the parent,
        // divided by its child extents. A zero child extent yields 0 instead of dividing by zero.
        var pointParentUnits = ParentContext?.LogicalPixelsFromOwnUnits(SizeParentUnits) ?? SizeParentUnits;
        return new PointF(
            SizeOwnUnits.X == 0 ? 0 : pointOwnUnits.X / SizeOwnUnits.X * pointParentUnits.X,
            SizeOwnUnits.Y == 0 ? 0 : pointOwnUnits.Y / SizeOwnUnits.Y * pointParentUnits.Y);
    }
}
