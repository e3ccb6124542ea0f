/*
 * Counts and logs runs of consecutive identical frames. Each frame is passed to TrackFrame with
 * its predecessor. An equal pair extends the open run, and an unequal pair or a missing
 * predecessor closes it. Closing a run bumps DuplicateRunCount, updates LongestDuplicateRun and
 * logs where the run started. Complete closes a run still open after the last frame.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using Zaldaren.Drawing.Imaging;
using Serilog;

namespace Zaldaren.PublishToMp4;

internal sealed class DuplicateFrameTracker
{
    private int currentRunLength;
    private long currentRunStartFrame;
    private string currentRunSlideId;
    private IReadOnlyCollection<string> currentRunPlayingVideoIds;
    private readonly ILogger logger;
    private readonly Func<IReadOnlyCollection<string>> getPlayingVideoIds;
    internal int DuplicateRunCount { get; private set; }

    internal int LongestDuplicateRun { get; private set; }

    internal DuplicateFrameTracker(ILogger logger, Func<IReadOnlyCollection<string>> getPlayingVideoIds)
    {
        this.logger = logger;
        this.getPlayingVideoIds = getPlayingVideoIds;
    }

    /// <summary>
    /// If frames 11 and 12 each equal their predecessor, the run is StartFrame 11, RunLength 2, and
    /// it is logged when frame 13 differs. The slide and playing video ids are captured only at the
    /// run's start.
    /// </summary>
    internal void TrackFrame(Bitmap previousFrame, Bitmap currentFrame, long frameIndex, string slideId)
    {
        if (previousFrame is null ||
            !ImagingHelper.IsEqual(previousFrame, currentFrame))
        {
            CompleteRun();
            return;
        }

        if (currentRunLength == 0)
        {
            currentRunStartFrame = frameIndex;
            currentRunSlideId = slideId;
            currentRunPlayingVideoIds = getPlayingVideoIds();
        }

        currentRunLength++;
    }

    internal void Complete()
    {
        CompleteRun();
    }

    private void CompleteRun()
    {
        if (currentRunLength == 0)
        {
            return;
        }

        DuplicateRunCount++;
        LongestDuplicateRun = Math.Max(LongestDuplicateRun, currentRunLength);
        logger.Warning(
            "Duplicate frame run detected StartFrame={StartFrame} RunLength={RunLength} " +
            "SlideId={SlideId} PlayingVideos={PlayingVideos}",
            currentRunStartFrame,
            currentRunLength,
            currentRunSlideId,
            currentRunPlayingVideoIds);
        currentRunLength = 0;
    }
}
