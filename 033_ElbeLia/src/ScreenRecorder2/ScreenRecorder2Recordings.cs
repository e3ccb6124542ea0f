/*
 * Selects captured recordings from a set of assets and hides them. InLibrary keeps captured,
 * non-alternate-format videos that count as in the library, newest first. Unused narrows that list
 * to recordings with no consumers. Hide marks each mutable recording hidden if not used, adding it
 * to the undo group first when one is given; entries that are not mutable are skipped.
 */
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.ScreenRecorder2;

internal static class ScreenRecorder2Recordings
{
    public static IReadOnlyList<IVideoAsset> InLibrary(IEnumerable<IAsset> assets) =>
        assets.OfType<IVideoAsset>()
            .Where(asset => asset.Origin == VideoAssetOrigin.Captured && !asset.IsAlternateFormat && IsInLibrary(asset))
            .OrderByDescending(asset => asset.DateAdded)
            .ToList();

    public static IReadOnlyList<IVideoAsset> Unused(IEnumerable<IAsset> assets) =>
        InLibrary(assets).Where(asset => asset.Consumers.Count == 0).ToList();

    public static void Hide(IEnumerable<IVideoAsset> recordings, IUndoGroup? undoGroup)
    {
        foreach (var recording in recordings)
        {
            if (recording is not IMutableAsset mutable)
            {
                continue;
            }

            undoGroup?.Add(recording as IHistoryData);
            mutable.IsHiddenIfNotUsed = true;
        }
    }

    /// <summary>
    /// Any consumer keeps an asset in the library whatever its flags; otherwise it must be
    /// imported, not hidden and not deleted, so hiding drops unused recordings from later results.
    /// </summary>
    private static bool IsInLibrary(IAsset asset) =>
        asset.Consumers.Count > 0 || (asset.IsImported && !asset.IsHiddenIfNotUsed && !asset.IsDeleted);
}
