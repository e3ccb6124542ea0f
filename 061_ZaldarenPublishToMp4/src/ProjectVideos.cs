/*
 * Keeps each project video's latest state, playback time and frame revision, keyed by absolute
 * video id. Every read and write holds videoLock. Each update swaps in a new immutable VideoInfo,
 * so lists and snapshots handed to callers are copies that later updates do not change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.PublishToMp4;

internal sealed class ProjectVideos
{
    private readonly ILogger logger;
    private readonly Dictionary<string, VideoInfo> videos;
    private readonly Lock videoLock = new();

    internal ProjectVideos(ILogger logger)
    {
        this.logger = logger;
        videos = new Dictionary<string, VideoInfo>();
    }

    /// <summary>
    /// Unknown means the video's frame changed without a state change: it adds 1 to FrameRevision
    /// and keeps the stored state. A Playing video at revision 2 becomes Playing at revision 3 with
    /// the new time, while any other state keeps the revision. A new video reported as Unknown is
    /// stored as Unknown at revision 1.
    /// </summary>
    internal void AddOrUpdate(string absoluteVideoId, VideoState newState, double currentTime)
    {
        using (videoLock.EnterScope())
        {
            videos.TryGetValue(absoluteVideoId, out var video);
            var frameRevision = (video?.FrameRevision ?? 0) +
                                (newState == VideoState.Unknown ? 1L : 0L);
            if (newState == VideoState.Unknown && video is not null)
            {
                newState = video.CurrentState;
            }
            if (video is null)
            {
                logger.Information("Adding project video for AbsoluteVideoId '{AbsoluteVideoId}'", absoluteVideoId);
            }
            logger.Verbose("Changing state of AbsoluteVideoId '{AbsoluteVideoId}' to '{ToHumanReadableString}'", absoluteVideoId, newState.ToHumanReadableString());
            videos[absoluteVideoId] = new VideoInfo(absoluteVideoId, newState, currentTime, frameRevision);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id never added.
    /// </summary>
    internal VideoInfo GetVideo(string absoluteVideoId)
    {
        using (videoLock.EnterScope())
        {
            return videos[absoluteVideoId];
        }
    }

    internal IReadOnlyDictionary<string, long> CreateFrameRevisionSnapshot()
    {
        using (videoLock.EnterScope())
        {
            return videos.ToDictionary(pair => pair.Key, pair => pair.Value.FrameRevision);
        }
    }

    internal IReadOnlyList<VideoInfo> GetPlayingVideos()
    {
        using (videoLock.EnterScope())
        {
            return videos.Values.Where(v => v.CurrentState == VideoState.Playing).ToList();
        }
    }
}

internal sealed class VideoInfo
{
    public string Id { get; }

    public VideoState CurrentState { get; }

    public double CurrentTime { get; }

    public long FrameRevision { get; }

    public VideoInfo(string id, VideoState state, double time, long frameRevision)
    {
        Id = id;
        CurrentState = state;
        CurrentTime = time;
        FrameRevision = frameRevision;
    }
}
