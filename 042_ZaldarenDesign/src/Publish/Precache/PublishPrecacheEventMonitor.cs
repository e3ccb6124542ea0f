/*
 * Turns project, asset, publish-settings and shape notifications into queued events and replays
 * them one at a time on the main thread, so that the precache work manager is updated in a fixed
 * order. Message and event callbacks, which may arrive on any thread, only wrap their data in a
 * small record and call EnqueueEvent; a single drain loop, started on demand, dispatches each
 * record to a Process method. Most Process methods follow the same order: remove the affected
 * shapes from the work manager, await one UncacheEncodingsAsync, then add them back with a reason.
 * Shapes that have been added are tracked by subscribing to their SizeChanged and
 * CompressOnPublishChanged events, and size changes are debounced per shape with a five-second
 * delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Publish.Precache;

internal sealed partial class PublishPrecacheEventMonitor : IDisposable
{
    private readonly Serilog.ILogger Logger;
    private readonly IErrorReporter ErrorReporter;
    private readonly IBackgroundJobManager BackgroundJobManager;
    private readonly JoinableTaskFactory JoinableTaskFactory;
    private readonly PublishPrecacheWorkManager WorkManager;
    /// <summary>
    /// Guarded by locking on the queue itself, because EnqueueEvent can run on any thread while the
    /// drain loop dequeues on the main thread.
    /// </summary>
    private readonly Queue<IPrecacheEvent> PendingEvents = new();
    /// <summary>
    /// Doubles as the set of tracked shapes: several Process methods skip a shape that has no entry
    /// here. Values are the exact delegates that were subscribed, kept so they can be removed
    /// later.
    /// </summary>
    private readonly Dictionary<IVideoShape, EventHandler> SizeChangedHandlersByShape = new();
    private readonly Dictionary<IVideoShape, EventHandler> CompressOnPublishChangedHandlersByShape = new();
    /// <summary>
    /// Holds the newest resize delay source per shape. A delay or complete event whose source is no
    /// longer the stored one is treated as stale.
    /// </summary>
    private readonly Dictionary<IVideoShape, CancellationTokenSource> ResizeCancellationTokenSourceByShape = new();
    /// <summary>
    /// True from the moment a drain loop is scheduled until it finds the queue empty, so at most
    /// one loop runs at a time. It is set and cleared under the queue lock, except in the loop's
    /// outer catch.
    /// </summary>
    private volatile bool ProcessEventsIsRunning;
    /// <summary>
    /// Nullable so Dispose can drop it; on a repeated Dispose the null-conditional call skips the
    /// subscriptions.
    /// </summary>
    private CompositeDisposable? CompositeDisposable;

    public PublishPrecacheEventMonitor(
        PublishPrecacheWorkManager workManager,
        IBackgroundJobManager backgroundJobManager,
        JoinableTaskFactory joinableTaskFactory,
        ApplicationDispatcher.IMessageDispatcher messageDispatcher,
        IErrorReporter errorReporter,
        Serilog.ILogger logger)
    {
        // Adds a PublishPrecache property with the value true to every event logged through this
        // logger.
        Logger = logger.ForContext("PublishPrecache", true);
        Logger.Information("Readying PublishPrecacheEventMonitor...");

        WorkManager = workManager;
        JoinableTaskFactory = joinableTaskFactory;
        ErrorReporter = errorReporter;
        BackgroundJobManager = backgroundJobManager;
        // Abandon requests from the job manager follow the same queued path as project disposal;
        // Dispose unsubscribes.
        BackgroundJobManager.AbandonProjectJobs += OnAbandonProjectJobs;

        // Disposing this composite ends all five message subscriptions at once. Every handler only
        // enqueues a record.
        CompositeDisposable =
        [
            messageDispatcher.GetObservable<ProjectFile.Messages.Disposing>().Subscribe(OnProjectDisposing),
            messageDispatcher.GetObservable<Project.Messages.ProjectReadyForBackgroundProcessing>().Subscribe(OnProjectReadyForBackgroundProcessing),
            messageDispatcher.GetObservable<AssetMessages.ConsumerAdded>().Subscribe(OnConsumerAdded),
            messageDispatcher.GetObservable<AssetMessages.ConsumerRemoved>().Subscribe(OnConsumerRemoved),
            messageDispatcher.GetObservable<PublishCompressionSettingsChanged>().Subscribe(OnPublishCompressionSettingsChanged)
        ];
    }

    public void Dispose()
    {
        // Subscriptions are ended first so no new events are queued while tracking is torn down.
        CompositeDisposable?.Dispose();
        CompositeDisposable = null;

        if (BackgroundJobManager is not null)
        {
            BackgroundJobManager.AbandonProjectJobs -= OnAbandonProjectJobs;
        }

        // Run blocks the caller until the switch to the main thread and UntrackAll finish, since
        // UntrackAll throws off the UI thread and the shape dictionaries are touched only there.
        JoinableTaskFactory.Run(async () =>
        {
            await JoinableTaskFactory.SwitchToMainThreadAsync();
            UntrackAll();
        });
    }

    /// <summary>
    /// Enqueueing and checking the flag under one lock closes the race with the loop: either the
    /// running loop sees the new item before its empty check, or the flag is already false and a
    /// new loop is started. For example, if two threads enqueue at once, the first sets the flag
    /// and starts the loop, and the second only adds its item.
    /// </summary>
    private void EnqueueEvent(IPrecacheEvent precacheEvent)
    {
        lock (PendingEvents)
        {
            PendingEvents.Enqueue(precacheEvent);

            if (ProcessEventsIsRunning)
            {
                return;
            }

            ProcessEventsIsRunning = true;
        }

        // Started outside the lock and not awaited; failures are caught and reported inside
        // ProcessEventsAsync.
        JoinableTaskFactory.RunAsync(ProcessEventsAsync).Forget();
    }

    /// <summary>
    /// Drains the queue on the main thread. Each event is awaited to completion, including its
    /// uncache awaits, before the next is dequeued, so handlers never interleave.
    /// </summary>
    private async Task ProcessEventsAsync()
    {
        try
        {
            await JoinableTaskFactory.SwitchToMainThreadAsync();

            while (true)
            {
                IPrecacheEvent precacheEvent;

                lock (PendingEvents)
                {
                    // Clearing the flag inside the same lock as the empty check is what lets
                    // EnqueueEvent know that it must start a new loop.
                    if (PendingEvents.Count == 0)
                    {
                        ProcessEventsIsRunning = false;
                        return;
                    }

                    precacheEvent = PendingEvents.Dequeue();
                }

                try
                {
                    // ConfigureAwait(true) keeps the continuation on the main thread, which every
                    // Process method checks and which is the only thread that touches the shape
                    // dictionaries.
                    await ProcessEventAsync(precacheEvent).ConfigureAwait(true);
                }
                catch (Exception exception)
                {
                    var precacheEventName = precacheEvent.GetType().Name;
                    Logger.Error(exception, "Exception processing {PrecacheEventName} event", precacheEventName);
                    ErrorReporter.SendSilentlyAsync(exception).Forget();
                }
            }
        }
        catch (Exception exception)
        {
            // Reached only if something outside the per-event catch fails, such as the switch to
            // the main thread. Clearing the flag lets the next EnqueueEvent start a fresh loop,
            // and any items still queued wait until then.
            ProcessEventsIsRunning = false;
            Logger.Error(exception, "Exception processing queue events");
            ErrorReporter.SendSilentlyAsync(exception).Forget();
        }
    }

    private async Task ProcessEventAsync(IPrecacheEvent precacheEvent)
    {
        switch (precacheEvent)
        {
            case ProjectReadyForBackgroundProcessingEvent:
                await ProcessProjectReadyForBackgroundProcessingAsync().ConfigureAwait(true);
                break;
            case AbandonProjectJobsEvent:
                ProcessAbandonProjectJobs();
                break;
            case ConsumerAddedEvent consumerAddedEvent:
                await ProcessConsumerAddedAsync(consumerAddedEvent).ConfigureAwait(true);
                break;
            case ConsumerRemovedEvent consumerRemovedEvent:
                await ProcessConsumerRemovedAsync(consumerRemovedEvent).ConfigureAwait(true);
                break;
            case PublishCompressionSettingsChangedEvent publishCompressionSettingsChangedEvent:
                await ProcessPublishCompressionSettingsChangedAsync(publishCompressionSettingsChangedEvent).ConfigureAwait(true);
                break;
            case ShapeSizeChangeStartEvent shapeSizeChangeStartEvent:
                ProcessShapeSizeChangeStart(shapeSizeChangeStartEvent);
                break;
            case ShapeSizeChangeCompleteEvent shapeSizeChangeCompleteEvent:
                await ProcessShapeSizeChangeCompleteAsync(shapeSizeChangeCompleteEvent).ConfigureAwait(true);
                break;
            case CompressOnPublishChangedEvent compressOnPublishChangedEvent:
                await ProcessCompressOnPublishChangedAsync(compressOnPublishChangedEvent).ConfigureAwait(true);
                break;
            default:
                // This throw is caught by the per-event catch in the loop, so an unknown record is
                // reported rather than stopping the queue.
                throw new InvalidOperationException("Unknown queue event type");
        }
    }

    private void OnProjectReadyForBackgroundProcessing(Project.Messages.ProjectReadyForBackgroundProcessing _)
    {
        EnqueueEvent(new ProjectReadyForBackgroundProcessingEvent());
    }

    /// <summary>
    /// Rebuilds precache work for every video shape in the project that has a non-empty AssetGuid.
    /// All removals happen before a single uncache pass, then each shape is tracked and added back
    /// with a null asset argument, so the whole shape is queued rather than one asset.
    /// </summary>
    private async Task ProcessProjectReadyForBackgroundProcessingAsync()
    {
        Logger.Information("PublishPrecacheEventMonitor received ProjectReadyForBackgroundProcessing...");

        ThreadHelper.ThrowIfNotOnUIThread();

        var project = PublishPrecacheWorkManager.CurrentProject;
        if (project is null)
        {
            Logger.Warning("Project not available; existing videos will not be pre-cached");
            return;
        }

        if (!project.IsReadyForBackgroundProcessing)
        {
            Logger.Warning("Project not ready for background processing; existing videos will not be pre-cached");
            return;
        }

        // Materialised once so that the removal pass and the re-add pass see the same shapes.
        var shapes = project.GetAllShapes().OfType<IVideoShape>().Where(shape => shape.AssetGuid != Guid.Empty).ToList();

        foreach (var shape in shapes)
        {
            WorkManager.RemoveShapeOrAsset(shape);
        }

        await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);

        foreach (var shape in shapes)
        {
            TrackShape(shape);
            WorkManager.AddShapeOrAsset(shape, null, VideoEncodeReason.PrecacheProjectOpen);
        }

        LogState("ProjectReadyForBackgroundProcessing");
    }

    private void OnProjectDisposing(ProjectFile.Messages.Disposing message)
    {
        // Ignores disposal of any project file other than the current one.
        if (message.ProjectFile != ProjectFile.Current)
        {
            return;
        }

        // Requests are cancelled at once on the message thread; the queued event cancels again and
        // untracks on the main thread.
        WorkManager.CancelRequests();
        EnqueueEvent(new AbandonProjectJobsEvent());
    }

    private void OnAbandonProjectJobs(object? sender, EventArgs e)
    {
        EnqueueEvent(new AbandonProjectJobsEvent());
    }

    /// <summary>
    /// Stops all pending work and drops all shape tracking, including pending resize delays.
    /// </summary>
    private void ProcessAbandonProjectJobs()
    {
        Logger.Information("PublishPrecacheEventMonitor received AbandonProjectJobs...");

        ThreadHelper.ThrowIfNotOnUIThread();
        WorkManager.CancelRequests();
        UntrackAll();

        LogState("AbandonProjectJobs");
    }

    private void OnConsumerAdded(AssetMessages.ConsumerAdded message)
    {
        EnqueueEvent(new ConsumerAddedEvent(message.AssetGuid, message.Consumers));
    }

    /// <summary>
    /// Handles shapes that start using an asset. Empty asset guids are ignored. Only consumers that
    /// are video shapes and appear in the current project's set of shapes using this asset are
    /// processed, and they are re-added for this asset alone.
    /// </summary>
    private async Task ProcessConsumerAddedAsync(ConsumerAddedEvent consumerAddedEvent)
    {
        if (consumerAddedEvent.AssetGuid == Guid.Empty)
        {
            return;
        }

        Logger.Information("PublishPrecacheEventMonitor received ConsumerAdded for asset {AssetGuid}...", consumerAddedEvent.AssetGuid);

        ThreadHelper.ThrowIfNotOnUIThread();
        // Yields once, so the project scan below runs in a later main-thread continuation rather
        // than inline.
        await Task.Yield().ConfigureAwait(true);

        // A HashSet gives constant-time membership checks against the consumer list below.
        var shapesWithVideoAsset = new HashSet<IVideoShape>(ProjectVideoShapesWithAssetGuid(consumerAddedEvent.AssetGuid));
        var videoShapes = consumerAddedEvent.Consumers.OfType<IVideoShape>().ToList();
        var usedShapes = new List<IVideoShape>();

        foreach (var shape in videoShapes)
        {
            if (!shapesWithVideoAsset.Contains(shape))
            {
                continue;
            }

            if (!ShapeUsesVideoAsset(shape, consumerAddedEvent.AssetGuid))
            {
                Logger.Information("PublishPrecacheEventMonitor ignoring non-video asset {AssetGuid}", consumerAddedEvent.AssetGuid);
                continue;
            }

            usedShapes.Add(shape);
        }

        foreach (var shape in usedShapes)
        {
            WorkManager.RemoveShapeOrAsset(shape, consumerAddedEvent.AssetGuid);
        }

        await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);

        foreach (var shape in usedShapes)
        {
            TrackShape(shape);
            WorkManager.AddShapeOrAsset(shape, consumerAddedEvent.AssetGuid, VideoEncodeReason.PrecacheConsumerAdd);
        }

        LogState("ConsumerAdded");
    }

    private void OnConsumerRemoved(AssetMessages.ConsumerRemoved message)
    {
        EnqueueEvent(new ConsumerRemovedEvent(message.AssetGuid, message.Consumers));
    }

    /// <summary>
    /// Handles shapes that stop using an asset. Only tracked shapes are touched, and only the entry
    /// for this asset is removed. A shape stays tracked while it still has another video asset in a
    /// precache language; for example, a shape with asset A in one language and asset B in another
    /// keeps its tracking when A is removed. One uncache pass follows the loop.
    /// </summary>
    private async Task ProcessConsumerRemovedAsync(ConsumerRemovedEvent consumerRemovedEvent)
    {
        if (consumerRemovedEvent.AssetGuid == Guid.Empty)
        {
            return;
        }

        Logger.Information("PublishPrecacheEventMonitor received ConsumerRemoved for asset {AssetGuid}...", consumerRemovedEvent.AssetGuid);

        ThreadHelper.ThrowIfNotOnUIThread();
        await Task.Yield().ConfigureAwait(true);

        foreach (var shape in consumerRemovedEvent.Consumers.OfType<IVideoShape>().ToArray())
        {
            if (!SizeChangedHandlersByShape.ContainsKey(shape))
            {
                continue;
            }

            WorkManager.RemoveShapeOrAsset(shape, consumerRemovedEvent.AssetGuid);

            if (!ShapeUsesOtherVideoAsset(shape, consumerRemovedEvent.AssetGuid))
            {
                UntrackShape(shape);
            }
        }

        await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);
        LogState("ConsumerRemoved");
    }

    /// <summary>
    /// Runs for every SizeChanged raise and only queues a start record; debouncing happens in
    /// ProcessShapeSizeChangeStart.
    /// </summary>
    private void OnShapeSizeChanged(IVideoShape shape)
    {
        EnqueueEvent(new ShapeSizeChangeStartEvent(shape));
    }

    /// <summary>
    /// Debounces resizes per shape. Each start replaces the shape's source and cancels the previous
    /// one, so only the last resize in a burst produces a complete event. For example, resizes at 0
    /// s and 2 s: the first delay is cancelled at 2 s, and the second ends at 7 s, giving one
    /// rebuild.
    /// </summary>
    private void ProcessShapeSizeChangeStart(ShapeSizeChangeStartEvent shapeSizeChangeStartEvent)
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        var shape = shapeSizeChangeStartEvent.Shape;

        ResizeCancellationTokenSourceByShape.TryGetValue(shape, out var oldResizeCancellationTokenSource);
        var newResizeSource = new CancellationTokenSource();
        // The new source is stored before the old one is cancelled, so the old delay, when it
        // wakes, is no longer current.
        ResizeCancellationTokenSourceByShape[shape] = newResizeSource;

        oldResizeCancellationTokenSource?.Cancel();
        oldResizeCancellationTokenSource?.Dispose();

        JoinableTaskFactory.RunAsync(
            async () =>
            {
                try
                {
                    // A later start may already have replaced this source before the delegate
                    // began running.
                    if (!IsCurrentForShapeResize(shape, newResizeSource))
                    {
                        return;
                    }

                    try
                    {
                        // The delay runs off the main thread; the explicit switch below returns to
                        // the main thread before the dictionary is read again.
                        await Task.Delay(TimeSpan.FromSeconds(5), newResizeSource.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancelled by a newer resize of the same shape or by untracking.
                        return;
                    }

                    await JoinableTaskFactory.SwitchToMainThreadAsync();

                    // Checked again because state may have changed during the five seconds.
                    if (!IsCurrentForShapeResize(shape, newResizeSource))
                    {
                        return;
                    }

                    // The source travels with the event so that processing can confirm it is still
                    // the current one once the event is dequeued.
                    EnqueueEvent(new ShapeSizeChangeCompleteEvent(shape, newResizeSource));
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "Exception during size delay for shape {ShapeGuid}", shape.Guid);
                    ErrorReporter.SendSilentlyAsync(exception).Forget();
                }
            }).Forget();
    }

    /// <summary>
    /// Applies a debounced resize. A complete event is stale if another resize started after it was
    /// queued. The current source is removed and disposed before the tracking check, so an
    /// untracked shape leaves nothing behind.
    /// </summary>
    private async Task ProcessShapeSizeChangeCompleteAsync(ShapeSizeChangeCompleteEvent shapeSizeChangeCompleteEvent)
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        var shape = shapeSizeChangeCompleteEvent.Shape;
        var source = shapeSizeChangeCompleteEvent.CancellationTokenSource;

        if (!IsCurrentForShapeResize(shape, source))
        {
            return;
        }

        ResizeCancellationTokenSourceByShape.Remove(shape);
        source.Dispose();

        if (!SizeChangedHandlersByShape.ContainsKey(shape))
        {
            return;
        }

        Logger.Information("PublishPrecacheEventMonitor size change delay complete for shape {ShapeGuid}", shape.Guid);

        WorkManager.RemoveShapeOrAsset(shape);
        await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);
        // Re-added with a null asset argument, so all of the shape's work is requeued with the
        // size-change reason.
        WorkManager.AddShapeOrAsset(shape, null, VideoEncodeReason.PrecacheShapeSizeChange);

        LogState("ShapeSizeChangeComplete");
    }

    private bool IsCurrentForShapeResize(IVideoShape shape, CancellationTokenSource source)
    {
        // Compares by reference to the exact source the delay was started with.
        return ResizeCancellationTokenSourceByShape.TryGetValue(shape, out var current) && ReferenceEquals(current, source);
    }

    private void OnPublishCompressionSettingsChanged(PublishCompressionSettingsChanged message)
    {
        EnqueueEvent(new PublishCompressionSettingsChangedEvent(message.PreviousPublishSettingsXml));
    }

    /// <summary>
    /// Compares compression settings parsed from the project's PublishSettings with those from the
    /// previous XML carried in the event. Record equality compares the three fields, so a change to
    /// any other publish setting does nothing. Otherwise every tracked shape is removed, encodings
    /// are uncached once, and all of them are added back.
    /// </summary>
    private async Task ProcessPublishCompressionSettingsChangedAsync(PublishCompressionSettingsChangedEvent publishCompressionSettingsChangedEvent)
    {
        ThreadHelper.ThrowIfNotOnUIThread();
        var project = PublishPrecacheWorkManager.CurrentProject;
        if (project is null)
        {
            return;
        }

        var oldSettings = GetCompressionSettings(project.PublishSettings);
        var newSettings = GetCompressionSettings(publishCompressionSettingsChangedEvent.PreviousPublishSettingsXml);
        if (oldSettings == newSettings)
        {
            return;
        }

        Logger.Information("PublishPrecacheEventMonitor received PublishCompressionSettingsChanged with encoder changes...");

        // Snapshot of the tracked shapes so that both passes see the same set.
        var shapes = SizeChangedHandlersByShape.Keys.ToList();
        foreach (var shape in shapes)
        {
            WorkManager.RemoveShapeOrAsset(shape);
        }

        await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);

        foreach (var shape in shapes)
        {
            WorkManager.AddShapeOrAsset(shape, null, VideoEncodeReason.PrecacheCompressionSettingsChange);
        }

        LogState("PublishCompressionSettingsChanged");
    }

    /// <summary>
    /// Reduces a publish setting to the three fields that decide whether existing encodings are
    /// still valid.
    /// </summary>
    private static CompressionSettings GetCompressionSettings(string? publishSettingsXml)
    {
        var publishSetting = PublishPrecacheWorkManager.CreatePublishSetting(publishSettingsXml);
        return new CompressionSettings(publishSetting.ShouldStreamVideo, publishSetting.VideoQuality, publishSetting.AudioBitrate);
    }

    private void OnShapeCompressOnPublishChanged(IVideoShape shape)
    {
        EnqueueEvent(new CompressOnPublishChangedEvent(shape));
    }

    /// <summary>
    /// Reacts to a tracked shape's CompressOnPublish flag. Both branches remove the shape and
    /// uncache; only the enabled branch queues the shape again.
    /// </summary>
    private async Task ProcessCompressOnPublishChangedAsync(CompressOnPublishChangedEvent compressOnPublishChangedEvent)
    {
        ThreadHelper.ThrowIfNotOnUIThread();
        var shape = compressOnPublishChangedEvent.Shape;
        if (!SizeChangedHandlersByShape.ContainsKey(shape))
        {
            return;
        }

        if (shape.CompressOnPublish)
        {
            Logger.Information("PublishPrecacheEventMonitor CompressOnPublish enabled for shape {ShapeGuid}", shape.Guid);
            WorkManager.RemoveShapeOrAsset(shape);
            await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);
            WorkManager.AddShapeOrAsset(shape, null, VideoEncodeReason.PrecacheCompressOnPublishChange);
        }
        else
        {
            Logger.Information("PublishPrecacheEventMonitor CompressOnPublish disabled for shape {ShapeGuid}", shape.Guid);
            WorkManager.RemoveShapeOrAsset(shape);
            await WorkManager.UncacheEncodingsAsync().ConfigureAwait(true);
        }

        LogState("CompressOnPublishChanged");
    }

    /// <summary>
    /// Skips shapes when there is no current project, when the shape is disposed, or when it
    /// belongs to another project. A second call for the same shape does nothing. Both handlers are
    /// stored so UntrackShape can remove the exact delegate instances that were added.
    /// </summary>
    private void TrackShape(IVideoShape shape)
    {
        var project = PublishPrecacheWorkManager.CurrentProject;
        if (project is null ||
            shape.IsDisposed ||
            !ReferenceEquals(shape.Project, project))
        {
            return;
        }

        if (SizeChangedHandlersByShape.ContainsKey(shape))
        {
            return;
        }

        EventHandler sizeChangedHandler = (_, _) => OnShapeSizeChanged(shape);
        SizeChangedHandlersByShape[shape] = sizeChangedHandler;
        shape.SizeChanged += sizeChangedHandler;

        EventHandler compressOnPublishChangedHandler = (_, _) => OnShapeCompressOnPublishChanged(shape);
        CompressOnPublishChangedHandlersByShape[shape] = compressOnPublishChangedHandler;
        shape.CompressOnPublishChanged += compressOnPublishChangedHandler;
    }

    /// <summary>
    /// Reverses TrackShape for one shape and cancels any pending resize delay. Each step runs only
    /// if an entry exists, so calling this for an untracked shape does nothing.
    /// </summary>
    private void UntrackShape(IVideoShape shape)
    {
        if (SizeChangedHandlersByShape.TryGetValue(shape, out var sizeChangedHandler))
        {
            shape.SizeChanged -= sizeChangedHandler;
            SizeChangedHandlersByShape.Remove(shape);
        }

        if (CompressOnPublishChangedHandlersByShape.TryGetValue(shape, out var compressOnPublishChangedHandler))
        {
            shape.CompressOnPublishChanged -= compressOnPublishChangedHandler;
            CompressOnPublishChangedHandlersByShape.Remove(shape);
        }

        // The entry is removed before Cancel, so the cancelled delay cannot match it in
        // IsCurrentForShapeResize.
        ResizeCancellationTokenSourceByShape.TryGetValue(shape, out var resizeCancellationTokenSource);
        ResizeCancellationTokenSourceByShape.Remove(shape);
        resizeCancellationTokenSource?.Cancel();
        resizeCancellationTokenSource?.Dispose();
    }

    /// <summary>
    /// Cancelling every source first makes pending delays exit early. The dictionaries are cleared
    /// after their loops because changing a dictionary while enumerating it throws.
    /// </summary>
    private void UntrackAll()
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        foreach (var resizeCancellationTokenSource in ResizeCancellationTokenSourceByShape.Values)
        {
            resizeCancellationTokenSource.Cancel();
            resizeCancellationTokenSource.Dispose();
        }

        ResizeCancellationTokenSourceByShape.Clear();

        foreach (var sizeChangedHandler in SizeChangedHandlersByShape)
        {
            sizeChangedHandler.Key.SizeChanged -= sizeChangedHandler.Value;
        }

        SizeChangedHandlersByShape.Clear();

        foreach (var compressOnPublishChangedHandler in CompressOnPublishChangedHandlersByShape)
        {
            compressOnPublishChangedHandler.Key.CompressOnPublishChanged -= compressOnPublishChangedHandler.Value;
        }

        CompressOnPublishChangedHandlersByShape.Clear();
    }

    /// <summary>
    /// Web objects never count. Otherwise a shape uses the asset if any of its precache publish
    /// languages resolves to a video asset with that guid.
    /// </summary>
    private static bool ShapeUsesVideoAsset(IVideoShape shape, Guid assetGuid)
    {
        if (shape.IsWebObject)
        {
            return false;
        }

        foreach (var language in shape.PrecachePublishLanguages())
        {
            if (shape.GetAssetForLanguage(language) is IVideoAsset asset && asset.Guid == assetGuid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A disposed shape reports no other asset, so ProcessConsumerRemovedAsync untracks it.
    /// </summary>
    private static bool ShapeUsesOtherVideoAsset(IVideoShape shape, Guid excludedAssetGuid)
    {
        if (shape.IsDisposed)
        {
            return false;
        }

        foreach (var language in shape.PrecachePublishLanguages())
        {
            if (shape.GetAssetForLanguage(language) is IVideoAsset asset && asset.Guid != excludedAssetGuid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns an empty list when no project is open, so callers skip every consumer.
    /// </summary>
    private static IList<IVideoShape> ProjectVideoShapesWithAssetGuid(Guid assetGuid)
    {
        var project = PublishPrecacheWorkManager.CurrentProject;
        if (project is null)
        {
            return new List<IVideoShape>();
        }

        return project.GetAllShapes()
            .OfType<IVideoShape>()
            .Where(shape => ShapeUsesVideoAsset(shape, assetGuid))
            .ToList();
    }

    /// <summary>
    /// Logs the number of tracked shapes and of pending resize sources after each handled event.
    /// </summary>
    private void LogState(string reason)
    {
        Logger.Debug(
            "{SizeChangedHandlers} SCH · {ResizeCancellationTokenSources} RCTS after {Reason}",
            SizeChangedHandlersByShape.Count,
            ResizeCancellationTokenSourceByShape.Count,
            reason);
    }

    /// <summary>
    /// A record, so the equality check in ProcessPublishCompressionSettingsChangedAsync compares
    /// all three fields.
    /// </summary>
    private sealed record CompressionSettings(bool ShouldStreamVideo, int VideoQuality, int AudioBitrate);
    /// <summary>An event queued for the monitor's processing loop.</summary>
    private interface IPrecacheEvent;
    private sealed record AbandonProjectJobsEvent : IPrecacheEvent;
    private sealed record ProjectReadyForBackgroundProcessingEvent : IPrecacheEvent;
    /// <summary>
    /// Consumers may include non-video consumers; processing keeps only IVideoShape entries.
    /// </summary>
    private sealed record ConsumerAddedEvent(Guid AssetGuid, IAssetConsumer[] Consumers) : IPrecacheEvent;
    private sealed record ConsumerRemovedEvent(Guid AssetGuid, IAssetConsumer[] Consumers) : IPrecacheEvent;
    private sealed record PublishCompressionSettingsChangedEvent(string? PreviousPublishSettingsXml) : IPrecacheEvent;
    private sealed record ShapeSizeChangeStartEvent(IVideoShape Shape) : IPrecacheEvent;
    /// <summary>
    /// Carries the source that started the delay so stale completions can be detected.
    /// </summary>
    private sealed record ShapeSizeChangeCompleteEvent(IVideoShape Shape, CancellationTokenSource CancellationTokenSource) : IPrecacheEvent;
    private sealed record CompressOnPublishChangedEvent(IVideoShape Shape) : IPrecacheEvent;
}
