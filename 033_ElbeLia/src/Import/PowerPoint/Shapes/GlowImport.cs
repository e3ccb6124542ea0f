/*
 * Reads a DrawingML glow into a color, a radius in points and a spread bucket, and maps radius
 * plus accent color onto a preset GlowType. Radii under 1 point count as no glow. ToGlowType needs
 * the color map to resolve scheme colors to theme colors, and any color that is not an accent
 * gives Default. Placeholder replacement returns a new instance with the same radius and spread.
 */
using System;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using A = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes;

internal class GlowImport
{
    public static GlowImport None()
    {
        // A zero radius and zero spread make IsNone true.
        return new GlowImport(new FallbackColorImport(), 0, 0);
    }

    public ColorImport ColorImport { get; }
    private float Radius { get; }
    public int GlowSpread { get; }

    /// <summary>
    /// Spread is 0 whenever the radius is under 1 point, so a 0.5-point glow also counts as none.
    /// </summary>
    public bool IsNone => Radius == 0 || GlowSpread == 0;

    public GlowType ToGlowType(ColorMapImport colorMapImport)
    {
        var themeColorType = ColorImport is SchemeColorImport schemeColorImport
            ? schemeColorImport.ThemeColorType(colorMapImport)
            : ThemeColorType.None;
        return GlowTypeFromRadiusAndThemeColorType(Radius, themeColorType);
    }

    public GlowImport(Glow glow)
    {
        // A glow without a color child gets a FallbackColorImport, so this constructor never
        // leaves ColorImport null. A null glow gives radius 0.
        ColorImport = ColorImport.FromAnyChild(glow) ?? new FallbackColorImport();
        Radius = OpenXmlTypes.PointsFromEmus(glow?.Radius) ?? 0;
        GlowSpread = GlowSpreadFromRadius(Radius);
    }

    private GlowImport(ColorImport colorImport, float radius, int glowSpread)
    {
        ColorImport = colorImport;
        Radius = radius;
        GlowSpread = glowSpread;
    }

    /// <summary>
    /// Uses the same radius bands as GlowSpreadFromRadius. For example, a 10-point radius with
    /// Accent2 gives Accent2_11px.
    /// </summary>
    private static GlowType GlowTypeFromRadiusAndThemeColorType(float radius, ThemeColorType themeColorType)
    {
        if (radius < 1)
            return GlowType.None;

        switch (themeColorType)
        {
        case ThemeColorType.Accent1:
            if (radius < 9)
                return GlowType.Accent1_7px;
            return radius switch
            {
                < 13 => GlowType.Accent1_11px,
                < 19.5f => GlowType.Accent1_15px,
                _ => GlowType.Accent1_24px
            };
        case ThemeColorType.Accent2:
            if (radius < 9)
                return GlowType.Accent2_7px;
            return radius switch
            {
                < 13 => GlowType.Accent2_11px,
                < 19.5f => GlowType.Accent2_15px,
                _ => GlowType.Accent2_24px
            };
        case ThemeColorType.Accent3:
            if (radius < 9)
                return GlowType.Accent3_7px;
            return radius switch
            {
                < 13 => GlowType.Accent3_11px,
                < 19.5f => GlowType.Accent3_15px,
                _ => GlowType.Accent3_24px
            };
        case ThemeColorType.Accent4:
            if (radius < 9)
                return GlowType.Accent4_7px;
            return radius switch
            {
                < 13 => GlowType.Accent4_11px,
                < 19.5f => GlowType.Accent4_15px,
                _ => GlowType.Accent4_24px
            };
        case ThemeColorType.Accent5:
            if (radius < 9)
                return GlowType.Accent5_7px;
            return radius switch
            {
                < 13 => GlowType.Accent5_11px,
                < 19.5f => GlowType.Accent5_15px,
                _ => GlowType.Accent5_24px
            };
        case ThemeColorType.Accent6:
            if (radius < 9)
                return GlowType.Accent6_7px;
            return radius switch
            {
                < 13 => GlowType.Accent6_11px,
                < 19.5f => GlowType.Accent6_15px,
                _ => GlowType.Accent6_24px
            };
        // Non-accent scheme colors and non-scheme colors give Default for any radius of 1 or more.
        default:
            return GlowType.Default;
        }
    }

    private static int GlowSpreadFromRadius(float radius)
    {
        if (radius < 1)
            return 0;

        // For example, a radius of 20 points falls past 19.5 and gives a spread of 24.
        return radius switch
        {
            < 9 => 7,
            < 13 => 11,
            < 19.5f => 15,
            _ => 24
        };
    }
    
    public bool HasColorPlaceholder => ColorImport.IsColorPlaceholder;
    
    public GlowImport ReplaceColorPlaceholder(ColorImport replaceColorImport)
    {
        if (replaceColorImport == null)
        {
            throw new ArgumentNullException(nameof(replaceColorImport));
        }

        return HasColorPlaceholder
            ? new GlowImport(ColorImport.ReplacePlaceholder(replaceColorImport), Radius, GlowSpread)
            : this;
    }
}
