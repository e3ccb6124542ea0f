/*
 * Keeps a registry of running bulk operations keyed by name and takes each one from validation
 * through fixing to removal. StartAsync and StartAndWaitAsync share StartCoreAsync. It ignores
 * empty or duplicate requests, builds a BulkOperation from the manager's services and runs its
 * validations. If they pass, it registers the operation and calls FixAsync. The operation leaves
 * the registry when it raises NotifyComplete or is terminated. A loaded or closed project file,
 * application exit, process exit and domain unload each terminate every registered operation on
 * the main thread.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design.Ai;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.ErrorList;
using Zaldaren.Toast;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Design.BulkOperation
{
    internal sealed class BulkOperationManager : IBulkOperationManager, IDisposable
    {
        #region Constants and Fields

        /// <summary>
        /// Set once the first shutdown event has been handled, so the remaining shutdown events
        /// return at once.
        /// </summary>
        private bool isAppShuttingDown;

        /// <summary>
        /// At most one operation per name is registered at a time.
        /// </summary>
        private readonly ConcurrentDictionary<string, IBulkOperation> bulkOperations = [];

        private readonly IAiConnectionHelper aiConnectionHelper;
        private readonly IEngagementWindowLauncher engagementWindowLauncher;
        private readonly IDisposable projectFileSubscription;
        private readonly JoinableTaskFactory jtf;
        private readonly IToasterService toasterService;
        private readonly IBulkOperationHelper helper;
        private readonly IBulkOperationDialogService dialogService;
        private readonly ApplicationDispatcher.IMessageDispatcher dispatcher;
        private readonly IProjectProvider projectProvider;
        private readonly ILogger logger;

        #endregion Constants and Fields

        #region Constructors

        public BulkOperationManager(IAiConnectionHelper aiConnectionHelper,
                                    IEngagementWindowLauncher engagementWindowLauncher,
                                    JoinableTaskFactory jtf,
                                    IToasterService toasterService,
                                    IBulkOperationHelper helper,
                                    IBulkOperationDialogService dialogService,
                                    ApplicationDispatcher.IMessageDispatcher dispatcher,
                                    IProjectProvider projectProvider,
                                    ILogger logger)
        {
            this.aiConnectionHelper = aiConnectionHelper;
            this.engagementWindowLauncher = engagementWindowLauncher;
            this.jtf = jtf;
            this.toasterService = toasterService;
            this.helper = helper;
            this.dialogService = dialogService;
            this.dispatcher = dispatcher;
            // Both Loaded and Closed messages terminate all operations, and jtf.Run blocks the
            // notifying thread until that finishes.
            projectFileSubscription = dispatcher
                .Observe(typeof(ProjectFileBase<IProject>.Messages.Loaded), typeof(ProjectFileBase<IProject>.Messages.Closed))
                .Subscribe(_ => jtf.Run(async () =>
                {
                    await jtf.SwitchToMainThreadAsync();
                    await TerminateAllAsync().ConfigureAwait(true);
                }));
            this.projectProvider = projectProvider;
            // Log entries are given the BulkOperation type as context, not this class.
            this.logger = logger.ForContext<BulkOperation>();
            // All three events share OnShutdown, which uses isAppShuttingDown to terminate only
            // once.
            Application.ApplicationExit += OnShutdown;
            AppDomain.CurrentDomain.ProcessExit += OnShutdown;
            AppDomain.CurrentDomain.DomainUnload += OnShutdown;
            isAppShuttingDown = false;
        }

        #endregion Constructors

        #region Overrides Methods

        /// <inheritdoc cref="IBulkOperationManager.StartAsync"/>
        public async Task StartAsync(string operationName,
                                     string source,
                                     IList<IBulkOperationItem> bulkOperationItems,
                                     bool showToaster = true)
        {
            // Does not wait for NotifyComplete and cannot be cancelled. It returns once FixAsync
            // returns.
            await StartCoreAsync(operationName, source, bulkOperationItems, showToaster, false, CancellationToken.None)
                    .ConfigureAwait(false);
        }

        /// <inheritdoc cref="IBulkOperationManager.StartAndWaitAsync"/>
        public async Task StartAndWaitAsync(string operationName,
                                           string source,
                                           IList<IBulkOperationItem> bulkOperationItems,
                                           bool showToaster = true,
                                           CancellationToken cancellationToken = default)
        {
            await StartCoreAsync(operationName, source, bulkOperationItems, showToaster, true, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <inheritdoc cref="IBulkOperationManager.TerminateAsync"/>
        public async Task TerminateAsync(string operationName)
        {
            // Unlike StartCoreAsync, which returns silently on a blank name, this throws.
            if (string.IsNullOrWhiteSpace(operationName))
            {
                throw new ArgumentException(nameof(operationName));
            }

            // Unknown names are ignored. Removal happens after termination completes, and
            // TryRemove tolerates the entry already being gone because the NotifyComplete handler
            // removed it.
            if (bulkOperations.TryGetValue(operationName, out var bulkOperation))
            {
                await bulkOperation.TerminateAsync().ConfigureAwait(true);
                _ = bulkOperations.TryRemove(operationName, out _);
            }
        }

        /// <inheritdoc cref="IBulkOperationManager.GetBulkOperation(string)"/>
        public IBulkOperation GetBulkOperation(string operationName)
        {
            if (string.IsNullOrWhiteSpace(operationName))
            {
                throw new ArgumentException(nameof(operationName));
            }

            // Returns null when no operation has that name, which includes one that has already
            // completed.
            return bulkOperations.TryGetValue(operationName, out var bulkOperation) ? bulkOperation : null;
        }

        /// <summary>
        /// Validates the items, registers the bulk operation and runs it, optionally waiting for it to complete.
        /// </summary>
        private async Task StartCoreAsync(string operationName,
                                          string source,
                                          IList<IBulkOperationItem> bulkOperationItems,
                                          bool showToaster,
                                          bool waitForCompletion,
                                          CancellationToken cancellationToken)
        {
            // A null or empty item list, a blank name or an already registered name returns
            // without creating an operation, so StartAndWaitAsync also completes at once in those
            // cases.
            if (bulkOperationItems == null
                || !bulkOperationItems.Any()
                || string.IsNullOrWhiteSpace(operationName)
                || bulkOperations.ContainsKey(operationName))
            {
                return;
            }

            var bulkOperation = new BulkOperation(operationName,
                                                  source,
                                                  bulkOperationItems,
                                                  aiConnectionHelper,
                                                  engagementWindowLauncher,
                                                  jtf,
                                                  toasterService,
                                                  helper,
                                                  dialogService,
                                                  dispatcher,
                                                  projectProvider,
                                                  logger,
                                                  showToaster);

            // A failed validation stops here, before registration, so there is nothing to remove.
            if (!await bulkOperation.RunValidationsAsync().ConfigureAwait(false))
            {
                return;
            }

            // RunContinuationsAsynchronously keeps the awaiting caller from resuming inline inside
            // the NotifyComplete handler.
            var completionSource = waitForCompletion
                ? new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously)
                : null;

            // Declared and assigned separately so the lambda can unsubscribe itself.
            EventHandler onComplete = null;
            // Detaches itself, removes the operation from the registry and releases a waiting
            // caller.
            onComplete = (_, _) =>
            {
                bulkOperation.NotifyComplete -= onComplete;
                _ = bulkOperations.TryRemove(bulkOperation.Name, out _);
                _ = completionSource?.TrySetResult(null);
            };
            bulkOperation.NotifyComplete += onComplete;
            // Another start with the same name can register between the ContainsKey check and
            // here. The operation that loses is dropped without being fixed.
            if (!bulkOperations.TryAdd(operationName, bulkOperation))
            {
                bulkOperation.NotifyComplete -= onComplete;
                return;
            }

            CancellationTokenRegistration cancellationRegistration = default;
            if (waitForCompletion && cancellationToken.CanBeCanceled)
            {
                // Cancellation terminates the named operation and then cancels the wait. This work
                // is started on the joinable task factory and is not awaited by the callback.
                cancellationRegistration = cancellationToken.Register(() =>
                {
                    jtf.RunAsync(async () =>
                    {
                        await TerminateAsync(operationName).ConfigureAwait(true);
                        _ = completionSource?.TrySetCanceled();
                    }).Forget();
                });
            }

            try
            {
                await bulkOperation.FixAsync().ConfigureAwait(false);

                if (waitForCompletion)
                {
                    // The wait is skipped when the operation is no longer in progress after
                    // FixAsync.
                    if (bulkOperation.IsBulkOperationInProgress)
                    {
                        await completionSource.Task.ConfigureAwait(false);
                    }

                    // Throws OperationCanceledException if the token has been cancelled by the
                    // time the wait ends.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            finally
            {
                // Disposing a default registration is a no-op, so this runs on every path.
                cancellationRegistration.Dispose();
            }
        }

        /// <summary>
        /// Terminates all running bulk operations.
        /// </summary>
        private async Task TerminateAllAsync()
        {
            // Keys are copied first because TerminateAsync removes entries. Operations are then
            // terminated one after another.
            var operations = bulkOperations.Keys.ToList();

            foreach (var op in operations)
            {
                await TerminateAsync(op).ConfigureAwait(true);
            }
        }

        private void OnShutdown(object sender, EventArgs e)
        {
            if (isAppShuttingDown)
            {
                return;
            }

            // Blocks the raising thread until every operation has been terminated on the main
            // thread.
            jtf.Run(async () =>
            {
                await jtf.SwitchToMainThreadAsync();
                await TerminateAllAsync().ConfigureAwait(true);
            });

            isAppShuttingDown = true;
        }

        #endregion Overrides Methods

        #region IDisposable

        /// <inheritdoc cref="IDisposable.Dispose()"/>
        public void Dispose()
        {
            // Stops reacting to project file load and close messages.
            projectFileSubscription?.Dispose();
        }

        #endregion IDisposable
    }
}
