/*
 * Builds the list of fonts offered as replacements, each tagged with a group name: theme heading
 * and body entries first, then the installed font names. CreateGroupedView wraps that list in a
 * collection view grouped by GroupName. ResolveDisplayName maps text chosen or typed in a combo
 * box back to an entry in such a view, and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms;
using System.Windows.Data;

namespace ElbeLia.FontUsage
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    internal static class FontUsageFontListBuilder
    {
        public static ICollectionView CreateGroupedView(
            IReadOnlyList<string> installedFontNames,
            IThemeFonts themeFonts,
            bool omitThemeFamilyNames)
        {
            var items = Build(installedFontNames, themeFonts, omitThemeFamilyNames);
            // The view groups on GroupName, so theme entries and installed fonts fall into
            // separate groups, each kept in insertion order.
            var view = new CollectionViewSource
            {
                Source = items,
                GroupDescriptions =
                {
                    new PropertyGroupDescription(nameof(FontUsageFontListItem.GroupName))
                }
            }.View;
            return view;
        }

        public static IReadOnlyList<FontUsageFontListItem> Build(
            IReadOnlyList<string> installedFontNames,
            IThemeFonts themeFonts,
            bool omitThemeFamilyNames = false)
        {
            var items = new List<FontUsageFontListItem>();
            AddThemeFonts(items, themeFonts, omitThemeFamilyNames);
            AddAllFonts(items, installedFontNames);
            return items;
        }

        /// <summary>
        /// The lookup ignores case and returns the list's own spelling. For example, "arial" yields
        /// "Arial" when that entry exists. A null view or no match gives null.
        /// </summary>
        public static string? ResolveDisplayName(ICollectionView? availableFonts, string? displayName)
        {
            if (availableFonts is null)
            {
                return null;
            }

            var match = availableFonts
                .OfType<FontUsageFontListItem>()
                .FirstOrDefault(item => string.Equals(item.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));

            return match?.DisplayName;
        }

        private static void AddThemeFonts(
            ICollection<FontUsageFontListItem> items,
            IThemeFonts themeFonts,
            bool omitThemeFamilyNames)
        {
            // When family names are omitted, generic heading and body entries with an empty family
            // name are added whatever themeFonts holds, and themeFonts may then be null.
            if (omitThemeFamilyNames)
            {
                var themeGroup = Resources.ThemeFonts;
                items.Add(new FontUsageFontListItem(Resources.FontHeadings, string.Empty, FontUsageFontListItemKind.ThemeHeading, themeGroup));
                items.Add(new FontUsageFontListItem(Resources.FontBody, string.Empty, FontUsageFontListItemKind.ThemeBody, themeGroup));
                return;
            }

            if (themeFonts is null)
            {
                return;
            }

            var familyGroup = Resources.ThemeFonts;
            var majorFamily = themeFonts.MajorFontName;
            // A missing or blank major or minor name only skips that entry, so zero, one or two
            // theme entries can result.
            if (!string.IsNullOrWhiteSpace(majorFamily))
            {
                items.Add(
                    new FontUsageFontListItem(
                        ThemeFontNames.CreateHeadingFontName(majorFamily),
                        majorFamily,
                        FontUsageFontListItemKind.ThemeHeading,
                        familyGroup));
            }

            var minorFamily = themeFonts.MinorFontName;
            if (!string.IsNullOrWhiteSpace(minorFamily))
            {
                items.Add(
                    new FontUsageFontListItem(
                        ThemeFontNames.CreateBodyFontName(minorFamily),
                        minorFamily,
                        FontUsageFontListItemKind.ThemeBody,
                        familyGroup));
            }
        }

        private static void AddAllFonts(
            ICollection<FontUsageFontListItem> items,
            IReadOnlyList<string> installedFontNames)
        {
            // A null or empty list adds nothing, which leaves only the theme entries, if any.
            if (installedFontNames is null || installedFontNames.Count == 0)
            {
                return;
            }

            var group = Resources.AllFonts;
            // Blank names are skipped; duplicate names in the input become separate entries.
            foreach (var fontName in installedFontNames.Where(name => !string.IsNullOrWhiteSpace(name)))
            {
                items.Add(new FontUsageFontListItem(fontName, fontName, FontUsageFontListItemKind.All, group));
            }
        }
    }
}
