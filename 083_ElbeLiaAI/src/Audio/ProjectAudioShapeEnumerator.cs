/*
 * Lists shapes bound to project audio assets, optionally followed by markers that lack playable
 * audio, and yields each shape once by case-insensitive unique key. Assets that are another
 * asset's language variant are skipped as roots. Each root is swapped for its display-language
 * variant when a non-primary language is shown. FindByUniqueKey searches the full list, empty
 * markers included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Translation;

namespace ElbeLia.AI.Audio;

/// <summary>
/// Provides a single shared way to enumerate every shape bound to a playable project audio asset.
/// </summary>
internal static class ProjectAudioShapeEnumerator
{
    public static IEnumerable<IShape> EnumerateShapes(
        IProject? project,
        Func<IAudioAsset, bool>? includeAsset = null,
        bool includeEmptyMarkers = false)
    {
        includeAsset ??= static asset => !asset.IsMissing;

        // Because this is an iterator, the default filter and this check run only when enumeration
        // starts, and a null project yields nothing.
        if (project is null)
        {
            yield break;
        }

        ILanguage? displayLanguage = GetDisplayLanguage(project);
        var audioAssets = project.Assets.OfType<IAudioAsset>().ToList();
        // Example: root A has French variant B. B is never walked directly, but while French is
        // displayed A resolves to B.
        var variantGuids = audioAssets
            .SelectMany(asset => asset.Variants.GetAssetGuids())
            .ToHashSet();
        var seenShapeKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (IAudioAsset asset in audioAssets.Where(asset => !variantGuids.Contains(asset.Guid)))
        {
            IAudioAsset resolvedAsset = displayLanguage is null
                ? asset
                : asset.Variants.GetAssetForLanguage(displayLanguage) as IAudioAsset ?? asset;

            if (resolvedAsset.IsMissing || !includeAsset(resolvedAsset))
            {
                continue;
            }

            foreach (IShape shape in resolvedAsset.Consumers.OfType<IShape>().Where(IsAudioShape))
            {
                // Binding is tested first so that consumers tied to a different asset never claim
                // a key.
                if (IsBoundToAsset(shape, resolvedAsset) && seenShapeKeys.Add(shape.UniqueKey))
                {
                    yield return shape;
                }
            }
        }

        if (!includeEmptyMarkers)
        {
            yield break;
        }

        // Shares the key set, so markers already yielded above are not repeated.
        foreach (IShape shape in EnumerateEmptyMarkers(project, seenShapeKeys))
        {
            yield return shape;
        }
    }

    public static IShape? FindByUniqueKey(IProject? project, string? uniqueKey)
    {
        if (project is null || string.IsNullOrEmpty(uniqueKey))
        {
            return null;
        }

        // Stops at the first case-insensitive match.
        return EnumerateShapes(project, includeEmptyMarkers: true)
            .FirstOrDefault(shape => string.Equals(shape.UniqueKey, uniqueKey, StringComparison.OrdinalIgnoreCase));
    }

    private static IEnumerable<IShape> EnumerateEmptyMarkers(
        IProject project,
        HashSet<string> seenShapeKeys)
    {
        // A null shape list is treated as empty, and markers on a 360-degree image's backing slide
        // are checked too.
        foreach (IShape shape in project.GetAllShapes() ?? [])
        {
            if (shape is IMarkerShape markerShape &&
                !HasPlayableAudio(markerShape) &&
                seenShapeKeys.Add(markerShape.UniqueKey))
            {
                yield return markerShape;
            }

            if (shape is IThreeSixtyDegreeImageShape { BackingSlide: { } backingSlide })
            {
                foreach (IThreeSixtyDegreeMediaMarker marker in backingSlide.FindThreeSixtyDegreeMediaMarkers())
                {
                    if (!HasPlayableAudio(marker) && seenShapeKeys.Add(marker.UniqueKey))
                    {
                        yield return marker;
                    }
                }
            }
        }
    }

    private static ILanguage? GetDisplayLanguage(IProject project)
    {
        // Null means assets are used as they are: in single-language projects, or while the
        // primary language is showing.
        return project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage()
            ? project.Languages.DisplayLanguage
            : null;
    }

    private static bool IsAudioShape(IShape shape)
    {
        return shape is ISound or IMarkerShape or IThreeSixtyDegreeMediaMarker;
    }

    private static bool IsBoundToAsset(IShape shape, IAudioAsset resolvedAsset)
    {
        // 360-degree markers reach their asset through AudioAsset, and other shapes through Asset.
        IAsset? asset = shape is IThreeSixtyDegreeMediaMarker marker
            ? marker.AudioAsset?.Asset
            : shape.Asset;

        return asset is not null && asset.Guid == resolvedAsset.Guid;
    }

    /// <summary>
    /// A plain marker needs a non-missing audio asset, a sound accepts any non-missing asset, and a
    /// 360-degree marker reports HasAudio itself.
    /// </summary>
    internal static bool HasPlayableAudio(IShape shape)
    {
        return shape switch
        {
            IThreeSixtyDegreeMediaMarker marker => marker.HasAudio,
            IMarkerShape marker => marker.Asset is IAudioAsset { IsMissing: false },
            ISound sound => sound.Asset is { IsMissing: false },
            _ => false
        };
    }
}
