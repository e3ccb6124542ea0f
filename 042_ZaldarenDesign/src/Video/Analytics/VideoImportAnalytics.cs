/*
 * Sends "video-import" analytics events through the global Instances.Analytics sink, in two
 * shapes. The public overload for file imports reads resolution, format, byte count and
 * whole-second duration from a VideoSupportCalculator and tracks them directly. The overload for
 * embedded online videos records ImportEmbed as the source, plus the embed URI's host and the
 * embed dimensions, and routes them through a private overload that makes the same Track call.
 * Both shapes share one event name, so they differ only in which keys are present.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Video.Analytics;

/// <summary>
/// Submits global analytics events related to video import usage.
/// </summary>
public static class VideoImportAnalytics
{
    private const string ImportSourceKey = "video-import-source";
    private const string ResolutionWidthKey = "video-resolution-width";
    private const string ResolutionHeightKey = "video-resolution-height";
    private const string FileFormatKey = "video-file-format";
    private const string ByteCountKey = "video-byte-count";
    private const string DurationSecondsKey = "video-duration-seconds";

    private const string EmbeddedHostKey = "embedded-video-host";
    private const string EmbeddedWidthKey = "embedded-video-width";
    private const string EmbeddedHeightKey = "embedded-video-height";

    /// <summary>
    /// Reported as the host when the embed URI is relative, because a relative Uri has no host to
    /// read.
    /// </summary>
    private const string RelativeUriHostname = "<relative>";

    /// <summary>
    /// Submits video import analytics.
    /// </summary>
    /// <param name="source">The import source.</param>
    /// <param name="videoInfo">The video information.</param>
    public static void TrackImport(
        VideoImportSource source,
        VideoSupportCalculator videoInfo)
    {
        // Duration is cast to int, which truncates toward zero, so 90.9 seconds is sent as 90.
        var videoProperties = new Dictionary<string, object>
        {
            { ImportSourceKey, source.ToHumanReadableString() },
            { ResolutionWidthKey, videoInfo.Resolution.Width },
            { ResolutionHeightKey, videoInfo.Resolution.Height },
            { FileFormatKey, videoInfo.AssetType.ToHumanReadableString() },
            { ByteCountKey, videoInfo.ByteCount },
            { DurationSecondsKey, (int)videoInfo.Duration.TotalSeconds },
        };

        Zaldaren.Instances.Analytics.Track("video-import", videoProperties);
    }

    /// <summary>
    /// Submits video import analytics for embedded sources.
    /// </summary>
    /// <param name="embeddedVideo">The embedded video model.</param>
    public static void TrackImport(IOnlineVideo embeddedVideo)
    {
        // A null embedded video sends no event at all, and the caller gets no error.
        if (embeddedVideo is null)
        {
            return;
        }

        TrackImport(new Dictionary<string, object>
        {
            { ImportSourceKey, VideoImportSource.ImportEmbed.ToHumanReadableString() },
            { EmbeddedHostKey, GetUriHostname(embeddedVideo.EmbedUri) },
            { EmbeddedWidthKey, embeddedVideo.Dimensions.Width },
            { EmbeddedHeightKey, embeddedVideo.Dimensions.Height },
        });
    }

    /// <summary>
    /// Maps a URI to the host value sent in the event: null gives null, an absolute URI gives its
    /// Host, and a relative URI gives the placeholder.
    /// </summary>
    private static string? GetUriHostname(Uri? uri)
    {
        if (uri == null)
        {
            return null;
        }

        // This check must come before reading Host, because Uri.Host throws
        // InvalidOperationException for relative URIs.
        if (uri.IsAbsoluteUri)
        {
            return uri.Host;
        }

        return RelativeUriHostname;
    }

    /// <summary>
    /// Used only by the embedded overload; it sends the same event name as the file-import path.
    /// </summary>
    private static void TrackImport(
        Dictionary<string, object> videoProperties)
    {
        Zaldaren.Instances.Analytics.Track("video-import", videoProperties);
    }
}
