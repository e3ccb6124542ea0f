using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Zaldaren.Enums;
using SchemeColorValues = ElbeLia.Import.PowerPoint.OpenXml.SchemeColorValues;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// The colour mapping of a master (p:clrMap) or of a slide or layout override
/// (a:overrideClrMapping): which theme slot bg1, tx1, bg2 and tx2 stand for. Every other scheme
/// colour names its slot directly.
/// </summary>
internal sealed class ColorMapImport
{
    private ThemeColorType Background1 { get; }
    private ThemeColorType Text1 { get; }
    private ThemeColorType Background2 { get; }
    private ThemeColorType Text2 { get; }

    public ColorMapImport(DocumentFormat.OpenXml.Presentation.ColorMap colorMap)
        : this(colorMap?.Background1, colorMap?.Text1, colorMap?.Background2, colorMap?.Text2)
    {
    }

    public ColorMapImport(OverrideColorMapping overrideColorMapping)
        : this(overrideColorMapping?.Background1, overrideColorMapping?.Text1, overrideColorMapping?.Background2, overrideColorMapping?.Text2)
    {
    }

    private ColorMapImport(EnumValue<ColorSchemeIndexValues> background1, EnumValue<ColorSchemeIndexValues> text1, EnumValue<ColorSchemeIndexValues> background2, EnumValue<ColorSchemeIndexValues> text2)
    {
        // An attribute left out keeps the default mapping of its slot.
        Background1 = TypeFromIndex(background1) ?? DefaultTypeFromValue(SchemeColorValues.Background1);
        Text1 = TypeFromIndex(text1) ?? DefaultTypeFromValue(SchemeColorValues.Text1);
        Background2 = TypeFromIndex(background2) ?? DefaultTypeFromValue(SchemeColorValues.Background2);
        Text2 = TypeFromIndex(text2) ?? DefaultTypeFromValue(SchemeColorValues.Text2);
    }

    public ThemeColorType TypeFromValue(SchemeColorValues schemeColorValue)
    {
        switch (schemeColorValue)
        {
            case SchemeColorValues.Background1:
                return Background1;
            case SchemeColorValues.Text1:
                return Text1;
            case SchemeColorValues.Background2:
                return Background2;
            case SchemeColorValues.Text2:
                return Text2;
            default:
                return DefaultTypeFromValue(schemeColorValue);
        }
    }

    /// <summary>
    /// The usual mapping: light backgrounds, dark text. phClr has no slot and gives None.
    /// </summary>
    public static ThemeColorType DefaultTypeFromValue(SchemeColorValues schemeColorValue)
    {
        switch (schemeColorValue)
        {
            case SchemeColorValues.Background1:
            case SchemeColorValues.Light1:
                return ThemeColorType.Light1;
            case SchemeColorValues.Text1:
            case SchemeColorValues.Dark1:
                return ThemeColorType.Dark1;
            case SchemeColorValues.Background2:
            case SchemeColorValues.Light2:
                return ThemeColorType.Light2;
            case SchemeColorValues.Text2:
            case SchemeColorValues.Dark2:
                return ThemeColorType.Dark2;
            case SchemeColorValues.Accent1:
                return ThemeColorType.Accent1;
            case SchemeColorValues.Accent2:
                return ThemeColorType.Accent2;
            case SchemeColorValues.Accent3:
                return ThemeColorType.Accent3;
            case SchemeColorValues.Accent4:
                return ThemeColorType.Accent4;
            case SchemeColorValues.Accent5:
                return ThemeColorType.Accent5;
            case SchemeColorValues.Accent6:
                return ThemeColorType.Accent6;
            case SchemeColorValues.Hyperlink:
                return ThemeColorType.Hyperlink;
            case SchemeColorValues.FollowedHyperlink:
                return ThemeColorType.FollowedHyperlink;
            default:
                return ThemeColorType.None;
        }
    }

    private static ThemeColorType? TypeFromIndex(EnumValue<ColorSchemeIndexValues> index)
    {
        if (index == null || !index.HasValue)
        {
            return null;
        }

        switch (index.Value)
        {
            case ColorSchemeIndexValues.Dark1:
                return ThemeColorType.Dark1;
            case ColorSchemeIndexValues.Light1:
                return ThemeColorType.Light1;
            case ColorSchemeIndexValues.Dark2:
                return ThemeColorType.Dark2;
            case ColorSchemeIndexValues.Light2:
                return ThemeColorType.Light2;
            case ColorSchemeIndexValues.Accent1:
                return ThemeColorType.Accent1;
            case ColorSchemeIndexValues.Accent2:
                return ThemeColorType.Accent2;
            case ColorSchemeIndexValues.Accent3:
                return ThemeColorType.Accent3;
            case ColorSchemeIndexValues.Accent4:
                return ThemeColorType.Accent4;
            case ColorSchemeIndexValues.Accent5:
                return ThemeColorType.Accent5;
            case ColorSchemeIndexValues.Accent6:
                return ThemeColorType.Accent6;
            case ColorSchemeIndexValues.Hyperlink:
                return ThemeColorType.Hyperlink;
            case ColorSchemeIndexValues.FollowedHyperlink:
                return ThemeColorType.FollowedHyperlink;
            default:
                return null;
        }
    }
}
