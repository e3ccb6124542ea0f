/*
 * Helpers for font names that carry a theme marker, with the heading and body markers read once
 * from resources. Detection checks for an ordinal suffix. Cleaning removes every occurrence of a
 * marker and trims. The Create methods build a marked name from a resource format string unless
 * the name already ends with that marker.
 */
using System;
using System.Globalization;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Windows.Forms
{
    public static class ThemeFontNames
    {
        private static readonly string FontHeadings = Zaldaren.Resources.Properties.Resources.FontHeadings;
        private static readonly string FontBody = Zaldaren.Resources.Properties.Resources.FontBody;

        public static bool IsHeadingFontName( string fontName )
        {
            // This is an ordinal, case-sensitive suffix test. A null fontName throws
            // NullReferenceException.
            return fontName.EndsWith( FontHeadings, StringComparison.Ordinal );
        }

        public static bool IsBodyFontName( string fontName )
        {
            return fontName.EndsWith( FontBody, StringComparison.Ordinal );
        }

        public static bool IsThemeFontName( this string fontName )
        {
            return IsHeadingFontName( fontName ) || IsBodyFontName( fontName );
        }

        public static string CleanHeadingFontName( string fontName )
        {
            // Replace removes the marker anywhere in the name, not only at the end, and Trim drops
            // the spaces left around it.
            return fontName.Replace( FontHeadings, string.Empty ).Trim();
        }

        public static string CleanBodyFontName( string fontName )
        {
            return fontName.Replace( FontBody, string.Empty ).Trim();
        }

        public static string CleanThemeFontName( string fontName )
        {
            // The heading marker is removed first, then the body marker, so a name carrying both
            // ends up with neither.
            return CleanBodyFontName( CleanHeadingFontName( fontName ) );
        }

        public static string CreateFontNameWithoutTheme( string fontName )
        {
            if( !IsThemeFontName( fontName ) )
            {
                // Names with no marker are returned unchanged instead of being trimmed.
                return fontName;
            }
            else
            {
                return CleanThemeFontName( fontName );
            }
        }

        public static string CreateHeadingFontName( string fontName )
        {
            if( !IsHeadingFontName( fontName ) )
            {
                // Only names not already ending in the heading marker are formatted, so a name
                // with the suffix passes through unchanged.
                return string.Format( CultureInfo.CurrentCulture, Zaldaren.Resources.Properties.Resources.FontNameHeadings, fontName );
            }

            return fontName;
        }

        public static string CreateBodyFontName( string fontName )
        {
            if( !IsBodyFontName( fontName ) )
            {
                // Same rule as the heading case, using the body marker and its format string.
                return string.Format( CultureInfo.CurrentCulture, Zaldaren.Resources.Properties.Resources.FontNameBody, fontName );
            }

            return fontName;
        }
    }
}
