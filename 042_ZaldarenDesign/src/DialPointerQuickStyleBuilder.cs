/*
 * Builds the quick styles for dial pointers: twenty-seven styles, made from style names "1", "2"
 * and "3" crossed with nine theme color types. Styles 1 and 2 are DialPointerWithFace with a
 * shadow, and style 3 is DialPointerWithPin without one. BuildQuickStyles feeds each table entry
 * to BuildQuickStyle and adds the result to the collection. BuildQuickStyle adjusts the theme
 * color by color type, then sets a solid fill, a translucent linear overlay gradient, no outline
 * and, when the arguments ask for one, a drop shadow. Custom1Color is internal and is also read by
 * DialFaceQuickStyleBuilder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Quick Style Builder for Dial Shapes.
/// </summary>
public sealed class DialPointerQuickStyleBuilder : IQuickStyleBuilder
{
    /// <summary>
    /// Style 1 Guids. All twenty-seven Guids are keys in definedStyles, so they must be distinct,
    /// or the dictionary initializer throws when the builder is constructed.
    /// </summary>
    public static readonly Guid DialStyle1Dark1 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E1}");
    public static readonly Guid DialStyle1Light1 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E2}");
    public static readonly Guid DialStyle1Accent1 = new("{DC0F76CD-681E-4EF4-BCB5-3D233421C2E1}");
    public static readonly Guid DialStyle1Accent2 = new("{DC0F78CD-681E-4EF4-BCB5-3D133421C2E2}");
    public static readonly Guid DialStyle1Accent3 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E3}");
    public static readonly Guid DialStyle1Accent4 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E4}");
    public static readonly Guid DialStyle1Accent5 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E5}");
    public static readonly Guid DialStyle1Accent6 = new("{DC0F78CD-681E-4EF4-BCB5-3D233421C2E6}");
    public static readonly Guid DialStyle1Custom1 = new("{D10F78CD-681E-4EF4-BCB5-3D233421C2E1}");

    /// <summary>
    /// Style 2 Guids, one per theme color type.
    /// </summary>
    public static readonly Guid DialStyle2Dark1 = new("{DC0F78CD-681E-4EF4-ACB5-3D233421C2E1}");
    public static readonly Guid DialStyle2Light1 = new("{DC0F78CD-681E-4EF4-BBB5-3D233421C2E2}");
    public static readonly Guid DialStyle2Accent1 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E1}");
    public static readonly Guid DialStyle2Accent2 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E2}");
    public static readonly Guid DialStyle2Accent3 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E3}");
    public static readonly Guid DialStyle2Accent4 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E4}");
    public static readonly Guid DialStyle2Accent5 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E5}");
    public static readonly Guid DialStyle2Accent6 = new("{D20F78CD-681E-4EF4-BCB5-3D233421C2E6}");
    public static readonly Guid DialStyle2Custom1 = new("{D20F78CD-681E-4EF4-BCB5-3E233421C2E1}");

    /// <summary>
    /// Style 3 Guids, one per theme color type; these map to the pin variant.
    /// </summary>
    public static readonly Guid DialStyle3Dark1 = new("{DC0F79CD-681E-4EF4-BCB5-3D233421C2E1}");
    public static readonly Guid DialStyle3Light1 = new("{DC0F79CD-681E-4EF4-BCB5-3D233421C2E2}");
    public static readonly Guid DialStyle3Accent1 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E1}");
    public static readonly Guid DialStyle3Accent2 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E2}");
    public static readonly Guid DialStyle3Accent3 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E3}");
    public static readonly Guid DialStyle3Accent4 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E4}");
    public static readonly Guid DialStyle3Accent5 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E5}");
    public static readonly Guid DialStyle3Accent6 = new("{D30F79CD-681E-4EF4-BCB5-3D233421C2E6}");
    public static readonly Guid DialStyle3Custom1 = new("{D30F79CD-681E-4EF4-BCB5-3E233421C2E1}");

    /// <summary>
    /// The fixed fill for Custom1 styles, both here and in DialFaceQuickStyleBuilder, so changing
    /// it changes both builders.
    /// </summary>
    internal static readonly System.Drawing.Color Custom1Color = System.Drawing.Color.FromArgb(41, 135, 204);

    private static readonly System.Drawing.Color ShadowColor = Color.Black;
    private static readonly System.Drawing.Color GradientOverlayStop1Color = Color.FromArgb(228, 229, 230);
    private static readonly System.Drawing.Color GradientOverlayStop2Color = Color.FromArgb(197, 198, 199);

    /// <summary>
    /// Alpha 221 of 255 gives a black shadow at about 87% opacity.
    /// </summary>
    private const int ShadowColorAlpha = 221;
    private const float ShadowSize = 100f;
    private const float ShadowBlur = 4f;
    /// <summary>
    /// The shadow angle is 225 degrees, while the face builder's inset shadow uses 45.
    /// </summary>
    private const float ShadowAngle = 225f;
    private const float ShadowDistance = 1f;

    /// <summary>
    /// The overlay uses scale 1.5 at alpha 0.25, a weaker overlay than the face builder's scale 1
    /// at alpha 1.
    /// </summary>
    private const float GradientOverlayFillScale = 1.5f;
    private const float GradientOverlayFillAlpha = 0.25f;

    private readonly IThemeColorLookup themeColorLookup;

    /// <summary>
    /// Lists the Guids in definedStyles, the same set that BuildQuickStyles produces.
    /// </summary>
    public IEnumerable<Guid> StyleGuids => definedStyles.Keys;

    /// <summary>
    /// Twenty-seven entries: styles "1" and "2" use DialPointerWithFace with Shadow true, and style
    /// "3" uses DialPointerWithPin with Shadow false.
    /// </summary>
    private readonly IDictionary<Guid, DialQuickStyleBuilderArgs> definedStyles = new Dictionary<Guid, DialQuickStyleBuilderArgs>
    {
        {DialStyle1Dark1, new DialQuickStyleBuilderArgs(ThemeColorType.Dark1, QuickStyleType.DialPointerWithFace,"1",true)},
        {DialStyle1Light1, new DialQuickStyleBuilderArgs(ThemeColorType.Light1, QuickStyleType.DialPointerWithFace, "1", true)},
        {DialStyle1Accent1, new DialQuickStyleBuilderArgs(ThemeColorType.Accent1, QuickStyleType.DialPointerWithFace,"1",true)},
        {DialStyle1Accent2, new DialQuickStyleBuilderArgs(ThemeColorType.Accent2, QuickStyleType.DialPointerWithFace, "1", true)},
        {DialStyle1Accent3, new DialQuickStyleBuilderArgs(ThemeColorType.Accent3, QuickStyleType.DialPointerWithFace,"1",true)},
        {DialStyle1Accent4, new DialQuickStyleBuilderArgs(ThemeColorType.Accent4, QuickStyleType.DialPointerWithFace, "1", true)},
        {DialStyle1Accent5, new DialQuickStyleBuilderArgs(ThemeColorType.Accent5, QuickStyleType.DialPointerWithFace, "1", true)},
        {DialStyle1Accent6, new DialQuickStyleBuilderArgs(ThemeColorType.Accent6, QuickStyleType.DialPointerWithFace, "1", true)},
        {DialStyle1Custom1, new DialQuickStyleBuilderArgs(ThemeColorType.Custom1, QuickStyleType.DialPointerWithFace, "1", true)},

        {DialStyle2Dark1, new DialQuickStyleBuilderArgs(ThemeColorType.Dark1, QuickStyleType.DialPointerWithFace, "2", true)},
        {DialStyle2Light1, new DialQuickStyleBuilderArgs(ThemeColorType.Light1, QuickStyleType.DialPointerWithFace, "2", true)},
        {DialStyle2Accent1, new DialQuickStyleBuilderArgs(ThemeColorType.Accent1, QuickStyleType.DialPointerWithFace, "2", true)},
        {DialStyle2Accent2, new DialQuickStyleBuilderArgs(ThemeColorType.Accent2, QuickStyleType.DialPointerWithFace,"2",true)},
        {DialStyle2Accent3, new DialQuickStyleBuilderArgs(ThemeColorType.Accent3, QuickStyleType.DialPointerWithFace,"2",true)},
        {DialStyle2Accent4, new DialQuickStyleBuilderArgs(ThemeColorType.Accent4, QuickStyleType.DialPointerWithFace, "2", true)},
        {DialStyle2Accent5, new DialQuickStyleBuilderArgs(ThemeColorType.Accent5, QuickStyleType.DialPointerWithFace,"2",true)},
        {DialStyle2Accent6, new DialQuickStyleBuilderArgs(ThemeColorType.Accent6, QuickStyleType.DialPointerWithFace, "2", true)},
        {DialStyle2Custom1, new DialQuickStyleBuilderArgs(ThemeColorType.Custom1, QuickStyleType.DialPointerWithFace, "2", true)},

        {DialStyle3Dark1, new DialQuickStyleBuilderArgs(ThemeColorType.Dark1, QuickStyleType.DialPointerWithPin, "3", false)},
        {DialStyle3Light1, new DialQuickStyleBuilderArgs(ThemeColorType.Light1, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Accent1, new DialQuickStyleBuilderArgs(ThemeColorType.Accent1, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Accent2, new DialQuickStyleBuilderArgs(ThemeColorType.Accent2, QuickStyleType.DialPointerWithPin, "3", false)},
        {DialStyle3Accent3, new DialQuickStyleBuilderArgs(ThemeColorType.Accent3, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Accent4, new DialQuickStyleBuilderArgs(ThemeColorType.Accent4, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Accent5, new DialQuickStyleBuilderArgs(ThemeColorType.Accent5, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Accent6, new DialQuickStyleBuilderArgs(ThemeColorType.Accent6, QuickStyleType.DialPointerWithPin,"3",false)},
        {DialStyle3Custom1, new DialQuickStyleBuilderArgs(ThemeColorType.Custom1, QuickStyleType.DialPointerWithPin,"3",false)},
    };

    public DialPointerQuickStyleBuilder(IThemeColorLookup themeColorLookup)
    {
        this.themeColorLookup = themeColorLookup;
    }

    /// <summary>
    /// Each call creates new style objects for all entries and adds them to the collection, in the
    /// dictionary's enumeration order.
    /// </summary>
    public void BuildQuickStyles(QuickStyleCollection collection)
    {
        foreach (var definedStyle in definedStyles)
        {
            var quickStyle = BuildQuickStyle(definedStyle.Key, definedStyle.Value);

            collection.Add(quickStyle);
        }
    }

    /// <summary>
    /// Given Light1, the fill is Light1 with graduation 2 and the line color is Dark1. Given Dark1,
    /// the fill is Dark1 with graduation 4 and the line stays Light1. Given Custom1, the fill is
    /// Custom1Color. Accent colors keep the looked-up color as is.
    /// </summary>
    internal IQuickStyle BuildQuickStyle(Guid styleGuid, DialQuickStyleBuilderArgs builderArgs)
    {
        // The color name comes from the lookup here, while the face builder uses
        // CommonUtils.GetLocalizedDescription.
        var localizedColorTypeName = themeColorLookup.GetLocalizedColorName(builderArgs.ThemeColorType);
        var themeColor = themeColorLookup.FromThemeColorType(builderArgs.ThemeColorType);
        // Light1 is the default fore color; only the Light1 branch replaces it.
        var lineColor = themeColorLookup.FromThemeColorType(ThemeColorType.Light1);

        // For light theme colour, ensure the graduation colour is 2.
        if (builderArgs.ThemeColorType == ThemeColorType.Light1)
        {
            // Graduation is applied only to Light1 and Dark1 fills.
            themeColor.AddGraduation(2);

            // For light theme, drop down one level with opposing dark theme color
            lineColor = themeColorLookup.FromThemeColorType(ThemeColorType.Dark1);

        }
        else if (builderArgs.ThemeColorType == ThemeColorType.Dark1)
        {
            themeColor.AddGraduation(4);
        }
        else if (builderArgs.ThemeColorType == ThemeColorType.Custom1)
        {
            // Replaces the looked-up theme color entirely with the fixed RGB value.
            themeColor = themeColorLookup.FromSystemColor(Custom1Color);
        }

        var quickStyle = QuickStyles.CreateQuickStyle(styleGuid);
        quickStyle.StyleType = builderArgs.QuickStyleType;

        // The name has two arguments, the style number "1", "2" or "3" and the localized color
        // name; the face builder's name has three.
        quickStyle.Name = string.Format(Properties.Resources.QuickStyleDialXX, builderArgs.StyleName, localizedColorTypeName);

        // The fore color is Light1, or Dark1 for Light1 styles.
        quickStyle.ForeColor = lineColor;
        quickStyle.FillType = FillType.Solid;
        ((IAppearance)quickStyle).SolidFill.Color = themeColor;

        // These are the same overlay steps as
        // DialFaceQuickStyleBuilder.SetFaceGradientOverlayFill, written inline with this builder's
        // scale, alpha and stop colors.
        quickStyle.OverlayFillType = FillType.Gradient;
        quickStyle.GradientOverlayFill.BlendMode = BlendMode.Darken;
        ((IGradient)quickStyle.GradientOverlayFill).Type = GradientType.Linear;
        quickStyle.GradientOverlayFill.Scale = GradientOverlayFillScale;
        quickStyle.GradientOverlayFill.Alpha = GradientOverlayFillAlpha;
        quickStyle.GradientOverlayFill.AdjustY = 0;

        // The stops at 0 and 100 are two light greys.
        var colorWhite1 = themeColorLookup.FromSystemColor(GradientOverlayStop1Color);
        var colorWhite2 = themeColorLookup.FromSystemColor(GradientOverlayStop2Color);
        ((IGradient)quickStyle.GradientOverlayFill).SetStops((0, colorWhite1), (100, colorWhite2));

        quickStyle.ColorSchemeOverride = ThemeColorScheme.Dark;
        ((IAppearance)quickStyle).LineStyle.LineWidth = 1f;
        // No pointer style gets an outline, whatever its type.
        quickStyle.LineType = LineType.None;

        // Only styles 1 and 2 have Shadow set, so style 3 pointers are built without these shadow
        // settings.
        if (builderArgs.Shadow)
        {
            quickStyle.Shadow.Preset = ShadowPreset.OffsetDiagonalTopLeft;
            quickStyle.Shadow.Color = themeColorLookup.FromSystemColor(Color.FromArgb(ShadowColorAlpha, ShadowColor));
            quickStyle.Shadow.Size = ShadowSize;
            quickStyle.Shadow.Blur = ShadowBlur;
            quickStyle.Shadow.Angle = ShadowAngle;
            quickStyle.Shadow.Distance = ShadowDistance;
        }

        return quickStyle;
    }
}
