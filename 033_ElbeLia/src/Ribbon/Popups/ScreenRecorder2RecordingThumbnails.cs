using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Diagnostics;
using ElbeLia.ScreenRecorder2;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Ribbon.Popups;

/// <summary>
/// The source-picker gallery's thumbnail strip.
///
/// Reads each recording's first frame in the background, one read at a time,
/// caches the frames per asset and lets the gallery repaint when one lands.
/// </summary>
internal sealed class ScreenRecorder2RecordingThumbnails : IDisposable
{
    private static readonly ILogger Logger = Loggers.Capture;

    /// <summary>
    /// Upper bound for a thumbnail; FitWithin scales the frame size to fit inside 160 by 90.
    /// </summary>
    private static readonly Size ThumbnailSize = new(160, 90);

    private readonly JoinableTaskFactory joinableTaskFactory;
    /// <summary>
    /// A null value marks a failed read. It stays cached, so the read is not retried until
    /// ForgetFailedReads.
    /// </summary>
    private readonly Dictionary<Guid, Image?> thumbnails = new();
    /// <summary>
    /// Assets with a read in flight, mapped to the latest callback to notify.
    /// </summary>
    private readonly Dictionary<Guid, Action> pending = new();
    /// <summary>
    /// Bumped by Clear. Reads started under an older generation discard their result.
    /// </summary>
    private long generation;

    // one read at a time
    private SemaphoreSlim decodeGate = new(1);

    public ScreenRecorder2RecordingThumbnails(JoinableTaskFactory joinableTaskFactory)
    {
        this.joinableTaskFactory = joinableTaskFactory;
    }

    public void Dispose() => Clear();

    /// <summary>
    /// Returns the thumbnail when it has loaded, otherwise null — then starts
    /// reading it and calls <paramref name="ready"/> from the main thread once it
    /// has.
    /// </summary>
    public Image? Get(IVideoAsset asset, Action ready)
    {
        // A cached null, a failed read, is returned without reading again.
        if (thumbnails.TryGetValue(asset.Guid, out var thumbnail))
            return thumbnail;

        // one read per asset; the latest caller is notified when it lands
        var reading = pending.ContainsKey(asset.Guid);
        pending[asset.Guid] = ready;

        if (!reading)
            Zaldaren.JoinableTaskExtensions.Forget(joinableTaskFactory.RunAsync(() => LoadAsync(asset)));

        return null;
    }

    /// <summary>
    /// Drops the thumbnails that failed to read, so the next load reads them again.
    /// </summary>
    public void ForgetFailedReads()
    {
        // ToList takes a snapshot, because removing entries while enumerating the dictionary would
        // throw.
        foreach (var asset in thumbnails.Where(entry => entry.Value is null).Select(entry => entry.Key).ToList())
            thumbnails.Remove(asset);
    }

    /// <summary>
    /// Drops every frame and abandons every read in flight.
    /// </summary>
    public void Clear()
    {
        foreach (var thumbnail in thumbnails.Values)
            thumbnail?.Dispose();

        thumbnails.Clear();
        pending.Clear();

        // A fresh gate lets reads started after Clear skip the queue of abandoned reads. The
        // abandoned reads release the gate they captured.
        decodeGate = new SemaphoreSlim(1);
        Interlocked.Increment(ref generation);
    }

    private async Task LoadAsync(IVideoAsset asset)
    {
        var id = asset.Guid;
        // The generation and the gate are captured before leaving the main thread, so a Clear in
        // between is detected.
        var loadGeneration = Interlocked.Read(ref generation);
        var gate = decodeGate;

        // Decoding runs on the thread pool, off the UI thread.
        await TaskScheduler.Default;

        await gate.WaitAsync().ConfigureAwait(false);
        Image? thumbnail = null;
        try
        {
            // The decode is skipped if the cache was cleared while waiting or the file is missing.
            // The result then stays null.
            if (Interlocked.Read(ref generation) == loadGeneration && !asset.IsMissing)
            {
                var path = asset.WorkingFilename;

                // A file without a video stream gives Size.Empty.
                var frameSize = MediaInfoReader.ReadMediaInfo(path)
                    .VideoStreams.FirstOrDefault()?.Size ?? Size.Empty;

                thumbnail = ThumbnailGenerator.GetVideoThumbnail(
                    path, ScreenRecorder2FrameSize.FitWithin(frameSize, ThumbnailSize));
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or InvalidOperationException or ArgumentException)
        {
            // one source losing its thumbnail must not stop the others loading
            Logger.LogWarning(e, "Could not read a thumbnail for screen recording {AssetGuid}.", id);
        }
        finally
        {
            gate.Release();
        }

        // The dictionaries are read and written only on the main thread.
        await joinableTaskFactory.SwitchToMainThreadAsync();

        // Stale or no-longer-requested results are disposed, not cached.
        if (loadGeneration != Interlocked.Read(ref generation) || !pending.Remove(id, out var ready))
        {
            thumbnail?.Dispose();
            return;
        }

        // Null is cached as well, so a failed read does not restart on every paint.
        thumbnails[id] = thumbnail;
        ready();
    }
}
