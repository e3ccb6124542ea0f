using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using PathGradientFill = DocumentFormat.OpenXml.Drawing.PathGradientFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A path gradient of kind "rect".
/// </summary>
internal sealed class RectangularGradientFillImport : PathGradientFillImport
{
    public RectangularGradientFillImport(GradientFill gradientFill, PathGradientFill pathGradientFill)
        : base(gradientFill, pathGradientFill)
    {
    }

    private RectangularGradientFillImport(bool rotateWithShape, RelativeRectangleImport tileRectangle, IReadOnlyList<GradientStopImport> gradientStops, PointF centerPoint)
        : base(rotateWithShape, tileRectangle, gradientStops, centerPoint)
    {
    }

    public override GradientType GradientType => GradientType.Rectangular;

    protected override PathGradientFillImport WithStops(IReadOnlyList<GradientStopImport> gradientStops) =>
        new RectangularGradientFillImport(RotateWithShape, TileRectangle, gradientStops, GradientCenterPoint);
}
