/*
 * When a dial face has a solid fill and a gradient line, recolours the first two gradient stops
 * from the fill colour, each with its own luminance modulation, so the line's colours follow the
 * face.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design;

public static class DialFaceGradientLineAppearanceBuilder
{

    private const int GradientStop1LuminanceModulation = 175000;
    private const int GradientStop2LuminanceModulation = 90000;
        

    public static void SetGradientLineStops(IAppearance faceAppearance)
    {
        if (!DialFaceHasGradientBorder(faceAppearance))
        {
            return;
        }

        var stop1LineAppearance = ThemeColor.FromColor(faceAppearance.SolidFill.Color);
        var stop2LineAppearance = ThemeColor.FromColor(faceAppearance.SolidFill.Color);
        stop1LineAppearance.AddElementWithValue("lumMod", GradientStop1LuminanceModulation);
        stop2LineAppearance.AddElementWithValue("lumMod", GradientStop2LuminanceModulation);
            
        // The read-only wrapper still returns the appearance's own stop objects, so setting Color
        // changes them; a line with fewer than two stops makes the indexing throw.
        var stops  = faceAppearance.GradientLine.Stops.AsReadOnly();
        stops[0].Color = stop1LineAppearance;
        stops[1].Color = stop2LineAppearance;
    }

    private static bool DialFaceHasGradientBorder(IAppearance faceAppearance)
    {
        return faceAppearance.FillType == FillType.Solid &&
               faceAppearance.LineType == LineType.Gradient;
    }
}
