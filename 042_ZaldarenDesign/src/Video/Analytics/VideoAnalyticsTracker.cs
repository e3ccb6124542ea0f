/*
 * Builds one "video-publish" analytics event per call from a video shape and the player service,
 * then hands it to the injected legacy analytics sink. TrackPublishTimeVideoAnalytics puts the
 * properties common to every video into a dictionary: preview flag, shape and slide dimensions,
 * embed flag, display mode, thumbnail type and variant flag. AddNativeVideoAnalytics then adds
 * file-level details to that same dictionary for non-embedded videos. The single Track call comes
 * last, so every key must be in place before it runs.
 */
using Zaldaren.ThreeSixty.Model;
using System.Drawing;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Model;
using System.Collections.Generic;

namespace Zaldaren.Design.Video.Analytics;

/// <summary>
/// Submits global analytics events related to video usage.
/// </summary>
public sealed class VideoAnalyticsTracker : IVideoAnalyticsTracker
{
    /// <summary>
    /// The event name and the property keys below are the field names sent in every event, so
    /// renaming a string renames the reported field.
    /// </summary>
    private const string VideoPublishEvent = "video-publish";
    private const string PublishPreviewKey = "video-publish-preview";
    private const string ShapeWidthKey = "video-shape-width";
    private const string ShapeHeightKey = "video-shape-height";
    private const string SlideWidthKey = "video-slide-width";
    private const string SlideHeightKey = "video-slide-height";
    private const string IsEmbeddedKey = "video-is-embedded";
    private const string DisplayModeKey = "video-display-mode";
    private const string ShowControlsKey = "video-show-controls";
    private const string HasCaptionsKey = "video-has-captions";
    private const string ThumbnailTypeKey = "video-thumbnail-type";
    private const string HasVariantsKey = "video-has-variants";
    /// <summary>
    /// Injected through the constructor; every publish event goes out through this sink.
    /// </summary>
    private readonly ILegacyAnalytics analytics;

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoAnalyticsTracker"/> class.
    /// </summary>
    /// <param name="analytics">The analytics instance.</param>
    public VideoAnalyticsTracker(ILegacyAnalytics analytics) => this.analytics = analytics;

    /// <inheritdoc />
    public void TrackPublishTimeVideoAnalytics(IVideoShape video, IPlayerService playerService)
    {
        bool previewing = playerService.Previewing;
        SizeF shapeSize = video.Size;
        Size slideSize = video.Slide.Size;
        var isEmbedded = video.IsWebObject;
        var displayMode = video.VideoDisplayMode;
        var thumbnailType = video.ThumbnailType;
        // Videos that do not implement ILocalizableVideo report false, never null.
        var hasVariants = (video as ILocalizableVideo)?.HasVideoVariants ?? false;

        // Display mode and thumbnail type are sent as readable strings; the other values are sent
        // as raw booleans and numbers.
        var analyticsData = new Dictionary<string, object>
        {
            { PublishPreviewKey, previewing },
            { ShapeWidthKey, shapeSize.Width },
            { ShapeHeightKey, shapeSize.Height },
            { SlideWidthKey, slideSize.Width },
            { SlideHeightKey, slideSize.Height },
            { IsEmbeddedKey, isEmbedded },
            { DisplayModeKey, displayMode.ToHumanReadableString() },
            { ThumbnailTypeKey, thumbnailType.ToHumanReadableString() },
            { HasVariantsKey, hasVariants },
        };
        // This must run before Track so the file keys land in the same event, and because
        // Dictionary.Add throws on a duplicate key, the keys it adds must not repeat any key
        // above.
        AddNativeVideoAnalytics(video, analyticsData);
        analytics.Track(VideoPublishEvent, analyticsData);
    }

    private void AddNativeVideoAnalytics(IVideoShape video, IDictionary<string, object> analyticsData)
    {
        // Embedded videos get only the common keys; none of the file keys below are added for
        // them.
        if (video.IsWebObject)
        {
            // embedded, do nothing
            return;
        }

        // When Asset is null, file format and byte count are still added, with null values, rather
        // than left out.
        var assetType = video.Asset?.AssetType;
        analyticsData.Add("video-file-format", assetType?.ToHumanReadableString());
        var byteCount = video.Asset?.Size;
        analyticsData.Add("video-byte-count", byteCount);

        // Divides by 1,000 to get seconds; if MovieDuration is an integer type the fraction is
        // dropped, so 2,500 becomes 2.
        var durationSeconds = video.MovieDuration / 1_000;
        analyticsData.Add("video-duration-seconds", durationSeconds);

        var showControls = video.ShowControls;
        analyticsData.Add(ShowControlsKey, showControls);

        // True only when the video implements IClosedCaptionedVideo and its captions asset is set;
        // otherwise false.
        var hasCaptions = (video as IClosedCaptionedVideo)?.ClosedCaptionsAsset != null;
        analyticsData.Add(HasCaptionsKey, hasCaptions);
    }
}
