/*
 * Orders font names in three tiers: theme heading names first, theme body names second, all other
 * names last. Within a tier, names compare by current culture, ignoring case. A single shared
 * Instance is exposed, and the constructor is private.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Windows.Forms;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageFontNameSortComparer : IComparer<string>
    {
        public static readonly FontUsageFontNameSortComparer Instance = new FontUsageFontNameSortComparer();

        private FontUsageFontNameSortComparer()
        {
        }

        public int Compare(string? x, string? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            // Null sorts before any non-null name; two nulls are already caught by the reference
            // check above.
            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            var compareTier = GetThemeSortTier(x).CompareTo(GetThemeSortTier(y));
            if (compareTier != 0)
            {
                return compareTier;
            }

            return StringComparer.CurrentCultureIgnoreCase.Compare(x, y);
        }

        private static int GetThemeSortTier(string fontName)
        {
            if (ThemeFontNames.IsHeadingFontName(fontName))
            {
                return 0;
            }

            if (ThemeFontNames.IsBodyFontName(fontName))
            {
                return 1;
            }

            return 2;
        }
    }
}
