using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using PathGradientFill = DocumentFormat.OpenXml.Drawing.PathGradientFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
/// Base of the path gradients (a:path circle, rect, shape): the colours spread from a focus given
/// by a:fillToRect, whose centre is the gradient's centre point. Without a focus rectangle the
/// centre is the middle of the shape.
/// </summary>
internal abstract class PathGradientFillImport : GradientFillImport
{
    protected PathGradientFillImport(GradientFill gradientFill, PathGradientFill pathGradientFill)
        : base(gradientFill)
    {
        var fillToRectangle = new RelativeRectangleImport(pathGradientFill?.FillToRectangle);
        GradientCenterPoint = new PointF(
            (fillToRectangle.Left + 1 - fillToRectangle.Right) / 2,
            (fillToRectangle.Top + 1 - fillToRectangle.Bottom) / 2);
    }

    protected PathGradientFillImport(bool rotateWithShape, RelativeRectangleImport tileRectangle, IReadOnlyList<GradientStopImport> gradientStops, PointF centerPoint)
        : base(rotateWithShape, tileRectangle, gradientStops)
    {
        GradientCenterPoint = centerPoint;
    }

    /// <summary>
    /// Path gradients have no direction.
    /// </summary>
    public override int GradientAngle => 0;

    public override PointF GradientCenterPoint { get; }

    /// <summary>
    /// A copy of this gradient with other stops.
    /// </summary>
    protected abstract PathGradientFillImport WithStops(IReadOnlyList<GradientStopImport> gradientStops);

    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        if (!HasColorPlaceholder)
        {
            return this;
        }
        if (replaceColorImport is null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }
        return WithStops(GradientStopImport.ReplaceColorPlaceholder(GradientStops, replaceColorImport));
    }

    public override FillImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport)
    {
        if (bottomColorImport is null)
        {
            return this;
        }
        return WithStops(GradientStopImport.Blended(colorMapImport, slideBase, GradientStops, bottomColorImport));
    }
}
