/*
 * Checks a scene's reorder items before a new order is built, returning the first problem as a
 * message, or null when every item passes. Each item's Index is range-checked according to its own
 * UseZeroBasedIndex flag. It is then normalized to zero-based, so duplicates are caught even when
 * items use different numbering styles. Messages are formatted with the invariant culture.
 */
using System.Globalization;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Validates reorder targets against the scenes they explicitly mention.
/// </summary>
internal static class SlideReorderValidator
{
    /// <summary>
    /// An empty item list yields null. Example with 4 slides: 1-based 5 fails with "1 through 4",
    /// and zero-based 4 fails with "0 through 3". A 1-based 2 and a zero-based 1 both map to slot
    /// 1, so the second one is reported as a duplicate, quoting its own index value. Index is
    /// assumed non-null.
    /// </summary>
    public static string? Validate(
        int slideCountInScene,
        string sceneDisplayName,
        IReadOnlyList<SlideUpdateModel> items)
    {
        HashSet<int> seenZeroBasedIndices = new();

        foreach (SlideUpdateModel item in items)
        {
            int index = item.Index!.Value;
            int zeroBasedIndex;

            if (item.UseZeroBasedIndex)
            {
                if (index < 0 || index >= slideCountInScene)
                {
                    return Format(
                        "index {0} is out of range for scene '{2}'. With useZeroBasedIndex true, valid index values are 0 through {1}.",
                        index,
                        slideCountInScene - 1,
                        sceneDisplayName);
                }

                zeroBasedIndex = index;
            }
            else
            {
                if (index < 1 || index > slideCountInScene)
                {
                    return Format(
                        "index {0} is out of range for scene '{2}'. That scene has {1} slide(s) (use 1-based index values 1 through {1}).",
                        index,
                        slideCountInScene,
                        sceneDisplayName);
                }

                zeroBasedIndex = index - 1;
            }

            if (!seenZeroBasedIndices.Add(zeroBasedIndex))
            {
                return Format(
                    "Two or more reorder objects in scene '{1}' use the same index ({0}). Each target index within a scene must be unique.",
                    index,
                    sceneDisplayName);
            }
        }

        return null;

        static string Format(string format, params object?[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
