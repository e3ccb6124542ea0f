/*
 * Turns a flat list of project references into a scene, slide and layer tree for display.
 * GroupBySceneThenSlide keeps only entries that are not Other and have a location, groups them by
 * the scene part of each location, then groups each scene by slide. Each slide gets a flat sorted
 * entry list and layer sub-groups built by GroupByLayer. Groups order by sort index first, with
 * names compared case-insensitively in the current culture as the tie-breaker. Other entries stay
 * outside the tree and are reached through GetOtherEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Groups <see cref="ProjectReference"/> descriptions using their <see cref="ProjectReference.Location"/>.
/// </summary>
internal static class ProjectReferenceGrouper
{
    /// <summary>
    /// Other entries come back in input order whatever their Location, so callers can render them
    /// apart from the scene tree.
    /// </summary>
    public static IReadOnlyList<ProjectReference> GetOtherEntries(IReadOnlyList<ProjectReference> descriptions) =>
        descriptions.Where(d => d.IsOther).ToList();

    /// <summary>
    /// This is the filter GroupBySceneThenSlide relies on, which is why the Location accesses after
    /// it use the null-forgiving operator.
    /// </summary>
    public static IReadOnlyList<ProjectReference> GetGroupableEntries(IReadOnlyList<ProjectReference> descriptions) =>
        descriptions.Where(d => !d.IsOther && d.Location != null).ToList();

    /// <summary>
    /// Scene/slide groups omit both <see cref="ProjectReference.IsOther"/> synthetic entries and
    /// entries without a <see cref="ProjectReference.Location"/>.
    /// </summary>
    public static IReadOnlyList<ProjectReferenceSceneGroup> GroupBySceneThenSlide(IReadOnlyList<ProjectReference> descriptions)
    {
        var groupable = GetGroupableEntries(descriptions);
        // With nothing groupable, a shared empty array is returned instead of running the
        // grouping.
        if (groupable.Count == 0)
        {
            return Array.Empty<ProjectReferenceSceneGroup>();
        }

        // The scene key is the whole tuple, so two locations with the same SceneId but different
        // names or sort indexes form separate groups. GroupKind sorts by the enum's numeric value
        // before the scene index. Each slide's Entries holds all of its entries, including layered
        // ones, so an entry on a layer appears both there and in its layer group.
        return groupable
            .GroupBy(d => (d.Location!.GroupKind, d.Location.SceneId, d.Location.SceneName, d.Location.SceneSortIndex))
            .OrderBy(g => g.Key.GroupKind)
            .ThenBy(g => g.Key.SceneSortIndex)
            .ThenBy(g => g.Key.SceneName, StringComparer.CurrentCultureIgnoreCase)
            .Select(scene => new ProjectReferenceSceneGroup
            {
                GroupKind = scene.Key.GroupKind,
                SceneId = scene.Key.SceneId,
                SceneName = scene.Key.SceneName,
                SceneSortIndex = scene.Key.SceneSortIndex,
                Slides = scene
                    .GroupBy(d => (d.Location!.SlideId, d.Location.SlideName, d.Location.SlideSortIndex))
                    .OrderBy(g => g.Key.SlideSortIndex)
                    .ThenBy(g => g.Key.SlideName, StringComparer.CurrentCultureIgnoreCase)
                    .Select(slide => new ProjectReferenceSlideGroup
                    {
                        SlideId = slide.Key.SlideId,
                        SlideName = slide.Key.SlideName,
                        SlideSortIndex = slide.Key.SlideSortIndex,
                        Entries = SortEntries(slide),
                        Layers = GroupByLayer(slide.ToList())
                    })
                    .ToList()
            })
            .ToList();
    }

    /// <summary>
    /// Layer sub-groups under a slide. On-slide entries use <c>LayerId == Guid.Empty</c>;
    /// layer entries group by <see cref="ProjectReference.Location"/>, then each layer's
    /// entries follow the same entry-kind ordering as the slide's own entries.
    /// </summary>
    internal static IReadOnlyList<ProjectReferenceLayerGroup> GroupByLayer(IReadOnlyList<ProjectReference> slideEntries)
    {
        // When no entry sits on a layer, a slide gets no layer sub-groups. Otherwise, on-slide
        // entries form their own group with LayerId Guid.Empty, and their LayerSortIndex of 0 puts
        // that group first.
        if (!slideEntries.Any(entry => entry.Location!.IsOnLayer))
        {
            return Array.Empty<ProjectReferenceLayerGroup>();
        }

        return slideEntries
            .GroupBy(entry => (entry.Location!.LayerId, entry.Location!.LayerName, entry.Location!.LayerSortIndex))
            .OrderBy(g => g.Key.LayerSortIndex)
            .ThenBy(g => g.Key.LayerName, StringComparer.CurrentCultureIgnoreCase)
            .Select(layer => new ProjectReferenceLayerGroup
            {
                LayerId = layer.Key.LayerId,
                LayerName = layer.Key.LayerName,
                LayerSortIndex = layer.Key.LayerSortIndex,
                Entries = SortEntries(layer)
            })
            .ToList();
    }

    /// <summary>
    /// Entries sort by the numeric value of EntryKind, then by ShortTitle ignoring case. A null
    /// title sorts before any non-null title.
    /// </summary>
    internal static IReadOnlyList<ProjectReference> SortEntries(IEnumerable<ProjectReference> entries) =>
        entries
            .OrderBy(e => (int)e.EntryKind)
            .ThenBy(e => e.ShortTitle, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
}
