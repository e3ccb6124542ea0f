/*
 * Polls the playing videos after the player has been asked to advance, until every one reports a
 * frame revision different from the snapshot taken before the advance. Time, delay and the
 * recording flag come in as delegates, so the caller owns the clock. It returns an empty list once
 * no video is stale or recording stops, and throws TimeoutException after 30 seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.PublishToMp4;

internal static class AdvanceFrameWaitPolicy
{
    internal const int DelayMilliseconds = 75;
    internal static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
    internal static async Task<IReadOnlyList<string>> WaitForVideoUpdatesAsync(
        Func<IReadOnlyList<VideoInfo>> getPlayingVideos,
        IReadOnlyDictionary<string, long> previousFrameRevisions,
        Func<int, Task> delayAsync,
        Func<TimeSpan> getElapsed,
        Func<bool> isRecording)
    {
        while (isRecording())
        {
            var staleVideoIds = FindStaleVideoIds(getPlayingVideos(), previousFrameRevisions);
            if (staleVideoIds.Count == 0)
            {
                return staleVideoIds;
            }

            if (getElapsed() >= Timeout)
            {
                // The timeout exception carries the stale ids and the elapsed time in its Data.
                throw new TimeoutException(
                    "A video frame did not become ready before the capture deadline.")
                {
                    Data =
                    {
                        ["VideoIds"] = string.Join(", ", staleVideoIds),
                        ["ElapsedMs"] = getElapsed().TotalMilliseconds
                    }
                };
            }

            var remaining = Timeout - getElapsed();
            if (remaining > TimeSpan.Zero)
            {
                // The delay is capped by the time left: with 40 ms remaining it waits 40 ms, not
                // 75.
                await delayAsync(
                    (int)Math.Min(DelayMilliseconds, Math.Ceiling(remaining.TotalMilliseconds)))
                    .ConfigureAwait(false);
            }
        }

        return [];
    }

    private static IReadOnlyList<string> FindStaleVideoIds(
        IReadOnlyList<VideoInfo> playingVideos,
        IReadOnlyDictionary<string, long> previousFrameRevisions)
    {
        var stale = new List<string>();
        foreach (var video in playingVideos)
        {
            // A video missing from the snapshot is compared with 0, so it counts as stale only
            // while its revision is 0.
            previousFrameRevisions.TryGetValue(video.Id, out var previousRevision);
            if (video.FrameRevision == previousRevision)
            {
                stale.Add(video.Id);
            }
        }

        return stale;
    }
}
