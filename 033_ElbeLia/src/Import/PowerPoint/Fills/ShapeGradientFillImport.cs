using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using PathGradientFill = DocumentFormat.OpenXml.Drawing.PathGradientFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A path gradient of kind "shape": the colours follow the shape's outline.
/// </summary>
internal sealed class ShapeGradientFillImport : PathGradientFillImport
{
    public ShapeGradientFillImport(GradientFill gradientFill)
        : base(gradientFill, gradientFill.GetFirstChild<PathGradientFill>())
    {
    }

    private ShapeGradientFillImport(bool rotateWithShape, RelativeRectangleImport tileRectangle, IReadOnlyList<GradientStopImport> gradientStops, PointF centerPoint)
        : base(rotateWithShape, tileRectangle, gradientStops, centerPoint)
    {
    }

    public override GradientType GradientType => GradientType.Path;

    protected override PathGradientFillImport WithStops(IReadOnlyList<GradientStopImport> gradientStops) =>
        new ShapeGradientFillImport(RotateWithShape, TileRectangle, gradientStops, GradientCenterPoint);
}
