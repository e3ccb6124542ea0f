/*
 * Hands out font families and sizes for windows; each font property builds a new FontFamily on
 * every read, and the theme-based ones take their names from MetroTheme.
 */
using System.Windows.Media;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Wpf;

/// <summary>
/// Provides reusable typography values for Zaldaren windows.
/// </summary>
public static class StorylineFonts
{
    /// <summary>
    /// WPF reads a comma-separated family name as a fallback list, so a later name is used when an
    /// earlier font is not installed.
    /// </summary>
    private const string CodeEditorFontName = "Cascadia Mono, Consolas, Courier New";

    public static FontFamily DefaultFontFamily =>
        new(MetroTheme.Fontname ?? "");

    public static FontFamily BoldFontFamily =>
        new(MetroTheme.BoldFontname ?? "");

    public static FontFamily SemiBoldFontFamily =>
        new(MetroTheme.SemiBoldFontname ?? "");

    public static FontFamily SemiLightFontFamily =>
        new(MetroTheme.SemiLightFontname ?? "");

    public static FontFamily CodeEditorFontFamily =>
        new(CodeEditorFontName);

    public static double LabelNormalFontSize => 13.0;

    public static double LabelSubHeaderFontSize => 14.0;

    public static double LabelHeaderFontSize => 16.0;

    public static double NormalFontSize => 12.0;

    public static double LabelPrimaryFontSize => 32.0;

    public static double LabelSecondaryFontSize => 18.0;

    public static double SmallLinkFontSize => 11.0;
}
