/*
 * Turns a flat list of font usages into a three-level tree of font, scene and slide, with each
 * slide's usages sorted. Fonts are grouped ignoring case and ordered by
 * FontUsageFontNameSortComparer. Scenes and slides are ordered by comparing each group's first
 * usage with the location comparison. At each level the grouping key falls back from an object to
 * a name, then to a location type or source, when the richer key is missing.
 */
using Zaldaren.Design;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.FontUsage
{
    internal static class FontUsageGrouper
    {
        private static readonly IComparer<FontUsage> LocationComparer = Comparer<FontUsage>.Create(FontUsageListSortComparer.CompareLocation);

        public static IReadOnlyList<FontUsageFontGroup> Group(IReadOnlyList<FontUsage> usages)
        {
            var fontGroups = new List<FontUsageFontGroup>();

            // Grouping ignores case, so "Arial" and "arial" form one group whose key is the
            // spelling of the first usage encountered.
            var fonts = usages.GroupBy(u => u.FontName, System.StringComparer.OrdinalIgnoreCase)
                .OrderBy(g => g.Key, FontUsageFontNameSortComparer.Instance);

            fontGroups.AddRange(fonts.Select(group =>
            {
                var fontName = group.Key;
                var groupUsages = new List<FontUsage>();
                groupUsages.AddRange(group);
                return CreateFontGroup(fontName, groupUsages);
            }));

            return [.. fontGroups];
        }

        private static FontUsageFontGroup CreateFontGroup(string fontName, IList<FontUsage> usages)
        {
            // Groups are ordered by their first usage, so the resulting order also depends on the
            // order of usages in the input.
            var sceneGroups = usages
                .GroupBy(GetSceneGroupKey)
                .OrderBy(g => g.First(), LocationComparer)
                .Select(sceneGroup =>
                {
                    var slideGroups = sceneGroup
                        .GroupBy(GetSlideGroupKey)
                        .OrderBy(g => g.First(), LocationComparer)
                        .Select(slideGroup => new FontUsageSlideGroup(
                            GetSlideGroupName(slideGroup.First()),
                            SortUsages(slideGroup)))
                        .ToList();

                    return new FontUsageSceneGroup(
                        GetSceneGroupName(sceneGroup.First()),
                        slideGroups);
                })
                .ToList();

            // InstanceCount is the number of usages for this font across all of its scenes.
            return new FontUsageFontGroup(fontName, usages.Count, sceneGroups);
        }

        /// <summary>
        /// The key is an object so that a scene object, a scene name or a location type can each
        /// serve as it. Usages share a scene group only when their keys are equal by default
        /// equality.
        /// </summary>
        private static object GetSceneGroupKey(FontUsage usage)
        {
            if (usage.Scene is not null)
            {
                return usage.Scene;
            }

            if (!string.IsNullOrEmpty(usage.SceneName))
            {
                return usage.SceneName;
            }

            return usage.LocationType;
        }

        private static string GetSceneGroupName(FontUsage usage)
        {
            return string.IsNullOrEmpty(usage.SceneName)
                ? usage.LocationType
                : usage.SceneName;
        }

        private static object GetSlideGroupKey(FontUsage usage)
        {
            // Grouping by the slide's RootSlide puts usages whose slides share a root into one
            // group.
            var rootSlide = usage.Slide?.RootSlide;
            if (rootSlide is not null)
            {
                return rootSlide;
            }

            if (!string.IsNullOrEmpty(usage.SlideName))
            {
                return usage.SlideName;
            }

            return usage.Source;
        }

        /// <summary>
        /// The display name follows the same fallback as the key: the slide name, else the source,
        /// taken from the group's first usage.
        /// </summary>
        private static string GetSlideGroupName(FontUsage usage)
        {
            return string.IsNullOrEmpty(usage.SlideName)
                ? usage.Source
                : usage.SlideName;
        }

        private static IReadOnlyList<FontUsage> SortUsages(IEnumerable<FontUsage> usages)
        {
            var sorted = usages.ToList();
            sorted.Sort(FontUsageListSortComparer.Instance);
            return sorted;
        }
    }
}
