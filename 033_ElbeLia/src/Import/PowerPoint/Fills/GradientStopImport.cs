/*
 * Represents one gradient stop as an integer position and a colour import. `FromGradientStopList`
 * builds the stops and sorts them by position. The static helpers apply placeholder replacement or
 * blending to every stop. Stops are never modified: replacing or blending produces new stop
 * instances or returns the original ones.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using GradientStop = DocumentFormat.OpenXml.Drawing.GradientStop;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Fills;

internal sealed class GradientStopImport
{
    /// <summary>
    /// Orders stops by ascending position. `List.Sort` is not stable, so stops that share a
    /// position may come out in either order.
    /// </summary>
    private static int Compare(GradientStopImport leftStop, GradientStopImport rightStop)
    {
        if (leftStop.Position < rightStop.Position)
        {
            return -1;
        }
        if (leftStop.Position > rightStop.Position)
        {
            return 1;
        }
        return 0;
    }

    public static List<GradientStopImport> FromGradientStopList(GradientStopList stopList)
    {
        var gradientStopImports = new List<GradientStopImport>();
        // A null stop list yields an empty list rather than null.
        if (stopList is not null)
        {
            foreach (GradientStop stop in stopList.Elements<GradientStop>())
            {
                gradientStopImports.Add(new GradientStopImport(stop));
            }
        }
        gradientStopImports.Sort(Compare);
        return gradientStopImports;
    }

    public static bool HaveColorPlaceholder(IReadOnlyList<GradientStopImport> gradientStopImports)
    {
        return gradientStopImports.Any(stop => stop.HasColorPlaceholder);
    }

    public static List<GradientStopImport> ReplaceColorPlaceholder(IReadOnlyList<GradientStopImport> gradientStopImports, ColorImport replaceColorImport)
    {
        return gradientStopImports.Select(stop => stop.ReplaceColorPlaceholder(replaceColorImport)).ToList();
    }

    public static IReadOnlyList<GradientStopImport> Blended(ColorMapImport colorMapImport, ISlideBase slideBase, IReadOnlyList<GradientStopImport> gradientStopImports, ColorImport bottomColorImport)
    {
        // A null bottom colour returns the same list instance, not a copy.
        if (bottomColorImport is null) return gradientStopImports;
        return gradientStopImports.Select(stop => stop.BlendAsTop(colorMapImport, slideBase, bottomColorImport)).ToList();
    }

    public int Position { get; }
    public ColorImport ColorImport { get; }
    public bool HasColorPlaceholder => ColorImport.IsColorPlaceholder;

    private GradientStopImport(GradientStop stop)
    {
        if (stop == null)
        {
            throw new ArgumentNullException("stop");
        }

        // The position fraction is multiplied by 100 and rounded, so 0.456 gives 46. `Math.Round`
        // rounds halves to even, so 0.125 gives 12. A missing position defaults to 0.5, which
        // gives 50.
        float pointFraction = stop.Position.FloatFromPowerPointPercentage().GetValueOrDefault(0.5f);
        Position = (int)Math.Round(pointFraction * 100);
        ColorImport = ColorImport.FromGradientStop(stop);
    }

    private GradientStopImport(int position, ColorImport colorImport)
    {
        Position = position;
        ColorImport = colorImport ?? throw new ArgumentNullException("colorImport");
    }

    public GradientStopImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        if (replaceColorImport == null)
        {
            throw new ArgumentNullException("replaceColorImport");
        }
        // A stop whose colour is not a placeholder is returned as the same instance.
        if (ColorImport.IsColorPlaceholder)
        {
            var replacedColorInport = ColorImport.ReplacePlaceholder(replaceColorImport);
            return new GradientStopImport(Position, replacedColorInport);
        }
        return this;
    }

    public GradientStopImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport)
    {
        // When a bottom colour is given, a new stop is always created, even if the blended colour
        // ends up equal to the original.
        if (bottomColorImport is null) return this;
        var resultColorImport = ColorImport.BlendAsTop(colorMapImport, slideBase, bottomColorImport);
        return new GradientStopImport(Position, resultColorImport);
    }
}
