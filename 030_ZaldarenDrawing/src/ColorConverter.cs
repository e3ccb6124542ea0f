namespace Zaldaren.Drawing;

using System;

/// <summary>
/// Converts between RGB and HSL, with hue, saturation and lightness each as a fraction from 0 to 1
/// (a hue of 0.5 is 180 degrees).
/// </summary>
public static class ColorConverter
{
    /// <summary>
    /// The colour's red, green and blue as six hex digits, "RRGGBB" (no prefix, alpha dropped).
    /// </summary>
    /// <summary>
    /// The colour in CIE L*a*b* (sRGB, D65 white), for colour differences as the eye sees them.
    /// </summary>
    public static LAB ColorToLab(System.Drawing.Color color)
    {
        static double Linear(byte channel)
        {
            var c = channel / 255.0;
            return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
        }

        static double F(double t) => t > 216.0 / 24389.0 ? Math.Pow(t, 1.0 / 3.0) : (24389.0 / 27.0 * t + 16.0) / 116.0;

        double r = Linear(color.R), g = Linear(color.G), b = Linear(color.B);
        var x = F((0.4124 * r + 0.3576 * g + 0.1805 * b) / 0.95047);
        var y = F(0.2126 * r + 0.7152 * g + 0.0722 * b);
        var z = F((0.0193 * r + 0.1192 * g + 0.9505 * b) / 1.08883);
        return new LAB(116.0 * y - 16.0, 500.0 * (x - y), 200.0 * (y - z));
    }

    public static string ColorToHex(System.Drawing.Color color) => $"{color.R:X2}{color.G:X2}{color.B:X2}";

    public static void RGB2HSL(ColorRGB rgb, out double h, out double s, out double l)
    {
        double r = rgb.R / 255d;
        double g = rgb.G / 255d;
        double b = rgb.B / 255d;

        double max = Math.Max(r, Math.Max(g, b));
        double min = Math.Min(r, Math.Min(g, b));
        double delta = max - min;

        l = (max + min) / 2;
        if (delta == 0)
        {
            // A gray has no hue and no saturation.
            h = 0;
            s = 0;
            return;
        }

        s = l <= 0.5 ? delta / (max + min) : delta / (2 - max - min);

        if (max == r)
        {
            h = (g - b) / delta + (g < b ? 6 : 0);
        }
        else if (max == g)
        {
            h = (b - r) / delta + 2;
        }
        else
        {
            h = (r - g) / delta + 4;
        }
        h /= 6;
    }

    /// <summary>
    /// The hue wraps round (1.25 is 0.25); saturation and lightness outside 0 to 1 are limited to
    /// that range. The result is opaque.
    /// </summary>
    public static System.Drawing.Color HSL2RGB(double h, double s, double l)
    {
        h -= Math.Floor(h);
        s = Math.Min(1, Math.Max(0, s));
        l = Math.Min(1, Math.Max(0, l));

        if (s == 0)
        {
            var gray = ToByte(l);
            return System.Drawing.Color.FromArgb(gray, gray, gray);
        }

        double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
        double p = 2 * l - q;

        return System.Drawing.Color.FromArgb(
            ToByte(HueToChannel(p, q, h + 1d / 3)),
            ToByte(HueToChannel(p, q, h)),
            ToByte(HueToChannel(p, q, h - 1d / 3)));
    }

    private static double HueToChannel(double p, double q, double t)
    {
        if (t < 0) t += 1;
        if (t > 1) t -= 1;
        if (t < 1d / 6) return p + (q - p) * 6 * t;
        if (t < 1d / 2) return q;
        if (t < 2d / 3) return p + (q - p) * (2d / 3 - t) * 6;
        return p;
    }

    private static int ToByte(double value) => (int)Math.Round(value * 255);
}
