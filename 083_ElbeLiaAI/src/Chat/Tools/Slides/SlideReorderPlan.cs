/*
 * Turns a partial list of reorder targets into a full slide order for one scene. Each item claims
 * its target slot, and every unmentioned slide fills the remaining slots in its current Index
 * order. Example: slides A, B, C, D at indices 0 to 3, with items D to 1 and A to 3 (1-based),
 * give D, B, A, C.
 */
using System.Linq;
using System;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Builds a complete zero-based slide order from a partial set of explicit reorder assignments.
/// </summary>
internal static class SlideReorderPlan
{
    /// <summary>
    /// Expects every item to have an Index, each target inside 0 to count minus 1, and no two items
    /// on the same slot; SlideReorderValidator checks these conditions. Ids are matched against
    /// UniqueKey ignoring case but are written into the result trimmed, as given.
    /// </summary>
    public static string[] BuildFinalSlideIds(
        IReadOnlyList<ISlide> slidesInScene,
        IReadOnlyList<SlideUpdateModel> items)
    {
        int slideCount = slidesInScene.Count;
        List<ISlide> orderedBefore = slidesInScene
            .OrderBy(static slide => slide.Index)
            .ToList();

        string[] finalIds = new string[slideCount];
        HashSet<string> mentionedIds = new(StringComparer.OrdinalIgnoreCase);

        foreach (SlideUpdateModel item in items)
        {
            string id = item.Id.Trim();
            int targetIndex = ToZeroBasedIndex(item);
            mentionedIds.Add(id);
            finalIds[targetIndex] = id;
        }

        List<string> fillerIds = orderedBefore
            .Where(slide => !mentionedIds.Contains(slide.UniqueKey))
            .Select(static slide => slide.UniqueKey)
            .ToList();

        // fillerIndex advances only when an empty slot is filled, so the filler slides keep their
        // relative order.
        int fillerIndex = 0;
        for (int position = 0; position < slideCount; position++)
        {
            if (finalIds[position] is null)
            {
                finalIds[position] = fillerIds[fillerIndex++];
            }
        }

        return finalIds;
    }

    /// <summary>
    /// Converts 1-based input by subtracting one, so 3 becomes 2; zero-based input passes through
    /// unchanged. Index must be non-null.
    /// </summary>
    public static int ToZeroBasedIndex(SlideUpdateModel item)
    {
        return item.UseZeroBasedIndex
            ? item.Index!.Value
            : item.Index!.Value - 1;
    }
}
