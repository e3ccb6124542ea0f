using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using PathGradientFill = DocumentFormat.OpenXml.Drawing.PathGradientFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// A path gradient of kind "circle".
/// </summary>
internal sealed class RadialGradientFillImport : PathGradientFillImport
{
    public RadialGradientFillImport(GradientFill gradientFill, PathGradientFill pathGradientFill)
        : base(gradientFill, pathGradientFill)
    {
    }

    private RadialGradientFillImport(bool rotateWithShape, RelativeRectangleImport tileRectangle, IReadOnlyList<GradientStopImport> gradientStops, PointF centerPoint)
        : base(rotateWithShape, tileRectangle, gradientStops, centerPoint)
    {
    }

    public override GradientType GradientType => GradientType.Radial;

    protected override PathGradientFillImport WithStops(IReadOnlyList<GradientStopImport> gradientStops) =>
        new RadialGradientFillImport(RotateWithShape, TileRectangle, gradientStops, GradientCenterPoint);
}
