/*
 * Turns notifications from the player page into .NET events and gates automation waits on
 * failures. Each On... method raises one event through RaiseEvent, so an exception from a handler
 * is both rethrown to the caller and recorded. Failures, whether reported by OnAutomationFailed or
 * thrown by a handler, latch: the first is kept and automationFailed is set. From then on every
 * WaitForAutomationAsync throws that exception, including waits already in progress.
 * pendingVideoIds holds the page's latest list of videos still seeking and is used only to
 * annotate timeouts.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Serilog;

#nullable enable

namespace Zaldaren.PublishToMp4;

internal sealed class JavaScriptCallbacks
{
    internal const string AdvanceFrameCode = "window.GetPlayer().AdvanceFrame();";
    internal const string VideoFrameUpdateCode = "window.GetPlayer().UpdateVideoFrame('{0}', '{1}')";
    internal const string RequestNextFrameCode = "window.RequestNextFrame()";
    internal const string FailureReportPrefix = "Video automation failure reporting unavailable:";
    private const string VideoEventPlay = "play";
    private const string VideoEventPause = "pause";
    private const string VideoEventComplete = "complete";
    private const string VideoEventSeeked = "seek";
    private readonly ILogger logger;
    private readonly Lock failureLock = new();
    /// <summary>
    /// Set once and never reset, so it wakes all current and later waiters.
    /// </summary>
    private readonly AsyncManualResetEvent automationFailed = new(initialState: false, allowInliningAwaiters: false);
    private ExceptionDispatchInfo? automationFailure;
    private string pendingVideoIds = string.Empty;

    internal event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>>? SlideStarted;

    internal event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>>? MediaStarted;

    internal event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>>? MediaPaused;

    internal event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>>? ProjectStarted;

    internal event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string, VideoEvents, double>>? VideoEvent;

    internal event EventHandler? NextFrameReadyEvent;

    internal JavaScriptCallbacks(ILogger logger)
    {
        this.logger = logger;
    }

    public void JavaScriptObjectBound(string msg)
    {
        logger.Debug("JavaScript object successfully bound to host: {BindingMessage:l}", msg ?? string.Empty);
    }

    public void OnAutomationFailed(string operation, string detail)
    {
        var exception = new InvalidOperationException(
            "The player could not deliver a required video automation notification.");
        // The exception is never thrown here, so its stack trace is set to this call site before
        // it is logged and stored.
        ExceptionDispatchInfo.SetCurrentStackTrace(exception);
        exception.Data["Operation"] = operation;
        exception.Data["Detail"] = detail;
        logger.Error(
            exception,
            "Video automation notification failed Operation={Operation} Detail={Detail}",
            operation,
            detail);
        RecordAutomationFailure(exception);
    }

    public void OnNextFrameReady()
    {
        RaiseEvent(() => NextFrameReadyEvent?.Invoke(this, System.EventArgs.Empty));
    }

    public void OnProjectStarted(string slideId)
    {
        RaiseEvent(() => ProjectStarted?.Invoke(this, EventArgs.Create(slideId)));
    }

    public void OnSlideStarted(string slideId)
    {
        RaiseEvent(() => SlideStarted?.Invoke(this, EventArgs.Create(slideId)));
    }

    public void OnMediaStarted(string mediaId)
    {
        RaiseEvent(() => MediaStarted?.Invoke(this, EventArgs.Create(mediaId)));
    }

    public void OnMediaPaused(string mediaId)
    {
        RaiseEvent(() => MediaPaused?.Invoke(this, EventArgs.Create(mediaId)));
    }

    public void OnVideoEvent(string objId, string eventName, double currentTime)
    {
        // Mapping runs inside RaiseEvent, so an unknown event name also becomes a recorded
        // automation failure.
        RaiseEvent(() =>
            VideoEvent?.Invoke(this, EventArgs.Create(objId, MapVideoEventName(eventName), currentTime)));
    }

    /// <summary>
    /// Replaced in full on each call; the lock keeps it consistent with the read in
    /// WaitForNextFrameAsync.
    /// </summary>
    public void OnPendingVideoSeeksChanged(string videoIds)
    {
        using (failureLock.EnterScope())
        {
            pendingVideoIds = videoIds;
        }
    }

    internal async Task WaitForNextFrameAsync(Func<Task> operation)
    {
        var elapsed = Stopwatch.StartNew();
        try
        {
            // Timeouts come from the operation. They are rethrown with the pending seek ids and
            // the time waited attached in Data.
            await WaitForAutomationAsync(operation).ConfigureAwait(false);
        }
        catch (TimeoutException timeout)
        {
            lock (failureLock)
            {
                timeout.Data["VideoIds"] = pendingVideoIds;
            }
            timeout.Data["ElapsedMs"] = elapsed.Elapsed.TotalMilliseconds;
            throw;
        }
    }

    internal async Task WaitForAutomationAsync(Func<Task> operation)
    {
        // Checked first so that no new operation starts after a failure.
        ThrowIfAutomationFailed();
        var pendingOperation = operation();
        // WhenAny does not throw here; it only returns when the operation finishes or a failure is
        // recorded. The second check lets a failure win even if both happened, and only otherwise
        // is the operation awaited for its own result or exception.
        await Task.WhenAny(pendingOperation, automationFailed.WaitAsync()).ConfigureAwait(false);
        ThrowIfAutomationFailed();
        await pendingOperation.ConfigureAwait(false);
    }

    private void RecordAutomationFailure(Exception failure)
    {
        using (failureLock.EnterScope())
        {
            // Keeps only the first failure; later ones are dropped here.
            automationFailure ??= ExceptionDispatchInfo.Capture(failure);
            automationFailed.Set();
        }
    }

    private void ThrowIfAutomationFailed()
    {
        using (failureLock.EnterScope())
        {
            automationFailure?.Throw();
        }
    }

    private void RaiseEvent(Action eventAction)
    {
        try
        {
            eventAction();
        }
        catch (Exception exception)
        {
            RecordAutomationFailure(exception);
            throw;
        }
    }

    /// <summary>
    /// Unknown names throw ArgumentOutOfRangeException, and "seek" maps to Seeked.
    /// </summary>
    internal static VideoEvents MapVideoEventName(string videoEventName)
    {
        return videoEventName switch
        {
            VideoEventPlay => VideoEvents.Play,
            VideoEventPause => VideoEvents.Pause,
            VideoEventComplete => VideoEvents.Complete,
            VideoEventSeeked => VideoEvents.Seeked,
            _ => throw new ArgumentOutOfRangeException(nameof(videoEventName))
        };
    }
}
