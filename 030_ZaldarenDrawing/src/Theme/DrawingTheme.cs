using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Drawing.Theme
{
    /// <summary>
    /// The drawing theme (colours, fonts, text styles) that slides and shapes are drawn with.
    /// </summary>
    public class DrawingTheme
    {
        /// <summary>
        /// A theme with no colours, fonts or styles, for drawing outside any slide.
        /// </summary>
        public static readonly DrawingTheme Empty = new DrawingTheme(null, ThemeColorScheme.Default, null, null);

        public DrawingTheme(IThemeColors themeColors, ThemeColorScheme themeColorScheme, IThemeFonts themeFonts, ITextStyles textStyles)
        {
            ThemeColors = themeColors;
            ThemeColorScheme = themeColorScheme;
            ThemeFonts = themeFonts;
            TextStyles = textStyles;
        }

        public IThemeColors ThemeColors { get; }

        public ThemeColorScheme ThemeColorScheme { get; }

        public IThemeFonts ThemeFonts { get; }

        public ITextStyles TextStyles { get; }

        /// <summary>
        /// The same theme under another colour scheme; Default (no override) keeps this theme's scheme.
        /// </summary>
        public DrawingTheme UpdateColorScheme(ThemeColorScheme colorScheme)
        {
            return colorScheme == ThemeColorScheme.Default || colorScheme == ThemeColorScheme
                ? this
                : new DrawingTheme(ThemeColors, colorScheme, ThemeFonts, TextStyles);
        }

        public override bool Equals(object obj)
        {
            return obj is DrawingTheme other &&
                   ReferenceEquals(ThemeColors, other.ThemeColors) &&
                   ThemeColorScheme == other.ThemeColorScheme &&
                   ReferenceEquals(ThemeFonts, other.ThemeFonts) &&
                   ReferenceEquals(TextStyles, other.TextStyles);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ThemeColors?.GetHashCode() ?? 0;
                hash = hash * 397 ^ (int)ThemeColorScheme;
                hash = hash * 397 ^ (ThemeFonts?.GetHashCode() ?? 0);
                return hash * 397 ^ (TextStyles?.GetHashCode() ?? 0);
            }
        }
    }
}
