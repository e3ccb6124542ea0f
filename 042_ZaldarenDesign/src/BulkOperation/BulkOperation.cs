/*
 * Runs one batch "fix" over a list of items in two phases: validation gates (network, AI
 * subscription, upload consent and per-item validation errors), then concurrent processing. The
 * constructor splits items into background-job items and awaitable items, and FixAsync queues both
 * kinds and drains them in parallel, each kind capped at ten active slots. An item settles when
 * its background status event fires, when its awaitable task ends, or when it fails. A
 * reference-keyed pending set lets each item be claimed once, which frees its slot and decrements
 * a shared outstanding-work counter. When that counter reaches zero, completion handling runs at
 * most once: it disposes the semaphores, tracks analytics, dispatches messages, may show a toast
 * and raises NotifyComplete. TerminateAsync cancels the shared token, cancels running background
 * jobs and discards items still pending.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Ai;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.BulkOperation.ViewModel;
using Zaldaren.Design.Properties;
using static Zaldaren.Instances;
using Zaldaren.Toast;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Resx = Zaldaren.Design.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation;

public class BulkOperation : IBulkOperation
{
    /// <summary>
    /// Caps how many background items can hold a slot at once. A slot is freed only when the item
    /// is claimed and settled, not when its FixAsync call returns.
    /// </summary>
    private const int MaxBackgroundOperations = 10;
    private const int MaxAwaitableOperations = 10;
    private const int CompletedProgressPercentage = 100;
    /// <summary>
    /// Starting below zero lets the first progress message through the "must increase" check for
    /// any percentage of zero or more.
    /// </summary>
    private const int NoProgressReported = -1;
    /// <summary>
    /// Holds one unit for the running FixAsync call plus one per enqueued, unsettled item. The
    /// decrement that reaches zero triggers completion. Before FixAsync starts it is zero, so
    /// IsBulkOperationInProgress reports false.
    /// </summary>
    private int outstandingWork; // Guarded by Interlocked.
    /// <summary>
    /// Flipped from 0 to 1 by the first completion attempt, so HandleBulkOperationComplete cannot
    /// run twice even if the counter returns to zero again.
    /// </summary>
    private int completionSignaled; // Guarded by Interlocked.
    /// <summary>
    /// Set by TerminateAsync and read in FixAsync's finally to decide whether leftover pending
    /// items must be discarded there.
    /// </summary>
    private int cancellationRequested; // Guarded by Interlocked.
    /// <summary>
    /// Set by FixAsync's finally. If termination happens after that point, TerminateAsync discards
    /// pending items itself, so leftovers are released whichever side runs last.
    /// </summary>
    private int processingComplete; // Guarded by Interlocked.
    private CancellationTokenSource? cts;
    private SemaphoreSlim? backgroundItemSemaphore;
    private SemaphoreSlim? awaitableItemSemaphore;
    /// <summary>
    /// Total number of items queued across both kinds. Completion uses it only to skip the toast
    /// when nothing was queued.
    /// </summary>
    private int queueCount;
    private readonly IList<IBulkOperationItem> bulkOperationItems;
    private readonly IList<IBackgroundJobItem> backgroundJobItems = new List<IBackgroundJobItem>();
    private readonly IList<IBulkOperationItem> awaitableItems = new List<IBulkOperationItem>();
    private readonly IAiConnectionHelper aiConnectionHelper;
    private readonly IEngagementWindowLauncher engagementWindowLauncher;
    private readonly JoinableTaskFactory jtf;
    private readonly IToasterService toasterService;
    private readonly IBulkOperationHelper helper;
    private readonly IBulkOperationDialogService dialogService;
    private readonly IBulkValidationErrors bulkValidationErrors = new BulkValidationErrors();
    private readonly IProjectProvider projectProvider;
    private readonly ILogger logger;
    private readonly Stopwatch stopwatch = new();
    private readonly BulkOperationProgressInfo bulkOperationProgressInfo = new();
    private readonly IMessageDispatcher dispatcher;
    private readonly bool showToaster;
    /// <summary>
    /// Progress is only dispatched when the percentage rises above this value, so the reported
    /// progress never goes backwards.
    /// </summary>
    private int lastReportedProgressPercentage = NoProgressReported;
    private readonly object progressDispatchLock = new();

    /// <summary>
    /// Items queued but not yet settled, compared by identity. Removing an item from this set is
    /// the one ticket that allows its slot release and work-unit decrement, so racing completion
    /// paths settle each item once.
    /// </summary>
    private readonly ConcurrentDictionary<IBulkOperationItem, byte> pendingItems = new(new ReferenceComparer());

    public BulkOperation(
        string operationName,
        string source,
        IList<IBulkOperationItem> bulkOperationItems,
        IAiConnectionHelper aiConnectionHelper,
        IEngagementWindowLauncher engagementWindowLauncher,
        JoinableTaskFactory jtf,
        IToasterService toasterService,
        IBulkOperationHelper helper,
        IBulkOperationDialogService dialogService,
        IMessageDispatcher dispatcher,
        IProjectProvider projectProvider,
        ILogger logger,
        bool showToaster)
    {
        Name = operationName;
        Source = source;
        this.bulkOperationItems = bulkOperationItems;
        // Runs before the services are assigned, which is safe because it only reads and fills the
        // list fields that are already initialised.
        CategorizeItems();
        this.aiConnectionHelper = aiConnectionHelper;
        this.engagementWindowLauncher = engagementWindowLauncher;
        this.jtf = jtf;
        this.toasterService = toasterService;
        this.helper = helper;
        this.dialogService = dialogService;
        this.dispatcher = dispatcher;
        this.projectProvider = projectProvider;
        this.logger = logger;
        this.showToaster = showToaster;
        // Sends an initial progress message with no current item and no item count.
        DispatchProgress(null);
    }

    public event EventHandler? NotifyComplete;
    public string Name { get; }
    public string Source { get; }
    public bool IsBulkOperationInProgress => OutstandingWork > 0;
    /// <summary>
    /// CompareExchange with equal values acts as an atomic read of the counter.
    /// </summary>
    private int OutstandingWork => Interlocked.CompareExchange(ref outstandingWork, 0, 0);
    private bool IsCancellationRequested => Interlocked.CompareExchange(ref cancellationRequested, 0, 0) != 0;
    private bool IsProcessingComplete => Interlocked.CompareExchange(ref processingComplete, 0, 0) != 0;
    public bool IsCanceling { get; private set; }
    public bool IsCanceled { get; private set; }
    public bool IsPartiallyCanceled { get; private set; }

    /// <summary>
    /// Runs the gates in order and returns false at the first failing one. Validation errors do not
    /// fail the run: they are shown in a dialog, and the queueing methods later skip items that
    /// have recorded errors.
    /// </summary>
    public async Task<bool> RunValidationsAsync()
    {
        // Moves the checks off the calling thread onto the thread pool.
        await TaskScheduler.Default;

        // Check for internet connection.
        bool internet = await HasInternetConnectionAsync().ConfigureAwait(false);

        if (!internet)
            return false;

        if (!HasAiSubscription())
            return false;

        if (!await UserAgreesToUploadAsync().ConfigureAwait(false))
            return false;

        await CheckForValidationErrorsAsync().ConfigureAwait(false);

        return true;
    }

    public async Task FixAsync()
    {
        stopwatch.Start();

        // Holds a unit for the whole run, so completion cannot fire while items are still being
        // queued, even if early items settle immediately.
        AddOutstandingWork();
        try
        {
            dispatcher.Dispatch<BulkOperationMessages.Started>(new BulkOperationMessages.Started
            {
                OperationName = Name
            });

            // A TerminateAsync call made before this line finds no token to cancel and only sets
            // its flags.
            cts = new CancellationTokenSource();

            // Both queues are built before either drain starts, and queueing switches to the main
            // thread. The totals are therefore complete before any progress is computed.
            IList<IBulkOperationItem> backgroundQueue = await QueueUpBackgroundItemsAsync().ConfigureAwait(true);
            IList<IBulkOperationItem> awaitableQueue = await QueueUpAwaitableItemsAsync().ConfigureAwait(true);

            // Both kinds are drained concurrently, and each drain returns only after its own
            // cleanup has run.
            await Task.WhenAll(
                [
                    ProcessBackgroundItemsAsync(backgroundQueue,
                        cts.Token),
                    ProcessAwaitableItemsAsync(awaitableQueue,
                        cts.Token)
                ]
            ).ConfigureAwait(true);
        }
        finally
        {
            // The order matters: the processing-complete flag is raised first, then leftovers are
            // discarded if termination was requested, and the run's own unit is released last. If
            // nothing is pending, that final decrement triggers completion.
            Interlocked.Exchange(ref processingComplete, 1);
            if (IsCancellationRequested)
            {
                DiscardPendingItems();
            }

            cts?.Dispose();
            cts = null;
            CompleteOutstandingWork();
        }
    }

    public async Task TerminateAsync()
    {
        // Set before cancelling, so FixAsync's finally sees the request even if the cancellation
        // makes it exit at once.
        Interlocked.Exchange(ref cancellationRequested, 1);
        IsCanceling = true;


        if (cts != null)
        {
            await cts.CancelAsync().ConfigureAwait(true);
        }

        await Task.Delay(500).ConfigureAwait(true);

        // Only background jobs whose fix is still in progress are told to cancel. Queued jobs that
        // never started are handled by the discard paths.
        foreach (IBackgroundJobItem job in backgroundJobItems)
        {
            // ai background queue item is running
            if (job is IBulkOperationItem { } bulkJobItem && bulkJobItem.IsFixInProgress() == true)
            {
                job.Cancel();
            }
        }

        // If FixAsync had already finished, its finally skipped the discard, so pending items are
        // released here instead.
        if (IsProcessingComplete)
        {
            DiscardPendingItems();
        }

        // Completion may already have run while IsCanceling was still true. The completion message
        // treats either flag as canceled.
        IsCanceling = false;
        IsCanceled = true;
    }

    /// <summary>
    /// Items implementing IBackgroundJobItem go to the background list, and every other item
    /// becomes awaitable.
    /// </summary>
    private void CategorizeItems()
    {
        foreach (IBulkOperationItem item in bulkOperationItems)
        {
            if (item is IBackgroundJobItem bg_item)
            {
                backgroundJobItems.Add(bg_item);
            }
            else
            {
                awaitableItems.Add(item);
            }
        }
    }

    /// <summary>
    /// Starts items one at a time, each after acquiring a slot. The slot is held until the item is
    /// claimed by its status event or by a failure path, so at most ten background jobs are
    /// unsettled at once.
    /// </summary>
    private async Task ProcessBackgroundItemsAsync(IList<IBulkOperationItem> queue,
        CancellationToken token = default)
    {
        backgroundItemSemaphore = new SemaphoreSlim(MaxBackgroundOperations, MaxBackgroundOperations);
        int startedCount = 0;

        try
        {
            foreach (IBulkOperationItem item in queue)
            {
                await backgroundItemSemaphore.WaitAsync(token)
                    .ConfigureAwait(true);
                item.WaitingInQueue = false;
                // Cancellation noticed here leaves this item out of startedCount, so the finally
                // block discards it together with the rest of the unstarted tail.
                token.ThrowIfCancellationRequested();

                if (item is IBackgroundJobItem job)
                {
                    // Subscribes before starting the fix, so a status event raised during FixAsync
                    // is not missed.
                    job.NotifyStatusChanged += BackgroundJobItem_StatusChanged;
                }

                // Marks how far into the queue items were handed to FixAsync. For example, if a
                // 15-item queue is canceled while waiting for the eleventh slot, startedCount is
                // 10 and items 11 to 15 are discarded.
                startedCount++;

                try
                {
                    await item.FixAsync(true, true, token).ConfigureAwait(true);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    // Background task machinery may cancel an item after a timeout, which can
                    // skip the item-completion callback. Cancel the consumer after a timeout,
                    // settle that item here while other consumers continue draining the queue.
                    SettleFailedBackgroundItem(item);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // A failure other than cancellation is logged and the item settles as
                    // unsuccessful, and the loop continues with the next item.
                    logger.Warning(ex, "Bulk operation item failed {BulkItemName}", item.BulkItemName);
                    SettleFailedBackgroundItem(item);
                }
            }
        }
        catch (OperationCanceledException) { }
        finally
        {
            // Releases the work units of queued items that never started, without counting them as
            // completed.
            DiscardUnstartedItems(queue, startedCount);

            // Clears the waiting flag on every queued item, including those left unstarted by
            // cancellation.
            foreach (IBulkOperationItem item in queue)
            {
                item.WaitingInQueue = false;
            }
        }
    }

    /// <summary>
    /// Launches each item on the thread pool after it acquires a slot. The slot is released by
    /// FixAwaitableItemAsync when that item settles.
    /// </summary>
    private async Task ProcessAwaitableItemsAsync(
        IList<IBulkOperationItem> queue,
        CancellationToken token = default)
    {
        awaitableItemSemaphore = new SemaphoreSlim(MaxAwaitableOperations, MaxAwaitableOperations);
        var tasks = new List<Task>();
        int startedCount = 0;

        try
        {
            try
            {
                foreach (IBulkOperationItem item in queue)
                {
                    await awaitableItemSemaphore.WaitAsync(token)
                        .ConfigureAwait(true);
                    item.WaitingInQueue = false;
                    startedCount++;

                    // Passing CancellationToken.None means the task always starts, so its finally
                    // still claims and settles the item even after cancellation.
                    tasks.Add(Task.Run(
                        () => FixAwaitableItemAsync(item, token),
                        CancellationToken.None));
                }
            }
            catch (OperationCanceledException) { }
        }
        finally
        {
            // Started tasks settle their own items, so they are awaited before the unstarted tail
            // is discarded.
            await Task.WhenAll(tasks).ConfigureAwait(true);
            DiscardUnstartedItems(queue, startedCount);

            foreach (IBulkOperationItem item in queue)
            {
                item.WaitingInQueue = false;
            }
        }
    }

    /// <summary>
    /// Counts the item as successful only if its FixAsync returns normally. Cancellation and other
    /// exceptions still complete it, but as unsuccessful.
    /// </summary>
    private async Task FixAwaitableItemAsync(IBulkOperationItem item, CancellationToken token)
    {
        bool succeeded = false;
        try
        {
            token.ThrowIfCancellationRequested();
            await item.FixAsync(true, true, token).ConfigureAwait(false);
            succeeded = true;
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            logger.Warning(ex, "Bulk operation item failed {BulkItemName}", item.BulkItemName);
        }
        finally
        {
            // If a discard path claimed the item first, neither the slot release nor the
            // completion happens here.
            if (TryClaimItem(item))
            {
                awaitableItemSemaphore!.Release();
                CompleteItem(item, succeeded);
            }
        }
    }

    /// <summary>
    /// Ignores background items that are not bulk items, items with recorded validation errors and
    /// items already being fixed.
    /// </summary>
    private async Task<IList<IBulkOperationItem>> QueueUpBackgroundItemsAsync()
    {
        var queue = new List<IBulkOperationItem>();

        // Track item status so we can display custom messaging.
        foreach (IBackgroundJobItem item in backgroundJobItems)
        {
            if (item is not IBulkOperationItem bulkItem)
                continue;

            if (bulkValidationErrors.Errors.ContainsKey(bulkItem) ||
                bulkItem.IsFixInProgress())
            {
                continue;
            }

            await jtf.SwitchToMainThreadAsync();
            // Returns false for an instance that is already pending, so a duplicate in the list is
            // queued and counted only once.
            if (TryEnqueueItem(bulkItem, queue))
            {
                bulkItem.WaitingInQueue = true;
            }
        }

        // Adds only the items actually queued to both the toast counter and the progress totals.
        Interlocked.Add(ref queueCount, queue.Count);
        bulkOperationProgressInfo.AddToTotalItems(queue.Count);
        return queue;
    }

    private async Task<IList<IBulkOperationItem>> QueueUpAwaitableItemsAsync()
    {
        var queue = new List<IBulkOperationItem>();

        // Track item status so we can display custom messaging.
        foreach (IBulkOperationItem item in awaitableItems)
        {
            // Skip processing.
            if (bulkValidationErrors.Errors.ContainsKey(item) ||
                item.IsFixInProgress())
            {
                continue;
            }

            await jtf.SwitchToMainThreadAsync();
            if (TryEnqueueItem(item, queue))
            {
                item.WaitingInQueue = true;
            }
        }

        Interlocked.Add(ref queueCount, queue.Count);
        bulkOperationProgressInfo.AddToTotalItems(queue.Count);
        return queue;
    }

    /// <summary>
    /// Events raised while the item is still fixing are ignored, and only a settled status
    /// completes the item.
    /// </summary>
    private void BackgroundJobItem_StatusChanged(object? sender,
        BackgroundItemStatusChangedEventArgs e)
    {
        if (sender is not IBulkOperationItem item || item.IsFixInProgress())
        {
            return;
        }

        // Sticky flag: once any item reports a cancellation it stays true. Completion then
        // suppresses the 100% message and uses the generic toast text.
        if (!IsPartiallyCanceled)
        {
            IsPartiallyCanceled = e.IsCanceled;
        }

        // If a failure or discard path already claimed the item, this event changes nothing
        // further.
        if (!TryClaimItem(item))
        {
            return;
        }
        backgroundItemSemaphore!.Release();

        CompleteItem(item, e.GenerationSucceeded);
    }

    /// <summary>
    /// Adds a work unit only for a newly pending item, keeping the counter equal to the number of
    /// pending items plus FixAsync's own unit.
    /// </summary>
    private bool TryEnqueueItem(IBulkOperationItem item, List<IBulkOperationItem> queue)
    {
        if (!pendingItems.TryAdd(item, 0))
        {
            return false;
        }

        AddOutstandingWork();
        queue.Add(item);
        return true;
    }

    private bool TryClaimItem(IBulkOperationItem item)
    {
        return pendingItems.TryRemove(item, out _);
    }

    private void SettleFailedBackgroundItem(IBulkOperationItem item)
    {
        if (TryClaimItem(item))
        {
            backgroundItemSemaphore!.Release();
            CompleteItem(item, false);
        }
    }

    /// <summary>
    /// Updates the counts and dispatches progress before releasing the work unit. If this is the
    /// last unit, completion therefore sees the final counts.
    /// </summary>
    private void CompleteItem(IBulkOperationItem item, bool succeeded)
    {
        bulkOperationProgressInfo.IncrementCompletedItems();

        if (succeeded)
        {
            bulkOperationProgressInfo.IncrementSuccessfulItems();
        }

        DispatchProgress(item.BulkItemName);
        CompleteOutstandingWork();
    }

    /// <summary>
    /// Claims every item past the started prefix. Items that another path already claimed are
    /// skipped, so no unit is released twice.
    /// </summary>
    private void DiscardUnstartedItems(IEnumerable<IBulkOperationItem> queue, int startedCount)
    {
        foreach (IBulkOperationItem item in queue.Skip(startedCount))
        {
            if (TryClaimItem(item))
            {
                CompleteOutstandingWork();
            }
        }
    }

    /// <summary>
    /// Keys returns a snapshot, so claiming while iterating is safe. Discarded items free no
    /// semaphore slot and add no progress.
    /// </summary>
    private void DiscardPendingItems()
    {
        foreach (IBulkOperationItem item in pendingItems.Keys)
        {
            if (TryClaimItem(item))
            {
                CompleteOutstandingWork();
            }
        }
    }

    private void AddOutstandingWork()
    {
        Interlocked.Increment(ref outstandingWork);
    }

    private void CompleteOutstandingWork()
    {
        // Only the decrement that reaches exactly zero attempts completion.
        if (Interlocked.Decrement(ref outstandingWork) == 0)
        {
            TryCompleteOnce();
        }
    }

    private void TryCompleteOnce()
    {
        if (Interlocked.Exchange(ref completionSignaled, 1) == 0)
        {
            HandleBulkOperationComplete();
        }
    }

    /// <summary>
    /// Detaches from every background item, including items that were never subscribed, and then
    /// notifies each one.
    /// </summary>
    private void UnsubscribeFromBackgroundJobs()
    {
        foreach (IBackgroundJobItem item in backgroundJobItems)
        {
            item.NotifyStatusChanged -= BackgroundJobItem_StatusChanged;
            item.OnUnsubscribed();
        }
    }

    /// <summary>
    /// The connection check, which may show a message box, runs only when at least one item
    /// requires the network.
    /// </summary>
    private async Task<bool> HasInternetConnectionAsync()
    {
        
        if (bulkOperationItems.Any(item => item.RequiresNetwork))
        {
            if (!await aiConnectionHelper.EnsureInternetConnectionAsync(checkImgGen: false, showMessageBox: true).ConfigureAwait(false))
            {
                return false;
            }
        }

        return true;
    }

    private bool HasAiSubscription()
    {
        // The subscription window check runs only when some item uses AI. A false result from the
        // launcher fails this gate.
        if (bulkOperationItems.Any(item => item.UsesAi) && !engagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant)) return false;
        return true;
    }

    private async Task<bool> UserAgreesToUploadAsync()
    {
        // Asks for upload consent once per distinct concrete item type that uploads assets, and
        // stops at the first refusal.
        foreach (Type itemType in bulkOperationItems.Where(item => item.UploadsAsset).Select(item => item.GetType()).Distinct())
        {
            if (!await helper.UserAgreesToUploadAsync(itemType, Source).ConfigureAwait(false))
            {
                return false;
            }
        }

        return true;
    }

    private async Task CheckForValidationErrorsAsync()
    {
        foreach (IBulkOperationItem item in bulkOperationItems)
        {
            // Every item adds its errors to the shared collection, which the queueing methods
            // consult later.
            await item.GetValidationErrorsAsync(bulkValidationErrors).ConfigureAwait(false);
        }

        IReadOnlyCollection<string> validationMessages = bulkValidationErrors.UniqueErrorMessages;
        string dialogHeader = Resx.BulkOperationValidationErrorsTitle;

        if (validationMessages.Any())
        {
            // The dialog is built and shown on the main thread, and only when there is at least
            // one unique message.
            await jtf.SwitchToMainThreadAsync();

            BulkOperationValidationsDialogViewModel validationsDialogViewModel =
                new BulkOperationValidationsDialogViewModel(Name, dialogHeader, validationMessages, helper);

            dialogService.ShowValidationsDialog(validationsDialogViewModel);
        }
    }

    private void HandleBulkOperationComplete()
    {
        // Runs on whichever thread made the final decrement. The semaphores are nulled after
        // disposal.
        backgroundItemSemaphore?.Dispose();
        backgroundItemSemaphore = null;
        awaitableItemSemaphore?.Dispose();
        awaitableItemSemaphore = null;
        stopwatch.Stop();
        TrackAiBulkGenerationCompletedAnalytics(stopwatch.Elapsed.TotalSeconds);

        if (!IsCanceling && !IsCanceled && !IsPartiallyCanceled)
        {
            // The forced 100% message is sent only for a run with no cancellation of any kind. It
            // is still suppressed if 100 was already reported.
            DispatchProgress(null, CompletedProgressPercentage);
        }

        dispatcher.Dispatch<BulkOperationMessages.Completed>(new BulkOperationMessages.Completed
        {
            Project = projectProvider.Project,
            OperationName = Name,
            IsCanceled = IsCanceling || IsCanceled,
            SuccessfulItems = bulkOperationProgressInfo.SuccessfulItems
        });

        UnsubscribeFromBackgroundJobs();

        // A clean run gets a toast naming the operation, and a partially canceled run gets the
        // message built from an empty name. A terminated run, an empty queue or a disabled toaster
        // shows nothing.
        if (!IsCanceling && !IsCanceled && !IsPartiallyCanceled &&
            this.queueCount > 0 && this.showToaster)
        {
            var action = helper.GetCompletionAction(Name);
            toasterService.Pop(ToastType.Info, helper.GetCompletionMessage(Name),
                10000, Resx.StateReviewName, action, false);
        }
        else if (!IsCanceling && !IsCanceled && this.queueCount > 0 && this.showToaster)
        {
            var action = helper.GetCompletionAction(Name);
            toasterService.Pop(ToastType.Info, helper.GetCompletionMessage(string.Empty),
                10000, Resx.StateReviewName, action, false);
        }

        // Raised last, after the messages, unsubscription and toast.
        NotifyComplete?.Invoke(this, EventArgs.Empty);
    }

    private void DispatchProgress(string? currentItem, int? progressPercentage = null)
    {
        // The lock serializes progress dispatches from concurrent completion paths, so the
        // rising-percentage check and the update happen atomically.
        lock (progressDispatchLock)
        {
            (int totalPercentage, int completedItems, int totalItems) = bulkOperationProgressInfo.CaptureProgress();
            int percentage = progressPercentage ?? totalPercentage;

            if (percentage <= lastReportedProgressPercentage)
            {
                return;
            }

            // The first message carries no item count. Later ones show completed over total, for
            // example "3/8" when three of eight queued items are done.
            string? itemsComplete = lastReportedProgressPercentage == NoProgressReported
                ? null
                : $"{completedItems}/{totalItems}";

            lastReportedProgressPercentage = percentage;

            dispatcher.Dispatch<BulkOperationMessages.Progressed>(new BulkOperationMessages.Progressed
            {
                OperationName = Name,
                Source = Source,
                CurrentItem = currentItem,
                PercentComplete = percentage / 100.0,
                ItemsComplete = itemsComplete
            });
        }
    }

    private void TrackAiBulkGenerationCompletedAnalytics(double bulkGenElapsedSeconds)
    {
        // The project id is an empty string when there is no current project.
        Dictionary<string, object> dict = new()
        {
            { "project-id", ProjectFile.Current?.Guid.ToString() ?? string.Empty },
            { "acc-checker-ai-bulk-gen-name", Name },
            { "acc-checker-ai-bulk-gen-elapsed-seconds", bulkGenElapsedSeconds }
        };

        // The source is included when the helper allows it for the type of any item in the batch.
        if (bulkOperationItems.Any(item => helper.IncludeSourceInAnalytics(item.GetType())))
        {
            dict.Add("acc-checker-ai-bulk-gen-source", Source);
        }

        Zaldaren.Instances.Analytics.Track("acc-checker-ai-bulk-gen-completed", dict);
    }

    /// <summary>
    /// Compares items by identity, ignoring any Equals or GetHashCode overrides the items define.
    /// </summary>
    private sealed class ReferenceComparer : IEqualityComparer<IBulkOperationItem>
    {
        public bool Equals(IBulkOperationItem? x, IBulkOperationItem? y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(IBulkOperationItem obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
