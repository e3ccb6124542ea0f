/*
 * Keeps one cached list of potential accessibility issues for the open project and recomputes it
 * on demand by traversing the project in the background. Editor messages clear the cache and raise
 * CacheInvalidated, but not while invalidation is suspended by callers or by a project load; those
 * invalidations are remembered and replayed when the last suspension ends. GetPotentialIssues lets
 * concurrent callers share a single run, counting them so that the run is cancelled only when
 * every caller has left. All shared fields are read and written under taskLock, and a generation
 * counter keeps a run that was overtaken by an invalidation from being cached.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Microsoft.VisualStudio.Threading;
using Serilog.Events;
using SerilogTracing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Trigger = Zaldaren.Design.Triggers.Trigger.Messages;

namespace Zaldaren.Design.AccessibilityChecker
{
    /// <summary>
    /// Implements IGetPotentialIssues; it must be disposed to drop its message subscriptions and
    /// the subject behind CacheInvalidated.
    /// </summary>
    internal sealed class PotentialIssuesProvider : IGetPotentialIssues, IDisposable
    {
        /// <summary>
        /// Emits only from InvalidateCache, and only when invalidation is not suspended.
        /// </summary>
        private readonly Subject<EventArgs> cacheInvalidatedSubject = new Subject<EventArgs>();

        public IObservable<EventArgs> CacheInvalidated => cacheInvalidatedSubject.AsObservable();

        /// <summary>
        /// The shared run that callers join; it is null when no run is in flight.
        /// </summary>
        JoinableTask<List<IPotentialIssue>> potentialIssuesTask;
        CancellationTokenSource underlyingCts;
        /// <summary>
        /// Counts the callers currently waiting on potentialIssuesTask; the run is torn down when
        /// it reaches zero.
        /// </summary>
        int activeCallerCount;
        List<IPotentialIssue> cachedIssues;
        /// <summary>
        /// Incremented by every invalidation or clear; runGeneration records its value when a run
        /// starts, so a later mismatch marks the run's result as stale.
        /// </summary>
        int cacheGeneration;
        int runGeneration;
        /// <summary>
        /// Nesting depth of SuspendCacheInvalidation handles that have not yet been disposed.
        /// </summary>
        int suspendCount;
        /// <summary>
        /// Set when an invalidation arrives during suspension, so that resuming replays exactly one
        /// invalidation.
        /// </summary>
        bool dirtyWhileSuspended;
        bool suspendedForProjectLoad;
        private readonly object taskLock = new object();

        private readonly AccessibilityIssueVisitorCollector collector;
        private readonly Serilog.ILogger logger;
        private readonly JoinableTaskFactory jtf;
        private readonly IDisposable invalidationSubscription;
        private readonly IDisposable projectClosedSubscription;
        private readonly IDisposable projectLoadingSubscription;
        private readonly Lazy<IProjectProvider> projectProvider;
        /// <summary>
        /// Suspension has two independent sources, and both must be clear before invalidation
        /// events flow again.
        /// </summary>
        private bool IsSuspended => suspendCount > 0 || suspendedForProjectLoad;

        /// <summary>
        /// Wires three message streams: editing changes invalidate the cache, project close or
        /// dispose clears it, and loading toggles the load suspension.
        /// </summary>
        public PotentialIssuesProvider(
            AccessibilityIssueVisitorCollector collector,
            Serilog.ILogger logger,
            JoinableTaskFactory jtf,
            Zaldaren.ApplicationDispatcher.IMessageDispatcher messageDispatcher, Lazy<IProjectProvider> projectProvider)
        {
            this.collector = collector;
            this.logger = logger;
            this.jtf = jtf;
            this.projectProvider = projectProvider;

            // Trigger changes are throttled to 100 ms and shape text, size or appearance changes
            // to 500 ms, so a burst of edits produces one invalidation once the stream has been
            // quiet for that long.
            invalidationSubscription = Observable.Merge(
                messageDispatcher.Observe(
                    typeof(Project.Messages.ReportIssues),
                    typeof(Scene.Messages.OwnerChanged),
                    typeof(Scene.Messages.NameChanged),
                    typeof(SlideBase.Messages.OwnerChanged),
                    typeof(SlideBase.Messages.NameChanged),

                    typeof(Shape.Messages.ReportIssues),
                    typeof(Shape.Messages.OwnerChanged),
                    typeof(Shape.Messages.NameChanged),
                    typeof(Shape.Messages.AltTextChanged),
                    typeof(Zaldaren.Design.Shapes.MarkerShape.MarkerMessages.MediaAssetChanged),

                    typeof(Shape.Messages.ClosedCaptionsChanged),
                    typeof(AssetMessages.ClosedCaptionsChanged),
                    typeof(BackgroundAudio.BackgroundPlaylists.Messages.Added),
                    typeof(BackgroundAudio.BackgroundPlaylists.Messages.Removed),
                    typeof(Zaldaren.Undo.AfterUndo),
                    typeof(Zaldaren.Undo.AfterRedo)),
                messageDispatcher.GetObservable<Zaldaren.Windows.Forms.Commands.UICommandMessages.EventChanged>().
                    Where(message => ((global::Zaldaren.Design.Commands.ProjectEvent)message.EventCode).HasFlag(global::Zaldaren.Design.Commands.ProjectEvent.PlayerPropertiesChanged)),
                messageDispatcher.GetObservable<Trigger.Changed>().
                    Throttle(TimeSpan.FromMilliseconds(100)),
                Observable.Merge(
                    messageDispatcher.Observe(
                        typeof(Shape.Messages.TextChanged),
                        typeof(Shape.Messages.SizeChanged),
                        typeof(Shape.Messages.AppearanceChanged)).OfType<Shape.Messages.IShapeMessage>()).
                        Throttle(TimeSpan.FromMilliseconds(500))
                ).Subscribe(_ => InvalidateCache());

            projectClosedSubscription = messageDispatcher.Observe(
                typeof(ProjectFileBase<IProject>.Messages.Closed),
                typeof(ProjectFileBase<IProject>.Messages.Disposing))
                .Subscribe(_ =>
                {
                    // Lifting the load suspension first means a project closed mid-load does not
                    // leave invalidation suspended for the next project.
                    SetSuspendedForProjectLoad(false);
                    ClearCache();
                });

            // Invalidation is suspended from BeginLoading until
            // ProjectReadyForBackgroundProcessing, so changes made during loading collapse into
            // one replayed invalidation.
            projectLoadingSubscription = new CompositeDisposable(
                messageDispatcher.GetObservable<ProjectFileBase<IProject>.Messages.BeginLoading>()
                    .Subscribe(_ => SetSuspendedForProjectLoad(true)),
                messageDispatcher.GetObservable<Project.Messages.ProjectReadyForBackgroundProcessing>()
                    .Subscribe(_ => SetSuspendedForProjectLoad(false)));
        }

        /// <summary>
        /// Only the token source of an in-flight run is disposed here; the run itself is not
        /// awaited.
        /// </summary>
        public void Dispose()
        {
            invalidationSubscription?.Dispose();
            projectClosedSubscription?.Dispose();
            projectLoadingSubscription?.Dispose();
            underlyingCts?.Dispose();
            cacheInvalidatedSubject.Dispose();
        }

        /// <summary>
        /// Returns cached issues or runs a shared background analysis that is joined by all concurrent callers.
        /// Cancelling one caller only detaches that caller; the underlying analysis stops only when every caller is done or cancelled.
        /// </summary>
        public IReadOnlyList<IPotentialIssue> GetPotentialIssues(CancellationToken cancellationToken)
        {
            // If the cache is empty, the first caller creates the run and later callers join it;
            // each caller registers on its own token. Cancelling a token removes only that caller
            // unless it was the last one.
            JoinableTask<List<IPotentialIssue>> taskToJoin;
            CancellationTokenRegistration registration = default;
            bool canceledViaCancellationToken = false;
            bool isNewOperation;
            int generationAtStart;

            lock (taskLock)
            {
                // A cache hit returns the same list instance to every caller without starting a
                // run.
                if (cachedIssues != null)
                {
                    logger.Debug("Returning cached issues ({CachedCount} issues)", cachedIssues.Count);
                    return cachedIssues;
                }

                if (potentialIssuesTask == null)
                {
                    underlyingCts = new CancellationTokenSource();
                    // The generation snapshot lets callers detect invalidations that arrive while
                    // the run is in progress.
                    runGeneration = cacheGeneration;
                    activeCallerCount = 1;
                    isNewOperation = true;

                    logger.Debug("Starting new GetPotentialIssues operation (ActiveCallers: {ActiveCallerCount})", activeCallerCount);
                    // Running the work through jtf.RunAsync lets a caller on the main thread call
                    // Join without deadlocking. Task.Run moves the traversal onto the thread pool.
                    potentialIssuesTask = jtf.RunAsync(() =>
                    {
                        return Task.Run(() => InternalGetPotentialIssues(underlyingCts.Token), underlyingCts.Token);
                    });
                }
                else
                {
                    activeCallerCount++;
                    isNewOperation = false;
                    logger.Debug("Joining existing GetPotentialIssues operation (ActiveCallers: {ActiveCallerCount})", activeCallerCount);
                }

                taskToJoin = potentialIssuesTask;
                generationAtStart = runGeneration;

                if (cancellationToken.CanBeCanceled)
                {
                    // The callback decrements the caller count itself and sets the flag so the
                    // finally block does not decrement a second time.
                    registration = cancellationToken.Register(() =>
                    {
                        lock (taskLock)
                        {
                            canceledViaCancellationToken = true;
                            activeCallerCount--;
                            logger.Debug("Caller canceled (ActiveCallers: {ActiveCallerCount})", activeCallerCount);
                            if (activeCallerCount == 0 && underlyingCts != null)
                            {
                                logger.Debug("All callers canceled, canceling underlying GetPotentialIssues operation");
                                underlyingCts.Cancel();

                                // Waits while still holding the lock until the cancelled run
                                // stops, so the token source is not disposed while the work
                                // still uses it.
                                try { taskToJoin.Join(); }
                                catch (OperationCanceledException) { }
                                potentialIssuesTask = null;
                                underlyingCts.Dispose();
                                underlyingCts = null;
                            }
                        }
                    });
                }
            }

            try
            {
                // Join with the caller's token throws OperationCanceledException for this caller
                // only; the shared run continues while other callers remain.
                var result = taskToJoin.Join(cancellationToken);
                logger.Debug("Caller completed successfully (IsNew: {IsNewOperation})", isNewOperation);

                lock (taskLock)
                {
                    // The result is cached only if no invalidation arrived since the run started;
                    // otherwise the next call starts a fresh run.
                    if (cacheGeneration == generationAtStart)
                    {
                        cachedIssues = result;
                    }
                    logger.Debug("Cached {IssueCount} issues", result.Count);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                logger.Debug("GetPotentialIssues was canceled");
                throw;
            }
            finally
            {
                // Disposing the registration waits for a callback that is already running, so
                // canceledViaCancellationToken is settled before it is read below.
                registration.Dispose();

                lock (taskLock)
                {
                    if (!canceledViaCancellationToken)
                    {
                        logger.Debug("Caller finishing, decrementing count (ActiveCallers: {ActiveCallerCount})", activeCallerCount);
                        activeCallerCount--;
                    }

                    // Clearing the task when the last caller leaves makes the next uncached call
                    // start a fresh run instead of joining a finished one.
                    if (activeCallerCount == 0)
                    {
                        logger.Debug("Last caller finished, cleaning up GetPotentialIssues task");
                        potentialIssuesTask = null;
                        underlyingCts?.Dispose();
                        underlyingCts = null;
                    }
                }
            }
        }

        /// <summary>
        /// Suppresses cache invalidation until the returned object is disposed.
        /// </summary>
        public IDisposable SuspendCacheInvalidation()
        {
            lock (taskLock)
            {
                suspendCount++;
                logger.Debug("Suspending cache invalidation (SuspendCount: {SuspendCount})", suspendCount);
            }

            return Disposable.Create(ResumeCacheInvalidation);
        }

        /// <summary>
        /// Repeated calls with the same state are ignored, so a second BeginLoading or Ready
        /// message does not replay an invalidation.
        /// </summary>
        private void SetSuspendedForProjectLoad(bool suspended)
        {
            bool shouldInvalidate;
            lock (taskLock)
            {
                if (suspendedForProjectLoad == suspended)
                {
                    return;
                }

                logger.Debug("Project load suspension {State}", suspended);
                suspendedForProjectLoad = suspended;
                // Replays only if this was the last suspension source and something changed
                // meanwhile.
                shouldInvalidate = !suspended && !IsSuspended && dirtyWhileSuspended;
                if (shouldInvalidate)
                {
                    dirtyWhileSuspended = false;
                }
            }

            if (shouldInvalidate)
            {
                InvalidateCache();
            }
        }

        private void ResumeCacheInvalidation()
        {
            bool shouldInvalidate;
            lock (taskLock)
            {
                suspendCount--;
                logger.Debug("Resuming cache invalidation (SuspendCount: {SuspendCount}, Dirty: {Dirty})", suspendCount, dirtyWhileSuspended);
                // For example, after two suspensions and one edit, the first dispose leaves the
                // count at 1 and nothing happens; the second brings it to 0 and replays the
                // invalidation.
                shouldInvalidate = !IsSuspended && dirtyWhileSuspended;
                if (shouldInvalidate)
                {
                    dirtyWhileSuspended = false;
                }
            }

            if (shouldInvalidate)
            {
                InvalidateCache();
            }
        }

        /// <summary>
        /// While suspended, the cache is still dropped and the generation bumped, but the event is
        /// deferred.
        /// </summary>
        private void InvalidateCache()
        {
            lock (taskLock)
            {
                cacheGeneration++;
                if (IsSuspended)
                {
                    dirtyWhileSuspended = true;
                    cachedIssues = null;
                    return;
                }

                cachedIssues = null;
            }

            // Raised after the lock is released, so subscriber code never runs under taskLock.
            cacheInvalidatedSubject.OnNext(EventArgs.Empty);
        }

        /// <summary>
        /// Unlike InvalidateCache, this ignores suspension and raises no CacheInvalidated event.
        /// </summary>
        private void ClearCache()
        {
            lock (taskLock)
            {
                logger.Debug("Clearing issues cache");
                cacheGeneration++;
                cachedIssues = null;
            }
        }


        /// <summary>
        /// Refreshes theme use counts before the traversal, lets the collector visit the project
        /// tree, and returns the collector's Issues list. All other steps only time and log the
        /// work.
        /// </summary>
        private List<IPotentialIssue> InternalGetPotentialIssues(CancellationToken cancellationToken)
        {
            using var activity = logger.StartActivity(LogEventLevel.Debug, "GetPotentialIssues");

            // The difference is only an estimate, because no collection is forced before either
            // reading.
            long allocatedBefore = GC.GetTotalMemory(forceFullCollection: false);
            long startedAt = Stopwatch.GetTimestamp();

            var project = projectProvider.Value.Project;

            long themeStartedAt = Stopwatch.GetTimestamp();
            project.DefaultTheme?.UpdateUseCounts();
            TimeSpan themeUpdateElapsed = GetElapsed(themeStartedAt);

            logger.Debug("Traversing project");
            long traverseStartedAt = Stopwatch.GetTimestamp();
            TreeTraversal.Traverse(collector, project, cancellationToken);

            TimeSpan traverseElapsed = GetElapsed(traverseStartedAt);

            TimeSpan checkerElapsed = collector.LogCheckerPerformance();

            var issues = collector.Issues;
            logger.Debug("Collector found {IssueCount} issues", issues.Count);

            TimeSpan elapsed = GetElapsed(startedAt);
            collector.LogPerformanceSummary(elapsed, themeUpdateElapsed, traverseElapsed, checkerElapsed);

            long allocatedAfter = GC.GetTotalMemory(forceFullCollection: false);
            logger.Debug("Perf: {ElapsedMs}ms, {AllocatedKB:N1}KB allocated",
                elapsed.TotalMilliseconds, (allocatedAfter - allocatedBefore) / 1024.0);
            return issues;
        }

        /// <summary>
        /// For example, 2,500,000 elapsed ticks with a Frequency of 10,000,000 give 0.25 seconds.
        /// </summary>
        static TimeSpan GetElapsed(long startedAt) =>
            TimeSpan.FromSeconds((Stopwatch.GetTimestamp() - startedAt) / (double)Stopwatch.Frequency);
    }
}
