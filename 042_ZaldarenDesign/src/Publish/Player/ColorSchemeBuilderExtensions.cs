/*
 * Color conversions used when building player color schemes. Theme colors are resolved against the
 * current project's default master, and scheme colors are read back from their first fill stop.
 * "0xRRGGBB" strings are both parsed and produced. It also classes a background as dark by
 * comparing its contrast ratio against the default dark and light inactive-element colors.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Drawing;
using Zaldaren.Windows;
using Zaldaren.Wpf;

namespace Zaldaren.Design.Publish.Player;

internal static class ColorSchemeBuilderExtensions
{
    /// <summary>
    /// Depends on ProjectFile.Current having an open project.
    /// </summary>
    public static Color ToColor(this ThemeColor themeColor)
    {
        var masterSlide = ProjectFile.Current.Project.DefaultTheme.DefaultContentMaster;
        return themeColor.ToColor(masterSlide.ThemeColors, masterSlide.ColorScheme);
    }

    public static Color ToColor(this string rgbHexString)
    {
        // Accepts only "0x" followed by six hex digits; e.g. "0x1A2B3C" gives (26, 43, 60) with
        // full alpha, and non-hex digits make Convert.ToByte throw FormatException.
        if (string.IsNullOrWhiteSpace(rgbHexString) || !rgbHexString.StartsWith("0x", StringComparison.Ordinal) || rgbHexString.Length != 8)
            throw new ArgumentException(nameof(rgbHexString));

        var rString = rgbHexString.Substring(2, 2);
        var gString = rgbHexString.Substring(4, 2);
        var bString = rgbHexString.Substring(6, 2);

        return Color.FromArgb(Convert.ToByte(rString, 16), Convert.ToByte(gString, 16), Convert.ToByte(bString, 16));
    }

    /// <summary>
    /// Any missing link in the chain, including an empty stop list, yields null; only the first
    /// stop is read, so a gradient collapses to its first color.
    /// </summary>
    public static Color? ToColor(this PlayerColorSchemeColor schemeColor)
    {
        if (schemeColor == null)
        {
            return null;
        }

        if (schemeColor.Fill == null)
        {
            return null;
        }

        if (schemeColor.Fill.Colors == null)
        {
            return null;
        }

        var color = schemeColor.Fill.Colors.FirstOrDefault();

        if (color == null)
        {
            return null;
        }

        if (color.RGB == null)
        {
            return null;
        }

        return color.RGB.ToColor();
    }

    public static string ToHexString(this Color color)
    {
        var str = $"{color.R:x2}{color.G:x2}{color.B:x2}";

        return $"0x{str.ToUpperInvariant()}";
    }

    public static Color ApplyLuminanceOffset(this Color color, LuminanceOffset offset)
    {
        var mediaColor = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        offset.Apply(ref mediaColor);
        return mediaColor.ToColor();
    }

    public static bool IsDarkBasedOnContrastRatio(this Color background)
    {
        var darkContrastRatio = background.GetContrastRatio(UnifiedColorSchemeBuilder.DefaultDarkColors.InactiveElement);
        var lightContrastRatio = background.GetContrastRatio(UnifiedColorSchemeBuilder.DefaultLightColors.InactiveElement);

        // Returns true on a tie.
        return darkContrastRatio >= lightContrastRatio;
    }

    private static double GetContrastRatio(this Color color, Color anotherColor)
    {
        var firstLum = GetRelativeLuminance(color);
        var secondLum = GetRelativeLuminance(anotherColor);

        // Lighter over darker, so the ratio runs from 1 for equal luminance to 21 for black
        // against white (1.05 / 0.05).
        return firstLum > secondLum
            ? (firstLum + 0.05) / (secondLum + 0.05)
            : (secondLum + 0.05) / (firstLum + 0.05);
    }

    private static double GetRelativeLuminance(this Color color)
    {
        static double GetColorRelativeLuminance(byte singleColor)
        {
            var component = singleColor / 255.0f;
            // Linearises one sRGB channel; e.g. 255 gives 1.0 and 0 gives 0, so white has relative
            // luminance 1 and black 0.
            return component <= 0.03928
                ? component / 12.92
                : Math.Pow((component + 0.055) / 1.055, 2.4);
        }

        return 0.2126 * GetColorRelativeLuminance(color.R) +
               0.7152 * GetColorRelativeLuminance(color.G) +
               0.0722 * GetColorRelativeLuminance(color.B);
    }
}
