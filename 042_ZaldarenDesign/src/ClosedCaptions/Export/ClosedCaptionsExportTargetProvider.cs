/*
 * Walks a project's scenes, slides and shapes to find the captioned audio and video items that
 * have captions for a language, and turns each into an export target. Targets are numbered in the
 * order they are found. A repeat of the same media asset, captions asset, type and language is
 * dropped. GetTargets also snapshots each target's captions, while HasTargets only checks whether
 * any target exists and stops at the first one.
 */
using System;
using System.Linq;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsExportTargetProvider : IClosedCaptionsExportTargetProvider
{
    /// <summary>
    /// Sorting by ProjectOrder keeps discovery order, and ToList forces every snapshot to be taken
    /// before the list is returned.
    /// </summary>
    public IReadOnlyList<ClosedCaptionsExportTarget> GetTargets(IProject project, ILanguage language)
    {
        // Each listed target saves its captions to a temp file now; the export reads and deletes it.
        return EnumerateTargets(project, language)
            .OrderBy(target => target.ProjectOrder)
            .Select(target => target.CaptureCaptionsSnapshot())
            .ToList();
    }

    /// <summary>
    /// Because enumeration is lazy, Any stops after the first target found, and no snapshot is
    /// taken.
    /// </summary>
    public bool HasTargets(IProject project, ILanguage language)
    {
        return EnumerateTargets(project, language).Any();
    }

    /// <summary>
    /// A null project yields nothing. The dedupe set and the order counter live for the whole walk,
    /// so media reused on several slides becomes a target only the first time it is met.
    /// </summary>
    private static IEnumerable<ClosedCaptionsExportTarget> EnumerateTargets(IProject project, ILanguage language)
    {
        if (project is null)
        {
            yield break;
        }

        var dedupeKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var projectOrder = 0;

        foreach (var scene in project.GetAllScenes())
        {
            foreach (var slide in scene.Slides)
            {
                foreach (var shape in slide.GetAllShapesAcrossStatesAndLayers())
                {
                    var targets = new List<ClosedCaptionsExportTarget>();
                    AddShapeTargets(targets, dedupeKeys, ref projectOrder, scene, slide, shape, language);
                    foreach (var target in targets)
                    {
                        yield return target;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks up to four sources: the shape itself as audio, the shape itself as video, its
    /// captionable audio children, and the video markers on a 360-degree image's backing slide. A
    /// shape that is both audio and video can add one target for each type, because the type is
    /// part of the dedupe key.
    /// </summary>
    private static void AddShapeTargets(ICollection<ClosedCaptionsExportTarget> targets, ISet<string> dedupeKeys, ref int projectOrder, IScene scene, ISlide slide, IShape shape, ILanguage language)
    {
        if (shape is IClosedCaptionedAudio audio)
        {
            AddTarget(targets, dedupeKeys, ref projectOrder, scene, slide, shape, audio, ClosedCaptionsExportMediaType.Audio, language);
        }

        if (shape is IClosedCaptionedVideo video)
        {
            AddTarget(targets, dedupeKeys, ref projectOrder, scene, slide, shape, video, ClosedCaptionsExportMediaType.Video, language);
        }

        // A null child list is treated as empty, and the shape itself is skipped when it shows up
        // among its own children.
        foreach (var child in shape.GetCaptionableAudio() ?? [])
        {
            if (child == shape)
            {
                continue;
            }

            // Every child that is a shape is tried as audio; AddTarget drops it when it has no
            // captions for the language.
            if (child is IShape childShape)
            {
                AddTarget(targets, dedupeKeys, ref projectOrder, scene, slide, childShape, child, ClosedCaptionsExportMediaType.Audio, language);
            }

            // A child that is also video is tried as video too, except for a 360-degree marker
            // without video.
            if (child is IClosedCaptionedVideo childVideo &&
                child is IShape childVideoShape &&
                (child is not Design.ThreeSixtyDegreeMedia.Model.IThreeSixtyDegreeMediaMarker marker || marker.HasVideo))
            {
                AddTarget(targets, dedupeKeys, ref projectOrder, scene, slide, childVideoShape, childVideo, ClosedCaptionsExportMediaType.Video, language);
            }
        }

        if (shape is Design.Shapes.IThreeSixtyDegreeImageShape threeSixtyShape)
        {
            // Markers are found through the image's backing slide, and a missing backing slide or
            // marker list yields none. Only markers with video are added, cast to video media and
            // recorded under the outer slide.
            foreach (var marker in threeSixtyShape.BackingSlide?.FindThreeSixtyDegreeMediaMarkers() ?? [])
            {
                if (marker.HasVideo)
                {
                    AddTarget(targets, dedupeKeys, ref projectOrder, scene, slide, marker, (IClosedCaptionedVideo)marker, ClosedCaptionsExportMediaType.Video, language);
                }
            }
        }
    }

    /// <summary>
    /// Adds a target only when captions exist for the language and both assets are present, and
    /// only the first time its dedupe key is seen. projectOrder increases only when a target is
    /// added, so orders run 0, 1, 2 without gaps.
    /// </summary>
    private static void AddTarget<T>(ICollection<ClosedCaptionsExportTarget> targets, ISet<string> dedupeKeys, ref int projectOrder, IScene scene, ISlide slide, IShape shape, IClosedCaptionedMedia<T> media, ClosedCaptionsExportMediaType mediaType, ILanguage language)
       where T : IClosedCaptionedMedia<T>
    {
        var (captionsAsset, captionsFound) = media.GetClosedCaptionsAssetForLanguage(language);
        var mediaAsset = media.CaptionableMediaAsset?.Asset;
        if (!captionsFound || captionsAsset is null || mediaAsset is null)
        {
            return;
        }

        var dedupeKey = CreateDedupeKey(mediaAsset, captionsAsset, mediaType, language);
        if (!dedupeKeys.Add(dedupeKey))
        {
            return;
        }

        targets.Add(new ClosedCaptionsExportTarget(
            projectOrder,
            scene.GetNameForLanguage(language),
            slide.DisplayNameForLanguage(language),
            GetMediaName(mediaAsset, shape, language),
            mediaType,
            language,
            captionsAsset));
        projectOrder++;
    }

    /// <summary>
    /// Joins the media Guid, captions Guid, type and language name with "|". For example, the same
    /// assets added once as Audio and once as Video give two keys that differ only in the type
    /// part. A null language contributes an empty name.
    /// </summary>
    private static string CreateDedupeKey(IAsset mediaAsset, IAsset captionsAsset, ClosedCaptionsExportMediaType mediaType, ILanguage language)
    {
        return string.Join("|", new object?[]
        {
            mediaAsset.Guid,
            captionsAsset.Guid,
            mediaType,
            language?.Name ?? string.Empty
        });
    }

    /// <summary>
    /// Uses the language's variant of the media asset when there is one. It then takes the first
    /// non-blank value among that asset's display name, its original file name and the shape's
    /// display name.
    /// </summary>
    private static string GetMediaName(IAsset mediaAsset, IShape shape, ILanguage language)
    {
        if (mediaAsset.Variants?.HasVariantForLanguage(language) ?? false)
        {
            var variantAsset = mediaAsset.Variants.GetAssetForLanguage(language);
            mediaAsset = variantAsset ?? mediaAsset;
        }

        return FirstNonEmpty(
            mediaAsset.DisplayName,
            mediaAsset.OriginalFilename,
            shape.DisplayName);
    }

    /// <summary>
    /// Returns an empty string when every value is null, empty or whitespace.
    /// </summary>
    private static string FirstNonEmpty(params string?[] values)
    {
        return values.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value)) ?? string.Empty;
    }
}
