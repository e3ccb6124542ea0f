using System;
using System.Drawing;
using System.Globalization;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Color = System.Drawing.Color;

namespace ElbeLia.Import.PowerPoint.Colors;

/// <summary>
/// A colour fixed to one RGB value: srgbClr (hex), scrgbClr (linear percentages), hslClr or
/// prstClr (named). Missing attributes read as 0.
/// </summary>
internal sealed class RgbColorImport : ColorImport
{
    /// <summary>
    /// Red, green and blue as fractions from 0 to 1 (sRGB).
    /// </summary>
    public RgbColorImport(float red, float green, float blue)
        : base(Color.FromArgb(Channel(red), Channel(green), Channel(blue)))
    {
    }

    public RgbColorImport(OpenXmlElement colorElement)
        : base(colorElement)
    {
        BaseColor = colorElement switch
        {
            RgbColorModelHex hex => FromHex(hex.Val.Nullable()),
            RgbColorModelPercentage percentage => Color.FromArgb(
                LinearChannel(percentage.RedPortion.FloatFromPowerPointPercentage() ?? 0),
                LinearChannel(percentage.GreenPortion.FloatFromPowerPointPercentage() ?? 0),
                LinearChannel(percentage.BluePortion.FloatFromPowerPointPercentage() ?? 0)),
            HslColor hsl => FromHsl(
                hsl.HueValue.DegreesFromAngle() ?? 0,
                hsl.SatValue.FloatFromPowerPointPercentage() ?? 0,
                hsl.LumValue.FloatFromPowerPointPercentage() ?? 0),
            PresetColor preset => OpenXmlTypes.ColorFromPresetColor(preset.Val.Nullable() ?? DocumentFormat.OpenXml.Drawing.PresetColorValues.Black),
            _ => throw new ArgumentException("Not an RGB colour element", nameof(colorElement)),
        };
    }

    private static int Channel(float fraction) => (int)Math.Round(Math.Max(0f, Math.Min(1f, fraction)) * 255);

    /// <summary>
    /// scRGB portions are linear light; they are gamma-encoded to sRGB.
    /// </summary>
    private static int LinearChannel(float linear)
    {
        linear = Math.Max(0f, Math.Min(1f, linear));
        double encoded = linear <= 0.0031308 ? linear * 12.92 : 1.055 * Math.Pow(linear, 1 / 2.4) - 0.055;
        return Channel((float)encoded);
    }

    private static Color FromHex(string hex)
    {
        if (hex is { Length: 6 } && int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
        {
            return Color.FromArgb(255, Color.FromArgb(rgb));
        }
        return Color.Black;
    }

    private static Color FromHsl(float hueDegrees, float saturation, float luminance)
    {
        float chroma = (1 - Math.Abs(2 * luminance - 1)) * saturation;
        float huePrime = (hueDegrees % 360) / 60f;
        float x = chroma * (1 - Math.Abs(huePrime % 2 - 1));
        (float r, float g, float b) = (int)huePrime switch
        {
            0 => (chroma, x, 0f),
            1 => (x, chroma, 0f),
            2 => (0f, chroma, x),
            3 => (0f, x, chroma),
            4 => (x, 0f, chroma),
            _ => (chroma, 0f, x),
        };
        float m = luminance - chroma / 2;
        return Color.FromArgb(Channel(r + m), Channel(g + m), Channel(b + m));
    }
}
