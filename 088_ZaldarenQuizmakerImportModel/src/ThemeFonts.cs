/*
 * Keeps a theme's name and its major and minor font names, with separate Asian variants, copied
 * once from a source object.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// ThemeFonts
/// </summary>
[Serializable()]
public sealed class ThemeFonts : ImportBase
{
    public string AsianMajorFontName { get; private set; }
    public string AsianMinorFontName { get; private set; }
    public string MajorFontName { get; private set; }
    public string MinorFontName { get; private set; }
    public string Name { get; private set; }

    /// <summary>
    /// Each name is read from the same-named source property, and no fallback between Asian and
    /// regular fonts is applied here.
    /// </summary>
    public ThemeFonts(object themeFonts)
    {
        Name = GetProperty<string>(themeFonts, "Name");
        MajorFontName = GetProperty<string>(themeFonts, "MajorFontName");
        MinorFontName = GetProperty<string>(themeFonts, "MinorFontName");
        AsianMajorFontName = GetProperty<string>(themeFonts, "AsianMajorFontName");
        AsianMinorFontName = GetProperty<string>(themeFonts, "AsianMinorFontName");
    }
}
