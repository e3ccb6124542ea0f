/*
 * Converts closed-caption colors to and from "#RRGGBBAA" hex strings, with the alpha byte last.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.Publish.Player;

internal static class ClosedCaptionsColorHelper
{
    public static Color DefaultBackgroundColor => Color.Black;

    public static Color DefaultForegroundColor => Color.White;

    /// <summary>
    /// Returns defaultColor unless the text contains '#' followed by eight hex digits; e.g.
    /// "#FF000080" gives red 255, green 0, blue 0, alpha 128. The digits are always read from
    /// positions 1 to 8 of the string.
    /// </summary>
    public static Color FromHexString(string colorStr, Color defaultColor)
    {
        var color = defaultColor;

        if (Regex.IsMatch(colorStr, @"#[\da-fA-F]{8}", RegexOptions.Compiled))
        {
            var r = Convert.ToInt32(colorStr.Substring(1, 2), 16);
            var g = Convert.ToInt32(colorStr.Substring(3, 2), 16);
            var b = Convert.ToInt32(colorStr.Substring(5, 2), 16);
            var a = Convert.ToInt32(colorStr.Substring(7, 2), 16);

            color = Color.FromArgb(a, r, g, b);
        }

        return color;
    }

    /// <summary>
    /// Upper-case counterpart of FromHexString in the same byte order, so the two round-trip.
    /// </summary>
    public static string ToHexString(Color color)
    {
        return $"#{color.R:X2}{color.G:X2}{color.B:X2}{color.A:X2}";
    }
}
