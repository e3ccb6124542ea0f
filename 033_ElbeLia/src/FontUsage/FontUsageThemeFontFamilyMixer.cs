/*
 * Decides whether the usages in one font group draw on differing theme fonts. It flattens the
 * group's scene, slide and usage levels lazily and resolves each usage's theme fonts through
 * FontUsageShapeFontResolver. Distinct major and minor family names are collected without regard
 * to case, and the group counts as mixed when either set holds more than one name. The first
 * non-null theme fonts seen are returned alongside as the group's representative.
 */
using Zaldaren.Drawing.Theme;
using System;
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal static class FontUsageThemeFontFamilyMixer
    {
        public static (IThemeFonts? ThemeFonts, bool IsMixed) AnalyzeFontGroup(FontUsageFontGroup? fontGroup)
        {
            return fontGroup?.SceneGroups == null
                ? (null, false)
                : AnalyzeUsages(EnumerateUsages(fontGroup));
        }

        private static (IThemeFonts? ThemeFonts, bool IsMixed) AnalyzeUsages(IEnumerable<FontUsage>? usages)
        {
            if (usages == null) return (null, false);

            IThemeFonts? firstThemeFonts = null;
            var majorFamilies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var minorFamilies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var usage in usages)
            {
                var themeFonts = FontUsageShapeFontResolver.GetThemeFonts(usage);
                // ??= keeps the first non-null theme fonts. Usages that resolve to null neither
                // set it nor block a later usage from setting it.
                firstThemeFonts ??= themeFonts;
                AddThemeFontFamilies(themeFonts, majorFamilies, minorFamilies);
            }

            // For example, major names "Head" and "HEAD" count once, so the group is not mixed.
            // Major names "Head" and "Title" give a mixed result, and blank names are never
            // counted.
            return (firstThemeFonts, majorFamilies.Count > 1 || minorFamilies.Count > 1);
        }

        private static IEnumerable<FontUsage> EnumerateUsages(FontUsageFontGroup fontGroup)
        {
            // The null-forgiving operator relies on AnalyzeFontGroup having already rejected a
            // null SceneGroups.
            foreach (var sceneGroup in fontGroup.SceneGroups!)
            {
                foreach (var slideGroup in sceneGroup.SlideGroups)
                {
                    foreach (var usage in slideGroup.Usages)
                    {
                        yield return usage;
                    }
                }
            }
        }

        private static void AddThemeFontFamilies(
            IThemeFonts? themeFonts,
            ISet<string> majorFamilies,
            ISet<string> minorFamilies)
        {
            if (themeFonts == null) return;

            if (!string.IsNullOrWhiteSpace(themeFonts.MajorFontName))
            {
                majorFamilies.Add(themeFonts.MajorFontName);
            }

            if (!string.IsNullOrWhiteSpace(themeFonts.MinorFontName))
            {
                minorFamilies.Add(themeFonts.MinorFontName);
            }
        }
    }
}
