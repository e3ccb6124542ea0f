/*
 * Sorts variable usage descriptions into a scene, then slide, then entry hierarchy for display,
 * and keeps entries marked as other in a separate flat list. Entries that are neither other nor
 * located appear in neither result.
 */
using System.Linq;
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Variables;

internal static class VariableUsageGrouper
{
    public static IReadOnlyList<VariableUsageDescription> GetOtherEntries(IReadOnlyList<VariableUsageDescription> descriptions)
    {
        return descriptions.Where(d => d.IsOther).ToList();
    }

    public static IReadOnlyList<VariableUsageDescription> GetGroupableEntries(IReadOnlyList<VariableUsageDescription> descriptions)
    {
        return descriptions.Where(d => !d.IsOther && d.Location is not null).ToList();
    }

    public static IReadOnlyList<VariableUsageSceneGroup> GroupBySceneThenSlide(IReadOnlyList<VariableUsageDescription> descriptions)
    {
        var groupable = GetGroupableEntries(descriptions);
        if (groupable.Count == 0)
            return Array.Empty<VariableUsageSceneGroup>();

        // Scenes are keyed on ID, name and sort index together, so one scene ID seen with two
        // names forms two groups. Groups sort by index, then by name ignoring case in the current
        // culture, and OrderBy keeps first-seen order for full ties.
        return groupable
            .GroupBy(d => (d.Location!.SceneId, d.Location.SceneName, d.Location.SceneSortIndex))
            .OrderBy(g => g.Key.SceneSortIndex)
            .ThenBy(g => g.Key.SceneName, StringComparer.CurrentCultureIgnoreCase)
            .Select(scene => new VariableUsageSceneGroup
            {
                SceneId = scene.Key.SceneId,
                SceneName = scene.Key.SceneName,
                SceneSortIndex = scene.Key.SceneSortIndex,
                Slides = scene
                    .GroupBy(d => (
                        d.Location!.SlideId,
                        d.Location.SlideName,
                        d.Location.SlideSortIndex))
                    .OrderBy(g => g.Key.SlideSortIndex)
                    .ThenBy(g => g.Key.SlideName, StringComparer.CurrentCultureIgnoreCase)
                    .Select(slide => new VariableUsageSlideGroup
                    {
                        SlideId = slide.Key.SlideId,
                        SlideName = slide.Key.SlideName,
                        SlideSortIndex = slide.Key.SlideSortIndex,
                        Entries = SortEntries(slide),
                    })
                    .ToList(),
            })
            .ToList();
    }

    /// <summary>
    /// Orders entries by the numeric value of EntryKind, then by ShortTitle ignoring case; two
    /// entries of one kind titled 'b' and 'A' come out as 'A', 'b'.
    /// </summary>
    internal static IReadOnlyList<VariableUsageDescription> SortEntries(IEnumerable<VariableUsageDescription> entries)
    {
        return entries
            .OrderBy(e => e.EntryKind)
            .ThenBy(e => e.ShortTitle, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }
}
