/*
 * Maps a font theme type to a family name: None yields the caller's fallback, Heading the theme's
 * major font, Body its minor font, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

internal static class FontThemeTypeExtensions
{
    internal static string ResolveFontFamily(this FontThemeType fontThemeType,
        IThemeFonts themeFonts, string fallbackFontFamily)
        => fontThemeType switch
        {
            FontThemeType.None => fallbackFontFamily,
            FontThemeType.Heading => themeFonts.MajorFontName,
            FontThemeType.Body => themeFonts.MinorFontName,
            _ => throw new ArgumentOutOfRangeException(nameof(fontThemeType),
                fontThemeType, null)
        };
}
