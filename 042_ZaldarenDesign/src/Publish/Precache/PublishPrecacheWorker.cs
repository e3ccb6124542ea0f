using System.IO;
using Zaldaren.Design.Video.Publish.Encoding;
using Zaldaren.IO;
using Zaldaren.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.Publish.Precache;

/// <summary>Pulls <see cref="PublishPrecacheRequest" />s off the shared <see cref="WaitingRequests" /> queue and encodes each one on its own dedicated work thread, so independent shapes' videos can be pre-cached in parallel.</summary>
internal sealed class PublishPrecacheWorker(int number,
    IVideoPublishingEncoder encoder,
    Queue<PublishPrecacheRequest> waitingRequests,
    Action<PublishPrecacheRequest, EncodeAndSaveResults> onComplete,
    ILogger logger,
    IErrorReporter errorReporter)
{
    private readonly int Number = number;
    private readonly IVideoPublishingEncoder Encoder = encoder;
    private Thread WorkThread;
    private readonly Queue<PublishPrecacheRequest> WaitingRequests = waitingRequests;
    /// <summary>
    /// Volatile because Stop and CancelCurrentRequest read and clear it from other threads while
    /// the loop thread sets it.
    /// </summary>
    private volatile PublishPrecacheRequest CurrentRequest;
    private volatile bool stopWorker;
    private readonly Action<PublishPrecacheRequest, EncodeAndSaveResults> OnComplete = onComplete;
    private readonly ILogger Logger = logger;
    private readonly IErrorReporter ErrorReporter = errorReporter;
    /// <summary>
    /// Auto-reset: each Set wakes at most one wait, and a Set made while the loop is busy is kept
    /// for the loop's next WaitOne.
    /// </summary>
    private readonly AutoResetEvent RestartProcessLoopEvent = new AutoResetEvent(false);

    /// <summary>Wakes a (possibly idle) worker so it picks up the head of <see cref="WaitingRequests" /> next: lazily starts the worker's dedicated <see cref="Thread" /> the first time, then signals <see cref="RestartProcessLoopEvent" />.</summary>
    public void CreateOrRestartWorkThread()
    {
        if (stopWorker)
            throw new InvalidOperationException("Cannot restart stopped worker");

        // Signalled before the thread is started, so the first WaitOne returns at once and the
        // queue is drained without waiting for a second call.
        RestartProcessLoopEvent.Set();

        // Not locked; a second concurrent first call could create two threads.
        if (WorkThread == null)
        {
            WorkThread = new Thread(ProcessRequests)
            {
                Name = $"Publish Pre-cache Worker {Number}",
                IsBackground = true,
            };
            WorkThread.Start();
        }
    }

    /// <summary>Cancels and discards whatever request this worker is currently encoding, without going through the normal <see cref="OnComplete" /> path.</summary>
    public void CancelCurrentRequest()
    {
        // Fair enough its still running even though the task is cancelled - nothing we can do about it.
        CurrentRequest?.Cleanup(true);
        CurrentRequest = null;
    }

    /// <summary>Cancels whatever request is currently in flight and wakes/terminates the worker loop, so its thread exits on its own after the current request finishes.</summary>
    public void Stop()
    {
        stopWorker = true;
        RestartProcessLoopEvent.Set();
        // Runs after stopWorker is set, so the loop takes no new request once this one ends.
        CurrentRequest?.Cleanup(true);
        CurrentRequest = null;
    }

    /// <summary>This worker thread's loop: sleep until <see cref="CreateOrRestartWorkThread" /> signals there's queued work, then keep dequeueing/encoding while the queue isn't empty (stopping early if <see cref="stopWorker" /> gets set in the meantime).</summary>
    private void ProcessRequests()
    {
        while (!stopWorker)
        {
            // Blocks with no timeout; only CreateOrRestartWorkThread or Stop let the loop go on.
            RestartProcessLoopEvent.WaitOne();

            while (!stopWorker)
            {
                // The queue is shared with other workers and producers, so the check for items and
                // the dequeue must happen under one lock.
                lock (WaitingRequests)
                {
                    if (stopWorker || WaitingRequests.Count == 0)
                        break;

                    CurrentRequest = WaitingRequests.Dequeue();
                }

                ProcessCurrentRequest();
            }
        }
    }

    private void ProcessCurrentRequest()
    {
        // Read once into a local, as another thread may null CurrentRequest while this runs.
        PublishPrecacheRequest request = CurrentRequest;
        if (request == null)
            return;

        Logger.Information("PublishPrecacheWorker {WorkerNumber} processing request for video asset {AssetGuid}...", Number, request.AssetGuid);

        EncodeAndSaveResults encodeResult = null;

        try
        {
            // An invalid or cancelled request skips the encode but still goes through the finally,
            // so OnComplete gets a null result.
            if (IsValid(request))
            {
                // Ensure contentFolder exists
                Directory.CreateDirectory(request.PlayerService.ContentFolder);

                encodeResult = this.Encoder.EncodeAndSave(request.VideoPublishArgs);
            }
        }
        catch (Exception e)
        {
            Logger.Error(e, "Exception in PublishPrecacheWorker {WorkerNumber} while processing request for video asset {AssetGuid}", Number, request.AssetGuid);
            ErrorReporter.SendSilentlyAsync(e).Forget();
        }
        finally
        {
            Logger.Information("PublishPrecacheWorker {WorkerNumber} finishing request for video asset {AssetGuid}...", Number, request.AssetGuid);

            // Runs on success, failure and cancellation alike, so no per-request folder is left
            // behind.
            DirectoryUtils.TryDeleteDirectory(request.PlayerService.ContentFolder);
            OnComplete(request, encodeResult); // <- Yes, even if we failed with an exception. We want everything to get cleaned up as normal.

            // Disposed after OnComplete, so the callback still sees a live request; once Cleanup
            // has run this call does nothing.
            request.Dispose();
            CurrentRequest = null;
        }
    }

    /// <summary>
    /// True only for a non-null asset whose working file name is set and names an existing file.
    /// </summary>
    public static bool ValidForEncoding(IVideoAsset asset) => asset != null &&
                                                              (!string.IsNullOrEmpty(asset.WorkingFilename) && File.Exists(asset.WorkingFilename));
    private static bool IsValid(PublishPrecacheRequest request)
    {
        if (request.PlayerService.Cancelled)
            return false;

        // Cancellation is checked again after the asset and file checks; the asset must also still
        // match the Guid captured in the request.
        return request.VideoPublishArgs.VideoAsset?.Guid == request.AssetGuid && ValidForEncoding(request.VideoPublishArgs.VideoAsset) && !request.PlayerService.Cancelled;
    }
}
