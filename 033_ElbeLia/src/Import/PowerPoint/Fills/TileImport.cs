using System.Drawing;
using System.Drawing.Drawing2D;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using RectangleAlignmentValues = DocumentFormat.OpenXml.Drawing.RectangleAlignmentValues;
using TileFlipValues = DocumentFormat.OpenXml.Drawing.TileFlipValues;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// How a picture fill is tiled (a:tile): alignment, offset in logical pixels, scale in percent and
/// mirroring. The file holds one scale; it is given for a slide background and for a shape alike.
/// </summary>
internal sealed class TileImport
{
    public TileImport(Tile tile)
    {
        Alignment = OpenXmlTypes.ContentAlignmentFromRectangleAlignment(tile.Alignment.Nullable() ?? RectangleAlignmentValues.TopLeft);
        OffsetX = tile.HorizontalOffset.LogicalPixelsFromPositiveCoordinateX() ?? 0f;
        OffsetY = tile.VerticalOffset.LogicalPixelsFromPositiveCoordinateY() ?? 0f;
        // 100000 is 100%; an absent scale is 100%.
        float scaleX = (tile.HorizontalRatio.FloatFromPowerPointPercentage() ?? 1f) * 100;
        float scaleY = (tile.VerticalRatio.FloatFromPowerPointPercentage() ?? 1f) * 100;
        SlideScaleX = ShapeScaleX = scaleX;
        SlideScaleY = ShapeScaleY = scaleY;
        MirrorType = OpenXmlTypes.WrapModeFromTileFlip(tile.Flip.Nullable() ?? TileFlipValues.None);
    }

    public ContentAlignment Alignment { get; }
    public float OffsetX { get; }
    public float OffsetY { get; }
    public float SlideScaleX { get; }
    public float SlideScaleY { get; }
    public float ShapeScaleX { get; }
    public float ShapeScaleY { get; }
    public WrapMode MirrorType { get; }
}
