/*
 * Computes WCAG relative luminance and contrast ratio for colors, and compares a ratio against the
 * 4.5 threshold for normal text or the 3 threshold for large text.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design.Accessibility;

public static class WcagColorContrast
{
    public const double MinimumContrastRatioNormalText = 4.5d;
    public const double MinimumContrastRatioLargeText = 3d;

    public static double GetRelativeLuminance(Color color)
    {
        static double ComponentLuminance(byte c)
        {
            // Each 0–255 channel is scaled to 0–1 and linearized. Small values use the linear
            // segment, larger ones the 2.4 power curve.
            var normalized = c / 255d;
            return normalized <= 0.04045
                ? normalized / 12.92
                : Math.Pow((normalized + 0.055) / 1.055, 2.4);
        }

        // The channels are weighted by 0.2126, 0.7152 and 0.0722, so the result runs from 0 for
        // black to 1 for white.
        return (0.2126 * ComponentLuminance(color.R)) +
               (0.7152 * ComponentLuminance(color.G)) +
               (0.0722 * ComponentLuminance(color.B));
    }

    public static double GetContrastRatio(Color foreground, Color background)
    {
        var foregroundLuminance = GetRelativeLuminance(foreground);
        var backgroundLuminance = GetRelativeLuminance(background);
        // Ordering by brightness makes the ratio the same if the two colors are swapped. It ranges
        // from 1 for equal colors to 21 for black on white: 1.05 / 0.05.
        var lighter = Math.Max(foregroundLuminance, backgroundLuminance);
        var darker = Math.Min(foregroundLuminance, backgroundLuminance);
        return (lighter + 0.05) / (darker + 0.05);
    }

    public static bool MeetsMinimumContrast(double contrastRatio, bool isLargeText)
    {
        // The comparison is inclusive, so a ratio of exactly 4.5 passes for normal text.
        return contrastRatio >= GetMinimumContrastRatio(isLargeText);
    }

    public static double GetMinimumContrastRatio(bool isLargeText)
    {
        return isLargeText ? MinimumContrastRatioLargeText : MinimumContrastRatioNormalText;
    }
}
