using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using GradientFill = DocumentFormat.OpenXml.Drawing.GradientFill;
using LinearGradientFill = DocumentFormat.OpenXml.Drawing.LinearGradientFill;

namespace ElbeLia.Import.PowerPoint.Fills;

/// <summary>
///     Represents a linear gradient fill.
/// </summary>
internal sealed class LinearGradientFillImport : GradientFillImport
{
    /// <summary>
    ///     Gets a value that indicates whether a shape with this LinearGradientFill may scale with the shape.
    /// </summary>
    private bool Scaled { get; }

    /// <inheritdoc />
    public override GradientType GradientType => GradientType.Linear;

    /// <inheritdoc />
    public override int GradientAngle => (int)Math.Round(Angle);

    /// <inheritdoc />
    public override PointF GradientCenterPoint => new(0.5f, 0.5f);

    /// <summary>
    ///     Gets the direction of the color gradient.
    /// </summary>
    /// <remarks>
    ///     Between 0 and 360.
    /// </remarks>
    private float Angle { get; }

    /// <summary>
    ///     Initializes a new instance of <see cref="LinearGradientFillImport" />.
    /// </summary>
    public LinearGradientFillImport(GradientFill gradientFill) : base(gradientFill)
    {
        // With no linear element to read, the gradient runs at 90 degrees and scales with the
        // shape.
        Angle = 90;
        Scaled = true;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LinearGradientFillImport" /> class by using the specified
    ///     <see cref="GradientFill" /> and <see cref="LinearGradientFill" />.
    /// </summary>
    /// <param name="gradientFill">The <see cref="GradientFill" />.</param>
    /// <param name="linearGradientFill">The <see cref="LinearGradientFill" />.</param>
    /// <exception cref="System.ArgumentNullException">
    ///     <paramref name="linearGradientFill" /> is null.
    /// </exception>
    public LinearGradientFillImport(GradientFill gradientFill, LinearGradientFill? linearGradientFill)
        : base(gradientFill)
    {
        if (linearGradientFill is null)
        {
            throw new ArgumentNullException(nameof(linearGradientFill));
        }

        var angle = linearGradientFill.Angle.DegreesFromAngle();

        // A linear element without an angle attribute is treated as 0 degrees, unlike the
        // single-argument constructor, which defaults to 90.
        Angle = angle ?? 0;

        // The assert logs rather than throws, so an out-of-range angle is still stored and later
        // rounded into GradientAngle unchanged.
        PowerPointImportLog.Assert(Angle is >= 0 and <= 360, "Angle out of range");

        var scaled = linearGradientFill.Scaled.Nullable();

        // When the scaled attribute is absent, the fill scales with the shape, matching the
        // single-argument constructor.
        Scaled = scaled ?? true;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LinearGradientFillImport" /> class using the specified values.
    /// </summary>
    private LinearGradientFillImport(
        bool rotateWithShape,
        RelativeRectangleImport? tileRectangle,
        IReadOnlyList<GradientStopImport> gradientStops,
        float angle,
        bool scaled)
        : base(rotateWithShape, tileRectangle, gradientStops)
    {
        Angle = angle;
        Scaled = scaled;
    }
    
    /// <inheritdoc />
    public override FillImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        // Returning the same instance when nothing needs replacing avoids copying the stops; the
        // null check below is therefore skipped in that case.
        if (!HasColorPlaceholder)
        {
            return this;
        }

        if (replaceColorImport is null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }

        var gradientStops = GradientStopImport.ReplaceColorPlaceholder(GradientStops, replaceColorImport);

        // A new instance is built so the original fill is left unchanged; angle and scaling carry
        // over as they are.
        return new LinearGradientFillImport(RotateWithShape, TileRectangle, gradientStops, Angle, Scaled);
    }
    
    /// <inheritdoc />
    public override FillImport BlendAsTop(
        ColorMapImport colorMapImport,
        ISlideBase slideBase,
        ColorImport? bottomColorImport)
    {
        // With no colour beneath, there is nothing to blend over, so the fill is returned as it
        // is.
        if (bottomColorImport is null)
        {
            return this;
        }

        var gradientStops = GradientStopImport.Blended(
            colorMapImport,
            slideBase,
            GradientStops,
            bottomColorImport);

        // Only the stops change when blending; rotation, tile rectangle, angle and scaling are
        // kept.
        return new LinearGradientFillImport(RotateWithShape, TileRectangle, gradientStops, Angle, Scaled);
    }
}
