using System;
using System.Drawing;

namespace Zaldaren.Drawing;

public static class ColorExtensions
{
    /// <summary>
    /// The colour as one RGB integer, red in the high byte: 0xRRGGBB (alpha dropped).
    /// </summary>
    public static int ToRgb(this Color color)
    {
        return (color.R << 16) | (color.G << 8) | color.B;
    }

    /// <summary>
    /// The colour written in the format: RGB "255, 128, 0", Hex "#FF8000", HSL "30, 100%, 50%"
    /// (hue in degrees; saturation and lightness in percent). Alpha is left out.
    /// </summary>
    public static string GetColorString(this Color color, ColorFormat format)
    {
        switch (format)
        {
            case ColorFormat.Hex:
                return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
            case ColorFormat.HSL:
                return $"{Math.Round(color.GetHue())}, {Math.Round(color.GetSaturation() * 100)}%, {Math.Round(color.GetBrightness() * 100)}%";
            default:
                return $"{color.R}, {color.G}, {color.B}";
        }
    }

    /// <summary>The colour with its alpha multiplied by the factor (0 to 1).</summary>
    public static Color ApplyAlpha(this Color color, float alpha) =>
        Color.FromArgb((int)Math.Round(Math.Max(0f, Math.Min(1f, alpha)) * color.A), color);

    /// <summary>
    /// The colour as an HTML/CSS hex colour, "#RRGGBB" (alpha dropped).
    /// </summary>
    public static string ToHtml(this Color color) => color.GetColorString(ColorFormat.Hex);

    /// <summary>
    /// The colour fully opaque (its alpha set to 255), as a swatch draws it.
    /// </summary>
    public static Color ToOpaqueColor(this Color color) => Color.FromArgb(255, color);
}
