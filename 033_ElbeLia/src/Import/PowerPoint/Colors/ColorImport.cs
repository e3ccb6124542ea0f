using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Drawing;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Color = System.Drawing.Color;
using GradientStop = DocumentFormat.OpenXml.Drawing.GradientStop;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// A colour read from one DrawingML colour choice (srgbClr, scrgbClr, hslClr, prstClr, sysClr or
/// schemeClr). Its transforms (alpha, lumMod, tint ...) are kept, in document order, as theme colour
/// elements and applied when the colour becomes a <see cref="ThemeColor"/>.
/// </summary>
internal class ColorImport
{
    public Color BaseColor { get; protected set; }
    public IReadOnlyList<IThemeColorElement> Effects { get; }

    /// <summary>
    /// True for the phClr scheme colour, which a theme style reference replaces with its own colour.
    /// </summary>
    public bool IsColorPlaceholder { get; }

    protected ColorImport(OpenXmlElement colorElement)
    {
        if (colorElement == null)
        {
            throw new ArgumentNullException(nameof(colorElement));
        }

        Effects = colorElement.Elements()
            .Select(ThemeColor.CreateElement)
            .Where(element => element != null)
            .ToList();
        IsColorPlaceholder = colorElement is SchemeColor schemeColor && schemeColor.Val.Nullable() == DocumentFormat.OpenXml.Drawing.SchemeColorValues.PhColor;
    }

    /// <summary>
    /// The sepia duotone colour: RGB 217, 195, 165 with exactly a 50 tint and a 180 saturation
    /// modulation (one of them missing, or any other modifier, is no sepia).
    /// </summary>
    public bool IsSepia =>
        Effects.Count == 2 &&
        BaseColor.R == 217 && BaseColor.G == 195 && BaseColor.B == 165 &&
        Effects.OfType<ITint>().FirstOrDefault()?.Value == 50 &&
        Effects.OfType<ISaturationModulation>().FirstOrDefault()?.Value == 180;

    public ColorImport(Color baseColor, IReadOnlyList<IThemeColorElement> effects = null)
    {
        BaseColor = baseColor;
        Effects = effects ?? new List<IThemeColorElement>();
    }

    /// <summary>
    /// Gives the import of a colour choice element, or null when the element is no colour.
    /// </summary>
    public static ColorImport FromColorChoiceElement(OpenXmlElement element)
    {
        switch (element)
        {
            case SchemeColor schemeColor:
                return new SchemeColorImport(schemeColor);
            case SystemColor systemColor:
                return new SystemColorImport(systemColor);
            case PresetColor presetColor:
                return new PresetColorImport(presetColor);
            case RgbColorModelHex or RgbColorModelPercentage or HslColor:
                return new RgbColorImport(element);
            default:
                return null;
        }
    }

    /// <summary>
    /// The first child of the parent that is a colour choice, or null.
    /// </summary>
    public static ColorImport FromAnyChild(OpenXmlElement parentElement)
    {
        if (parentElement is null) return null;
        foreach (var childElement in parentElement.Elements())
        {
            var colorImport = FromColorChoiceElement(childElement);
            if (colorImport is not null)
            {
                return colorImport;
            }
        }
        return null;
    }

    /// <summary>
    /// A stop without a colour gets the fallback colour, so every stop has one.
    /// </summary>
    public static ColorImport FromGradientStop(GradientStop stop)
    {
        return FromAnyChild(stop) ?? new FallbackColorImport();
    }

    /// <summary>
    /// The colour without its transforms; null where it can't be known yet (an unreplaced
    /// placeholder).
    /// </summary>
    protected virtual ThemeColor? ToBaseThemeColor(ColorMapImport colorMapImport)
    {
        return ThemeColor.FromColor(BaseColor);
    }

    public ThemeColor ToThemeColor(ColorMapImport colorMapImport)
    {
        // An unreplaced placeholder has no colour of its own; it is drawn black.
        var themeColor = ToBaseThemeColor(colorMapImport) ?? ThemeColor.FromColor(Color.Black);
        var result = ThemeColor.FromColor(themeColor);
        foreach (var effect in Effects)
        {
            result.AddElement((IThemeColorElement)effect.Clone());
        }
        return result;
    }

    /// <summary>
    /// Only a scheme placeholder colour is replaced; any other colour stays as it is.
    /// </summary>
    public virtual ColorImport ReplacePlaceholder(ColorImport replacement)
    {
        return this;
    }

    /// <summary>
    /// This colour laid over the bottom colour: both are resolved through the slide's theme, and
    /// this colour's alpha mixes them into one opaque colour.
    /// </summary>
    public ColorImport BlendAsTop(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport)
    {
        if (bottomColorImport is null) return this;

        var top = ToThemeColor(colorMapImport).ToColor(slideBase.ThemeColors, slideBase.ColorScheme);
        var bottom = bottomColorImport.ToThemeColor(colorMapImport).ToColor(slideBase.ThemeColors, slideBase.ColorScheme);
        float alpha = top.A / 255f;

        int Mix(int topChannel, int bottomChannel) => (int)Math.Round(topChannel * alpha + bottomChannel * (1 - alpha));

        return new ColorImport(Color.FromArgb(bottom.A, Mix(top.R, bottom.R), Mix(top.G, bottom.G), Mix(top.B, bottom.B)));
    }
}
