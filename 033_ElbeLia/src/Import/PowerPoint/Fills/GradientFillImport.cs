/*
 * Builds the abstract base for imported gradient fills and picks the concrete kind.
 * `FromGradientFill` inspects the element's children. A linear child, or no path child at all,
 * gives a linear gradient. A path child gives a radial, rectangular or shape gradient according to
 * its shade value. The base constructor reads the stops sorted by position, the rotate flag and
 * the tile rectangle, while subclasses supply the type, angle and centre point.
 * `PositionsAndThemeColors` feeds the stops to `FillHelper`, and `WidestColorImport` reduces a
 * gradient to the colour that covers the most of it.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;

namespace ElbeLia.Import.PowerPoint.Fills;

internal abstract class GradientFillImport : FillImport
{
    public static GradientFillImport FromGradientFill(GradientFill gradientFill)
    {
        if (gradientFill == null)
        {
            throw new ArgumentNullException("gradientFill");
        }
        // The linear child is checked first, so an element that holds both a linear and a path
        // child is treated as linear.
        var linearGradientFill = gradientFill.GetFirstChild<LinearGradientFill>();
        if (linearGradientFill is not null)
        {
            return new LinearGradientFillImport(gradientFill, linearGradientFill);
        }

        var pathGradientFill = gradientFill.GetFirstChild<PathGradientFill>();
        if (pathGradientFill is null)
        {
            // With neither child present, a linear gradient is built from the gradient element
            // alone.
            return new LinearGradientFillImport(gradientFill);
        }

        // A missing `Path` attribute, or a shade value not handled below, falls through to the
        // assertion and a null result.
        PathShadeValues? pathShade = pathGradientFill.Path?.Value;
        if (pathShade != null)
        {
            switch (pathShade.Value)
            {


                case PathShadeValues.Circle:
                    {
                        return new RadialGradientFillImport(gradientFill, pathGradientFill);
                    }
                case PathShadeValues.Rectangle:
                    {
                        return new RectangularGradientFillImport(gradientFill, pathGradientFill);
                    }
                case PathShadeValues.Shape:
                    {
                        return new ShapeGradientFillImport(gradientFill);
                    }
                default:
                    {
                        // Uncovered case unexpected by OpenXmlSdk
                        break;
                    }
            }
        }

        PowerPointImportLog.AssertFail("Unexpected Path.Value");
        return null;
    }

    public override FillType FillType => FillType.Gradient;
    public bool RotateWithShape { get; }
    public RelativeRectangleImport TileRectangle { get; }
    public IReadOnlyList<GradientStopImport> GradientStops { get; }
    public override bool HasColorPlaceholder => GradientStopImport.HaveColorPlaceholder(GradientStops);


    public abstract GradientType GradientType { get; }
    public abstract int GradientAngle { get; }
    public abstract PointF GradientCenterPoint { get; }

    protected GradientFillImport(GradientFill gradientFill)
    {
        if (gradientFill == null)
        {
            throw new ArgumentNullException("gradientFill");
        }
        if (gradientFill.GradientStopList != null)
        {
            GradientStops = GradientStopImport.FromGradientStopList(gradientFill.GradientStopList);
        }
        else
        {
            GradientStops = Array.Empty<GradientStopImport>();
        }
        // A missing `rotWithShape` attribute reads as false.
        RotateWithShape = gradientFill.RotateWithShape.Nullable().GetValueOrDefault();
        var tileRectangle = gradientFill.GetFirstChild<DocumentFormat.OpenXml.Drawing.TileRectangle>();
        // The rectangle import is created even when the element has no tile rectangle child, so
        // `TileRectangle` is never null.
        TileRectangle = new RelativeRectangleImport(tileRectangle);
    }

    /// <summary>
    /// Used to build derived gradients, such as blended or placeholder-replaced ones, from values
    /// that have already been imported; both references must be non-null.
    /// </summary>
    protected GradientFillImport(bool rotateWithShape, RelativeRectangleImport tileRectangle, IReadOnlyList<GradientStopImport> gradientStops)
    {
        RotateWithShape = rotateWithShape;
        TileRectangle = tileRectangle ?? throw new ArgumentNullException("tileRectangle");
        GradientStops = gradientStops ?? throw new ArgumentNullException("gradientStops");
    }

    /// <summary>
    /// Returns one pair per stop, in stop order, pairing the integer position (0 to 100) with the
    /// stop colour resolved through the colour map.
    /// </summary>
    public List<(int, ThemeColor)> PositionsAndThemeColors(ColorMapImport colorMapImport, ISlide slide)
    {
        var positionsAndThemeColors = new List<(int, ThemeColor)>();
        foreach (GradientStopImport gradientStopImport in GradientStops)
        {
            ThemeColor themeColor = gradientStopImport.ColorImport.ToThemeColor(colorMapImport);
            positionsAndThemeColors.Add((gradientStopImport.Position, themeColor));
        }
        return positionsAndThemeColors;
    }

    /// <summary>
    /// The stop width is compared with a strict greater-than, so on a tie the earlier stop is kept.
    /// An empty stop list gives null.
    /// </summary>
    public ColorImport WidestColorImport()
    {
        if (GradientStops == null || GradientStops.Count < 1)
        {
            return null;
        }
        GradientStopImport widestGradientStop = GradientStops[0];
        float widestWidth = GradientStopWidth(0);
        for (int i = 1; i < GradientStops.Count; i++)
        {
            float stopWidth = GradientStopWidth(i);
            if (stopWidth > widestWidth)
            {
                widestGradientStop = GradientStops[i];
                widestWidth = stopWidth;
            }
        }
        return widestGradientStop.ColorImport;
    }

    private float GradientStopWidth(int stopIndex)
    {
        if (GradientStops == null || stopIndex < 0 || stopIndex >= GradientStops.Count)
        {
            throw new ArgumentException("Cannot get stop width");
        }
        // A stop covers the range from the midpoint with its left neighbour to the midpoint with
        // its right neighbour, with the first and last stops reaching out to 0 and 100. For stops
        // at 0, 40 and 100, the widths are 20 (0 to 20), 50 (20 to 70) and 30 (70 to 100).
        float stopWidthMin = (stopIndex == 0) ? 0f : ((GradientStops[stopIndex - 1].Position + GradientStops[stopIndex].Position) / 2f);
        float stopWidthMax = ((stopIndex == GradientStops.Count - 1) ? 100f : ((GradientStops[stopIndex].Position + GradientStops[stopIndex + 1].Position) / 2f));
        return stopWidthMax - stopWidthMin;
    }
}
