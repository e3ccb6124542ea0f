/*
 * Converts font names for replacement between three forms: the displayed name, the document name
 * and the concrete typeface. Document names turn heading and body theme names into "+major" and
 * "+minor"; other names go through the theme's placeholder mapping when theme fonts exist.
 * Concrete names take a theme name back to a real typeface, from the name itself or from the
 * theme's major or minor font. IsEffectivelyDifferentDestination combines these checks to decide
 * whether a replacement would really change anything.
 */
#nullable enable

using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// Converts between displayed font names, theme font placeholders and concrete typefaces for font replacement.
    /// </summary>
    internal static class FontUsageReplacementFontNormalizer
    {
        /// <summary>
        /// Null or blank input comes back unchanged, and heading names are checked before body
        /// names.
        /// </summary>
        public static string? ToDocumentFontName(string? displayFontName, IThemeFonts? themeFonts)
        {
            if (string.IsNullOrWhiteSpace(displayFontName))
            {
                return displayFontName;
            }

            if (ThemeFontNames.IsHeadingFontName(displayFontName))
            {
                return "+major";
            }

            if (ThemeFontNames.IsBodyFontName(displayFontName))
            {
                return "+minor";
            }

            // Without theme fonts, a non-theme name passes through as is.
            return themeFonts is not null
                ? themeFonts.MapFontNameToPlaceholder(displayFontName)
                : displayFontName;
        }

        /// <summary>
        /// Destination document name for Divorce Fonts mode. When the mapped value matches the source
        /// document name, prefer the concrete typeface of the picked theme token.
        /// </summary>
        public static string? ToDivorceDestinationDocumentFontName(string? displayFontName, string? documentOldFontName, IThemeFonts? themeFonts)
        {
            // For example, when a heading name maps to "+major" and the source is also "+major",
            // writing it would change nothing, so the concrete heading typeface is used instead.
            var mapped = ToDocumentFontName(displayFontName, themeFonts);

            if (!string.Equals(documentOldFontName, mapped, System.StringComparison.OrdinalIgnoreCase))
            {
                return mapped;
            }

            if (ThemeFontNames.IsHeadingFontName(displayFontName))
            {
                var heading = ThemeFontNames.CleanHeadingFontName(displayFontName);
                if (!string.IsNullOrWhiteSpace(heading))
                {
                    return heading;
                }

                return mapped;
            }

            if (ThemeFontNames.IsBodyFontName(displayFontName))
            {
                var body = ThemeFontNames.CleanBodyFontName(displayFontName);
                if (!string.IsNullOrWhiteSpace(body))
                {
                    return body;
                }

                return mapped;
            }

            // A non-theme name whose mapping equals the source document name is returned as
            // displayed.
            return displayFontName;
        }

        /// <summary>
        /// A theme name whose own typeface is blank falls back to the theme's major or minor font,
        /// and gives null when there are no theme fonts.
        /// </summary>
        public static string? ToConcreteFontName(string? displayFontName, IThemeFonts? themeFonts = null)
        {
            if (string.IsNullOrWhiteSpace(displayFontName))
            {
                return displayFontName;
            }

            if (ThemeFontNames.IsHeadingFontName(displayFontName))
            {
                var heading = ThemeFontNames.CleanHeadingFontName(displayFontName);
                if (!string.IsNullOrWhiteSpace(heading))
                {
                    return heading;
                }

                if (themeFonts is null)
                {
                    return null;
                }

                return themeFonts.MajorFontName;
            }

            if (ThemeFontNames.IsBodyFontName(displayFontName))
            {
                var body = ThemeFontNames.CleanBodyFontName(displayFontName);
                if (!string.IsNullOrWhiteSpace(body))
                {
                    return body;
                }

                if (themeFonts is null)
                {
                    return null;
                }

                return themeFonts.MinorFontName;
            }

            return displayFontName;
        }

        /// <summary>
        /// Returns false when either name is blank or both match ignoring case, and true when
        /// neither is a theme name.
        /// </summary>
        public static bool IsEffectivelyDifferentDestination(string? sourceFont, string? destinationFont, IThemeFonts? themeFonts)
        {
            if (string.IsNullOrWhiteSpace(sourceFont) || string.IsNullOrWhiteSpace(destinationFont))
            {
                return false;
            }

            if (sourceFont.Equals(destinationFont, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (!ThemeFontNames.IsThemeFontName(sourceFont) && !ThemeFontNames.IsThemeFontName(destinationFont))
            {
                return true;
            }

            // For a theme-font source, differing document names are enough; when they match, the
            // concrete typefaces decide, and a blank destination typeface counts as no change.
            if (ThemeFontNames.IsThemeFontName(sourceFont))
            {
                var sourceDocumentName = ToDocumentFontName(sourceFont, themeFonts);
                var destinationDocumentName = ToDivorceDestinationDocumentFontName(destinationFont, sourceDocumentName, themeFonts);

                if (!string.Equals(sourceDocumentName, destinationDocumentName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                var sourceConcrete = ToConcreteFontName(sourceFont, themeFonts);
                var destinationConcrete = ToConcreteFontName(destinationFont, themeFonts);

                return !string.IsNullOrWhiteSpace(destinationConcrete) && !string.Equals(sourceConcrete, destinationConcrete, System.StringComparison.OrdinalIgnoreCase);
            }

            // Destination is a theme token; source is a concrete font name.
            var documentDestination = ToDocumentFontName(destinationFont, themeFonts);

            // The concrete source is compared with the destination's document form, e.g. "Arial"
            // against the placeholder a body theme name maps to, so they differ.
            return !string.Equals(sourceFont, documentDestination, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
