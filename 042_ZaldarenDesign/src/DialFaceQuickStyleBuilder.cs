/*
 * Builds the quick styles for dial faces and dial pins: eighteen styles, one face style and one
 * pin style for each of nine theme color types. A fixed table maps each style Guid to its
 * arguments, and BuildQuickStyles turns every table entry into a style with BuildQuickStyle and
 * adds it to the caller's collection. BuildQuickStyle resolves the fore and fill colors through
 * the injected IThemeColorLookup, with special handling for Light1 and Custom1. It then sets the
 * name, the solid fill, the gradient overlay from SetFaceGradientOverlayFill, an outline for faces
 * only, and an inset shadow. The Custom1 fill reads DialPointerQuickStyleBuilder.Custom1Color, so
 * face and pointer styles share that constant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design;

public sealed class DialFaceQuickStyleBuilder : IQuickStyleBuilder
{
    // Background (face) styles
    public static readonly Guid DialFaceStyleBackgroundDark1 = new("{D2EB9249-F5FF-88c7-842B-1DFFF30D7866}");
    /// <summary>
    /// Face styles, one per theme color type; each Guid is a key in definedStyles, so all eighteen
    /// must be distinct, or the dictionary initializer throws when the builder is constructed.
    /// </summary>
    public static readonly Guid DialFaceStyleBackgroundLight1 = new("{D2EB9249-F5FF-88c7-842B-1DFFF30D7867}");
    public static readonly Guid DialFaceStyleBackgroundAccent1 = new("{D12EB40B-96C2-8e97-B175-E7FDDD5CC886}");
    public static readonly Guid DialFaceStyleBackgroundAccent2 = new("{DD156019-CC4F-86c7-B9F6-E087712B9AAA}");
    public static readonly Guid DialFaceStyleBackgroundAccent3 = new("{D3943F53-C73B-8550-AA4D-AE11BB33F3AD}");
    public static readonly Guid DialFaceStyleBackgroundAccent4 = new("{DF63E2FF-1EB8-8bae-9C16-8966CFF395AB}");
    public static readonly Guid DialFaceStyleBackgroundAccent5 = new("{DECA7CED-7F32-8b39-BAB5-1563A2786C94}");
    public static readonly Guid DialFaceStyleBackgroundAccent6 = new("{D9DEFF75-3778-846a-8BB0-94C1625825B2}");
    public static readonly Guid DialFaceStyleBackgroundCustom1 = new("{D9DEFF75-3778-846a-8BB0-94C1625825B3}");
    // Foreground (pin) styles
    public static readonly Guid DialFaceStyleForegroundDark1 = new("{D7545663-A5B3-8535-89D9-1F9E3D3C3B9E}");
    /// <summary>
    /// Pin styles, one per theme color type, paired with the face Guids above through the same
    /// color types in definedStyles.
    /// </summary>
    public static readonly Guid DialFaceStyleForegroundLight1 = new("{D7545663-A5B3-8535-89D9-1F9E3D3C3B9F}");
    public static readonly Guid DialFaceStyleForegroundAccent1 = new("{D0FFD100-0246-88f9-999C-91BF020BB5C2}");
    public static readonly Guid DialFaceStyleForegroundAccent2 = new("{D61E9AA2-B5E7-84e0-81BF-9C3B7B0D1D5E}");
    public static readonly Guid DialFaceStyleForegroundAccent3 = new("{DD7846A5-B43F-8d9b-975D-2088D675915D}");
    public static readonly Guid DialFaceStyleForegroundAccent4 = new("{D7D8DA34-BD91-83f4-9286-868AC4BF1B55}");
    public static readonly Guid DialFaceStyleForegroundAccent5 = new("{DA4BF53A-8E9B-8f47-917B-12EA9F3529D9}");
    public static readonly Guid DialFaceStyleForegroundAccent6 = new("{D4A3F7D3-0C30-8d43-8191-048F51A81AC7}");
    public static readonly Guid DialFaceStyleForegroundCustom1 = new("{D4A3F7D3-0C30-8d43-8191-048F51A81AC8}");

    /// <summary>
    /// The only source of colors for the styles; it is stored from the constructor without a null
    /// check.
    /// </summary>
    private readonly IThemeColorLookup themeColorLookup;

    /// <summary>
    /// Replaces the fill color of the Light1 styles, so a light face or pin is not filled with the
    /// Light1 theme color itself.
    /// </summary>
    private static readonly System.Drawing.Color Light1OverrideColor = Color.FromArgb(132, 132, 133);
    /// <summary>
    /// The two stops of the overlay gradient written by SetFaceGradientOverlayFill, at positions 0
    /// and 100.
    /// </summary>
    private static readonly System.Drawing.Color GradientOverlayColorStop1 = Color.FromArgb(252, 252, 252);
    private static readonly System.Drawing.Color GradientOverlayColorStop2 = Color.FromArgb(172, 173, 174);
        
    /// <summary>
    /// Lists the Guids in definedStyles, the same set that BuildQuickStyles produces.
    /// </summary>
    public IEnumerable<Guid> StyleGuids => definedStyles.Keys;

    /// <summary>
    /// Eighteen entries: nine DialFace and nine DialPin, all using the Round resource as the style
    /// name. The QuickStyleType in each entry decides the "Face" or "Pin" part of the name and
    /// whether the style gets an outline.
    /// </summary>
    private readonly IReadOnlyDictionary<Guid, DialFaceQuickStyleBuilderArgs> definedStyles = new Dictionary<Guid, DialFaceQuickStyleBuilderArgs>
    {
        {DialFaceStyleBackgroundDark1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Dark1, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundLight1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Light1, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent1, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent2, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent2, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent3, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent3, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent4, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent4, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent5, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent5, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundAccent6, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent6, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleBackgroundCustom1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Custom1, QuickStyleType.DialFace,Properties.Resources.Round)},
        {DialFaceStyleForegroundDark1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Dark1, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundLight1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Light1, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent1, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent2, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent2, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent3, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent3, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent4, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent4, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent5, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent5, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundAccent6, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Accent6, QuickStyleType.DialPin,Properties.Resources.Round)},
        {DialFaceStyleForegroundCustom1, new DialFaceQuickStyleBuilderArgs(ThemeColorType.Custom1, QuickStyleType.DialPin,Properties.Resources.Round)},
    };

    public DialFaceQuickStyleBuilder(IThemeColorLookup themeColorLookup)
    {
        this.themeColorLookup = themeColorLookup;
    }

    /// <summary>
    /// Each call creates new style objects for all eighteen entries and adds them to the
    /// collection, in the dictionary's enumeration order.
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
    /// Given Accent3, the fore color is Light1 and the fill is Accent3. Given Light1, the fore
    /// color becomes Dark1 and the fill becomes Light1OverrideColor. Given Custom1, the fore color
    /// stays Light1 and the fill is the fixed Custom1Color.
    /// </summary>
    internal IQuickStyle BuildQuickStyle(Guid styleGuid, DialFaceQuickStyleBuilderArgs args)
    {
        // The localized color name is the third argument of the style name.
        var localizedColorTypeName = CommonUtils.GetLocalizedDescription(args.ThemeColorType);
        // By default the fore color is Light1 and the fill is the style's own theme color; the
        // branches below replace one or both.
        var successiveLightThemeColor = themeColorLookup.FromThemeColorType(ThemeColorType.Light1);
        var successiveDarkThemeColor = themeColorLookup.FromThemeColorType(args.ThemeColorType);

        // For light theme, drop down one level with opposing dark theme color
        if (args.ThemeColorType == ThemeColorType.Light1)
        {
            // Case Light1. Drop down to Dark1.
            successiveLightThemeColor = themeColorLookup.FromThemeColorType(ThemeColorType.Dark1);
            // Then redefine the darker style with the pre-defined specific light1 color.
            successiveDarkThemeColor = themeColorLookup.FromSystemColor(Light1OverrideColor); ;
        }
        else if (args.ThemeColorType == ThemeColorType.Custom1)
        {
            // Uses the pointer builder's fixed color so that Custom1 faces and pins get the same
            // fill as Custom1 pointers.
            successiveDarkThemeColor = themeColorLookup.FromSystemColor(DialPointerQuickStyleBuilder.Custom1Color); ;
        }

        var quickStyle = QuickStyles.CreateQuickStyle(styleGuid);
        quickStyle.StyleType = args.QuickStyleType;
        // Picks the first argument of the name from the style type: DialFace gives the Face
        // resource, and any other type gives Pin.
        var type = (args.QuickStyleType == QuickStyleType.DialFace ? Zaldaren.Design.Properties.Resources.Face : Zaldaren.Design.Properties.Resources.Pin);
        quickStyle.Name = string.Format(Properties.Resources.QuickStyleXStyleXX, type, args.StyleName, localizedColorTypeName);

        // The fore color is the Light1 color, or Dark1 for Light1 styles, set in the branch above.
        quickStyle.ForeColor = successiveLightThemeColor;
        ((IAppearance)quickStyle).SolidFill.Color = successiveDarkThemeColor;
        // Adds the overlay gradient on top of the solid fill just set; this happens for both faces
        // and pins.
        SetFaceGradientOverlayFill(quickStyle);

        quickStyle.ColorSchemeOverride = ThemeColorScheme.Dark;
        ((IAppearance)quickStyle).LineStyle.LineWidth = 1f;

        // Only faces get an outline; pins take the else branch and draw no line.
        if (args.QuickStyleType == QuickStyleType.DialFace)
        {
            // Sets the solid line color first, then switches the appearance to a gradient line
            // whose two stops, at 0 and 100, both carry the fill color. The style is then passed
            // to DialFaceGradientLineAppearanceBuilder.SetGradientLineStops, and rotation of the
            // line gradient with the shape is turned off.
            quickStyle.LineType = LineType.Solid;
            ((IAppearance)quickStyle).SolidLine.Color = successiveDarkThemeColor;
            ((IAppearance)quickStyle).LineType = LineType.Gradient;
            ((IAppearance)quickStyle).GradientLine.AddStop(0, successiveDarkThemeColor);
            ((IAppearance)quickStyle).GradientLine.AddStop(100, successiveDarkThemeColor);
            DialFaceGradientLineAppearanceBuilder.SetGradientLineStops(quickStyle);
            ((IAppearance)quickStyle).GradientLine.RotateWithShape = false;
        }
        else
        {
            quickStyle.LineType = LineType.None;
        }

        // Faces and pins both get the same inset shadow.
        quickStyle.Shadow.Preset = ShadowPreset.InsideDiagonalTopLeft;
        // Alpha 153 of 255 on black gives a shadow at 60% opacity.
        quickStyle.Shadow.Color = this.themeColorLookup.FromSystemColor(Color.FromArgb((int)Math.Round(153d), Color.Black));
        quickStyle.Shadow.Size = 100f;
        quickStyle.Shadow.Blur = 4f;
        quickStyle.Shadow.Angle = 45f;
        quickStyle.Shadow.Distance = 2f;

        return quickStyle;
    }

    /// <summary>
    /// Define a linear gradient overlay from a light grey stop (252) to a darker grey stop (172)
    /// </summary>
    /// <param name="appearance">The appearance receiving the overlay fill.</param>
    public void SetFaceGradientOverlayFill(IAppearance appearance)
    {
        // BuildQuickStyle calls this for every face and pin. It uses a Darken blend at full alpha
        // and scale 1, while the pointer styles use alpha 0.25 and scale 1.5.
        appearance.OverlayFillType = FillType.Gradient;
        appearance.GradientOverlayFill.BlendMode = BlendMode.Darken;
        ((IGradient)appearance.GradientOverlayFill).Type = GradientType.Linear;
        // Scale 1, alpha 1 and no vertical adjustment apply the overlay at full strength.
        appearance.GradientOverlayFill.Scale = 1f;
        appearance.GradientOverlayFill.Alpha = 1f;
        appearance.GradientOverlayFill.AdjustY = 0;

        ((IGradient)appearance.GradientOverlayFill).SetStops((0, themeColorLookup.FromSystemColor(GradientOverlayColorStop1)), (100, themeColorLookup.FromSystemColor(GradientOverlayColorStop2)));
        ((IGradient)appearance.GradientOverlayFill).RotateWithShape = false;
    }
}
