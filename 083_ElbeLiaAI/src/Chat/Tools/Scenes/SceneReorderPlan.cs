/*
 * Checks a scene reorder request, then expands it into a complete new ordering of scene ids.
 * Validate must return null before BuildFinalSceneIds runs, because the builder assumes each
 * target index is in range and used once. Scenes that no item names keep their relative order and
 * fill the remaining positions.
 */
using Zaldaren.Design;
#nullable enable

namespace ElbeLia.AI.Chat.Tools.Scenes;
using Design = Zaldaren.Design;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Args;
using Design;

/// <summary>
/// Maps validated reorder input to a complete final scene permutation.
/// </summary>
internal static class JqSceneReorderPlan
{
    /// <summary>
    /// Places each named scene at its target slot, then fills the empty slots with the unnamed
    /// scenes in their current order. For example, scenes A, B, C, D with one item D at one-based
    /// index 1 give D, A, B, C.
    /// </summary>
    public static string[] BuildFinalSceneIds(
        IScenes scenes,
        IReadOnlyList<SceneUpdateModel> items)
    {
        var sceneCount = scenes.Count;
        var ordered = scenes.OrderBy(scene => scene.Index).ToList();
        var finalSceneIds = new string[sceneCount];
        // Item ids are trimmed and then matched against scene UniqueKey ignoring case when
        // deciding which scenes were already placed.
        var mentionedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (SceneUpdateModel item in items)
        {
            var sceneId = item.Id.Trim();
            var zeroBasedIndex = ToZeroBasedIndex(item);
            mentionedIds.Add(sceneId);
            finalSceneIds[zeroBasedIndex] = sceneId;
        }

        var unspecified = ordered
            .Where(scene => !mentionedIds.Contains(scene.UniqueKey))
            .Select(scene => scene.UniqueKey)
            .ToList();

        // u walks the unnamed scenes in index order, so each empty slot takes the next one.
        var u = 0;
        for (var i = 0; i < sceneCount; i++)
        {
            if (finalSceneIds[i] is null)
            {
                finalSceneIds[i] = unspecified[u++];
            }
        }

        return finalSceneIds;
    }

    /// <summary>
    /// Uses the same conversion as the validator, so one-based index 3 maps to slot 2 and
    /// zero-based index 3 stays 3.
    /// </summary>
    public static int ToZeroBasedIndex(SceneUpdateModel item)
    {
        if (!item.UseZeroBasedIndex)
        {
            return item.Index!.Value - 1;
        }

        return item.Index!.Value;
    }
}

/// <summary>
/// Validates reorder payload before any scene mutation runs.
/// </summary>
internal static class SceneReorderValidator
{
    /// <summary>
    /// Returns the first problem found as a message ending with the scene inventory, or null when
    /// every index is in range and no two items share a target slot.
    /// </summary>
    public static string? Validate(
        IScenes scenes,
        IReadOnlyList<SceneUpdateModel> items)
    {
        var sceneCount = scenes.Count;
        var sceneInventory = SceneListFormatter.FormatSceneList(scenes);
        var usedZeroBasedIndices = new HashSet<int>();

        foreach (SceneUpdateModel item in items)
        {
            var requestedIndex = item.Index!.Value;
            int zeroBasedIndex;

            if (item.UseZeroBasedIndex)
            {
                if (requestedIndex < 0 || requestedIndex >= sceneCount)
                {
                    return Format(
                        "index {0} is out of range. With useZeroBasedIndex true, valid index values are 0 through {1}. {2}",
                        requestedIndex,
                        sceneCount - 1,
                        sceneInventory);
                }

                zeroBasedIndex = requestedIndex;
            }
            else
            {
                if (requestedIndex is < 1 || requestedIndex > sceneCount)
                {
                    return Format(
                        "index {0} is out of range. This story has {1} scene(s) (use 1-based index values 1 through {1}). {2}",
                        requestedIndex,
                        sceneCount,
                        sceneInventory);
                }

                zeroBasedIndex = requestedIndex - 1;
            }

            // Duplicates are compared after conversion to zero-based, so zero-based 0 and
            // one-based 1 in the same request collide.
            if (!usedZeroBasedIndices.Add(zeroBasedIndex))
            {
                return Format(
                    "Two or more reorder objects use the same index ({0}). Each target index must be unique. {1}",
                    requestedIndex,
                    sceneInventory);
            }
        }

        return null;
    }

    private static string Format(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
