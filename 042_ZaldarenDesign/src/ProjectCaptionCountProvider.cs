/*
 * Finds the video and audio media assets in a project that have no closed captions for the
 * project's primary language, for the project title bar. Each public method drives the same lazy
 * enumeration: every shape from the project is checked for its own video, the 360-degree
 * background videos on its backing slide, its own audio and its captionable audio. A set of asset
 * Guids shared across one walk makes each uncaptioned asset appear at most once. The results are
 * counted, listed or filtered by media type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Provides caption counts for the project title bar.
/// </summary>
public sealed class ProjectCaptionCountProvider : IProjectCaptionCountProvider
{
    /// <summary>
    /// Read again on every query, so results always reflect the project's current shapes and
    /// primary language.
    /// </summary>
    private readonly IProjectBase project;

    public ProjectCaptionCountProvider(IProjectBase project)
    {
        this.project = project;
    }

    public bool AnyUncaptionedPrimaryMedia()
    {
        // The enumeration is lazy, so Any stops at the first uncaptioned asset without walking the
        // remaining shapes.
        return EnumerateUncaptionedPrimaryMedia().Any();
    }

    /// <summary>
    /// Runs one full walk and tallies each yielded item by its tag, so an asset shared by two video
    /// shapes adds 1 to UncaptionedVideoCount, not 2.
    /// </summary>
    public ProjectCaptionCount UncaptionedPrimaryMediaCounts()
    {
        var videoCount = 0;
        var audioCount = 0;

        foreach (var media in EnumerateUncaptionedPrimaryMedia())
        {
            switch (media.Type)
            {
                case MediaAssetType.Video:
                    videoCount++;
                    break;

                case MediaAssetType.Audio:
                    audioCount++;
                    break;
            }
        }

        return new ProjectCaptionCount
        {
            UncaptionedVideoCount = videoCount,
            UncaptionedAudioCount = audioCount
        };
    }

    public IList<IMediaAsset> UncaptionedPrimaryMediaAssets()
    {
        return EnumerateUncaptionedPrimaryMedia()
            .Select(media => media.Media)
            .ToList();
    }

    /// <summary>
    /// The caller owns seenAssetGuids, so repeated calls across shapes skip assets already
    /// returned. The result is lazy, and the set is only updated as it is enumerated.
    /// </summary>
    public IEnumerable<IMediaAsset> UncaptionedPrimaryMediaAssets(IShape shape, HashSet<Guid> seenAssetGuids)
    {
        return EnumerateUncaptionedPrimaryMedia(
                shape,
                project.Languages?.PrimaryLanguage,
                seenAssetGuids)
            .Select(media => media.Media);
    }

    /// <summary>
    /// Excludes audio, so only the shape's own video and 360-degree background videos are checked.
    /// </summary>
    public IList<IMediaAsset> UncaptionedPrimaryMediaVideos()
    {
        return EnumerateUncaptionedPrimaryMedia(
                includeAudio: false)
            .Select(media => media.Media)
            .ToList();
    }

    /// <summary>
    /// Excludes video, so only the shape's own audio and its captionable audio are checked.
    /// </summary>
    public IList<IMediaAsset> UncaptionedPrimaryMediaAudio()
    {
        return EnumerateUncaptionedPrimaryMedia(
                includeVideo: false)
            .Select(media => media.Media)
            .ToList();
    }

    /// <summary>
    /// A fresh Guid set per call means deduplication spans all shapes of this walk but never
    /// carries over between calls.
    /// </summary>
    private IEnumerable<(MediaAssetType Type, IMediaAsset Media)> EnumerateUncaptionedPrimaryMedia(
        bool includeUncaptionable = false,
        bool includeVideo = true,
        bool includeAudio = true)
    {
        var primaryLanguage = project.Languages?.PrimaryLanguage;
        var seenAssetGuids = new HashSet<Guid>();

        foreach (var shape in project.GetAllShapes())
        {
            foreach (var media in EnumerateUncaptionedPrimaryMedia(
                         shape,
                         primaryLanguage,
                         seenAssetGuids,
                         includeUncaptionable,
                         includeVideo,
                         includeAudio))
            {
                yield return media;
            }
        }
    }

    /// <summary>
    /// Yield order per shape is its own video, then background videos, then its own audio, then
    /// captionable audio. An asset met first as video is therefore tagged Video and later skipped
    /// as audio.
    /// </summary>
    private static IEnumerable<(MediaAssetType Type, IMediaAsset Media)> EnumerateUncaptionedPrimaryMedia(
        IShape shape,
        ILanguage? primaryLanguage,
        HashSet<Guid> seenAssetGuids,
        bool includeUncaptionable = false,
        bool includeVideo = true,
        bool includeAudio = true)
    {
        if (includeVideo)
        {
            // The as-cast yields null when the shape is not a captioned video, and
            // GetUncaptionedMedia returns null for that.
            var video = GetUncaptionedMedia(
                shape as IClosedCaptionedVideo,
                primaryLanguage,
                seenAssetGuids,
                includeUncaptionable);
            if (video != null)
            {
                yield return (MediaAssetType.Video, video);
            }

            if (shape is IThreeSixtyDegreeImageShape threeSixtyDegreeShape)
            {
                foreach (var backgroundVideo in threeSixtyDegreeShape.BackingSlide
                             .FindThreeSixtyDegreeMediaMarkers()
                             .OfType<IClosedCaptionedVideo>())
                {
                    var backgroundVideoMedia = GetUncaptionedMedia(
                        backgroundVideo,
                        primaryLanguage,
                        seenAssetGuids,
                        includeUncaptionable);
                    if (backgroundVideoMedia != null)
                    {
                        yield return (MediaAssetType.Video, backgroundVideoMedia);
                    }
                }
            }
        }

        if (includeAudio)
        {
            var audio = GetUncaptionedMedia(
                shape as IClosedCaptionedAudio,
                primaryLanguage,
                seenAssetGuids,
                includeUncaptionable);
            if (audio != null)
            {
                yield return (MediaAssetType.Audio, audio);
            }

            // The captionable audio is copied into a list before the loop starts.
            var captionableAudio = shape.GetCaptionableAudio().ToList();

            foreach (var audioShape in captionableAudio)
            {
                var captionableAudioMedia = GetUncaptionedMedia(
                    audioShape,
                    primaryLanguage,
                    seenAssetGuids,
                    includeUncaptionable);
                if (captionableAudioMedia != null)
                {
                    yield return (MediaAssetType.Audio, captionableAudioMedia);
                }
            }
        }
    }

    private static IMediaAsset? GetUncaptionedMedia<T>(
        IClosedCaptionedMedia<T>? media,
        ILanguage? primaryLanguage,
        HashSet<Guid> seenAssetGuids,
        bool includeUncaptionable = false)
        where T : IClosedCaptionedMedia<T>
    {
        // Returns null when there is no media, no captionable media asset, no IMediaAsset, or an
        // asset already returned in this walk.
        if (media?.CaptionableMediaAsset?.Asset is not IMediaAsset asset ||
            seenAssetGuids.Contains(asset.Guid))
        {
            return null;
        }

        // Uncaptionable assets are skipped but not recorded, so each later occurrence is checked
        // again.
        if (!includeUncaptionable && asset.IsUncaptionable)
        {
            return null;
        }

        // Item2 false means no captions exist for the language. Only then is the Guid recorded, so
        // captioned assets are never added to the set.
        if (!media.GetClosedCaptionsAssetForLanguage(primaryLanguage).Item2)
        {
            seenAssetGuids.Add(asset.Guid);
            return asset;
        }

        return null;
    }

    /// <summary>
    /// Tags each yielded item so the counting method can split the tally by type.
    /// </summary>
    private enum MediaAssetType
    {
        Video,
        Audio
    }
}
