/*
 * Reads the major and minor typefaces for Latin, East Asian and complex script from a theme font
 * scheme. ToThemeFonts then maps the Latin pair onto a theme font set from ThemesProvider.Current,
 * matching built-in sets first and custom ones second. When no set matches, it registers a new
 * custom set.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Drawing.Text;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Fonts = Zaldaren.Drawing.Text.Fonts;

namespace ElbeLia.Import.PowerPoint.Text;

internal class FontSchemeImport
{
    public string LatinMajorFontName { get; }

    public string LatinMinorFontName { get; }

    public string EastAsianMajorFontName { get; }

    public string EastAsianMinorFontName { get; }

    public string ComplexScriptMajorFontName { get; }

    public string ComplexScriptMinorFontName { get; }

    /// <summary>
    /// A null scheme or a missing element leaves the corresponding name null.
    /// </summary>
    public FontSchemeImport(FontScheme fontScheme)
    {
        LatinMajorFontName = FontName(fontScheme?.MajorFont?.LatinFont);
        LatinMinorFontName = FontName(fontScheme?.MinorFont?.LatinFont);
        EastAsianMajorFontName = FontName(fontScheme?.MajorFont?.EastAsianFont);
        EastAsianMinorFontName = FontName(fontScheme?.MinorFont?.EastAsianFont);
        ComplexScriptMajorFontName = FontName(fontScheme?.MajorFont?.ComplexScriptFont);
        ComplexScriptMinorFontName = FontName(fontScheme?.MinorFont?.ComplexScriptFont);
    }

    /// <summary>
    /// A typeface that is empty or only whitespace becomes null after trimming.
    /// </summary>
    private static string FontName(TextFontType textFontType)
    {
        var name = OpenXmlTypes.Nullable(textFontType?.Typeface)?.Trim();
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        return name;
    }

    /// <summary>
    /// Fonts that are not installed are replaced by "Calibri Light" (major) and "Calibri" (minor)
    /// before matching, so the returned pair can differ from the scheme. When nothing matches, the
    /// new set is added to the provider, and a later call with the same pair finds it among the
    /// custom fonts instead of adding it again.
    /// </summary>
    public Zaldaren.Drawing.Theme.IThemeFonts ToThemeFonts()
    {
        var majorFontName = Fonts.IsInstalled(LatinMajorFontName) ? LatinMajorFontName : "Calibri Light";
        var minorFontName = Fonts.IsInstalled(LatinMinorFontName) ? LatinMinorFontName : "Calibri";
        var themeFonts =
            ThemesProvider.Current.BuiltInFonts.Cast<Zaldaren.Drawing.Theme.IThemeFonts>().FirstOrDefault(fonts =>
                MatchesThemeFonts(majorFontName, minorFontName, fonts)) ??
            ThemesProvider.Current.CustomFonts.Cast<Zaldaren.Drawing.Theme.IThemeFonts>().FirstOrDefault(fonts =>
                MatchesThemeFonts(majorFontName, minorFontName, fonts));
        if (themeFonts != null)
        {
            return themeFonts;
        }

        themeFonts = new ThemeFonts
        {
            MajorFontName = majorFontName, MinorFontName = minorFontName
        };
        ThemesProvider.Current.AddCustomFonts(themeFonts);
        return themeFonts;
    }

    /// <summary>
    /// Both names must match exactly, with an ordinal, case-sensitive comparison.
    /// </summary>
    private static bool MatchesThemeFonts(string majorFontName, string minorFontName,
        Zaldaren.Drawing.Theme.IThemeFonts themeFonts) =>
        majorFontName == themeFonts.MajorFontName && minorFontName == themeFonts.MinorFontName;
}
