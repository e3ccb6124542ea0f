/*
 * Removes watermarks from AI avatar assets in the current project as a background job. A sweep
 * starts when a project becomes ready for background processing or when the subscription becomes
 * active. Every run goes through ExecuteJobAsync, which shows a Busy job entry, cancels the
 * previous run, awaits the sweep, and then either marks the job complete or shows a failure with a
 * retry or learn-more action. The current run's token source sits in runCancellation and is
 * swapped atomically, so a newer run, project abandonment or Dispose can cancel it. A simulation
 * path runs the same job flow with a fixed delay and a chosen outcome.
 */
using System;
using Zaldaren;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using static Zaldaren.Design.Project.Messages;
using Zaldaren.Model;
using ElbeLia.Ai.Avatars;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Toast;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Resources=Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Ai.Unwatermark
{
    internal sealed class UnwatermarkingService : IDisposable
    {
        /// <summary>
        /// The simulated sweep waits this long so the busy state can be seen before the simulated
        /// outcome appears.
        /// </summary>
        private static readonly TimeSpan VisualSimulationDelay = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Lazy, so the sweep object is built only on the first real run.
        /// </summary>
        private readonly Lazy<AvatarUnwatermarkSweep> avatarSweep;
        private readonly IBackgroundJobManager backgroundJobManager;
        private readonly IErrorReporter errorReporter;
        private readonly JoinableTaskFactory jtf;
        private readonly ILogger logger;
        private readonly IInProductContent inProductContent;
        private readonly IProjectProvider projectProvider;
        private readonly IDisposable projectReadySubscription;
        private readonly ISubscriptionStateProvider subscriptionStateProvider;
        private readonly IToasterService toasterService;
        /// <summary>
        /// One job entry is shared by successive runs; it is created by the first ShowBusyJob and
        /// cleared when project jobs are abandoned.
        /// </summary>
        private IBackgroundJob backgroundJob;
        /// <summary>
        /// Token source of the run in progress, or null when no run is active.
        /// </summary>
        private CancellationTokenSource runCancellation;

        public UnwatermarkingService(
            JoinableTaskFactory joinableTaskFactory,
            IProjectProvider projectProvider,
            IMessageDispatcher messageDispatcher,
            IBackgroundJobManager backgroundJobManager,
            ISubscriptionStateProvider subscriptionStateProvider,
            Lazy<AvatarUnwatermarkSweep> avatarSweep,
            IToasterService toasterService,
            IInProductContent inProductContent,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.jtf = joinableTaskFactory;
            this.projectProvider = projectProvider;
            this.backgroundJobManager = backgroundJobManager;
            this.subscriptionStateProvider = subscriptionStateProvider;
            this.avatarSweep = avatarSweep;
            this.toasterService = toasterService;
            this.inProductContent = inProductContent;
            this.errorReporter = errorReporter;
            this.logger = logger.ForContext<UnwatermarkingService>();

            // Each ProjectReadyForBackgroundProcessing message starts a sweep that shows the start
            // toast; Dispose ends this subscription.
            projectReadySubscription = messageDispatcher
                .GetObservable<ProjectReadyForBackgroundProcessing>()
                .Subscribe(_ => StartSweepSafely());

            this.backgroundJobManager.AbandonProjectJobs += OnAbandonProjectJobs;
            this.subscriptionStateProvider.StateChanged += OnSubscriptionStateChanged;
        }

        public void Dispose()
        {
            subscriptionStateProvider.StateChanged -= OnSubscriptionStateChanged;
            backgroundJobManager.AbandonProjectJobs -= OnAbandonProjectJobs;
            projectReadySubscription?.Dispose();
            // Cancels any run in flight; that run's own finally block disposes its token source.
            CancelRun();
        }

        internal async Task RunAsync(bool showStartToast)
        {
            // Returns before touching any thread or project when the feature is off or the
            // subscription is not active.
            if (!Features.AiAvatarsAvailable.IsAvailable() ||
                subscriptionStateProvider.State != SubscriptionState.Active)
            {
                return;
            }

            // The project is read and searched for watermarked assets on the main thread.
            await jtf.SwitchToMainThreadAsync();
            IProject project = projectProvider.Project;
            if (project == null)
            {
                return;
            }

            // With no watermarked assets there is nothing to do, so no toast is shown and no job
            // entry is registered.
            var watermarkedAvatarAssets = AvatarUnwatermarkSweep.FindWatermarkedAssets(project);
            if (watermarkedAvatarAssets.Count == 0)
            {
                return;
            }

            // The retry delegate repeats the whole check without a start toast, so a retry reads
            // the current project and finds its assets again.
            await ExecuteJobAsync(
                showStartToast,
                () => RunAsync(false),
                cancellationToken => avatarSweep.Value.RunAsync(project, watermarkedAvatarAssets, cancellationToken)).ConfigureAwait(false);
        }

        internal async Task RunVisualSimulationAsync(
            UnwatermarkDispositionKind simulatedOutcome,
            bool showStartToast = true)
        {
            // Unlike RunAsync, the simulation does not check the subscription state.
            if (!Features.AiAvatarsAvailable.IsAvailable())
            {
                return;
            }

            await jtf.SwitchToMainThreadAsync();
            if (projectProvider.Project == null)
            {
                return;
            }

            await ExecuteJobAsync(
                showStartToast,
                () => RunVisualSimulationAsync(simulatedOutcome, false),
                async cancellationToken =>
                {
                    await Task.Delay(VisualSimulationDelay, cancellationToken).ConfigureAwait(false);
                    return simulatedOutcome;
                }).ConfigureAwait(false);
        }

        private async Task ExecuteJobAsync(
            bool showStartToast,
            Func<Task> retry,
            Func<CancellationToken, Task<UnwatermarkDispositionKind>> sweepAsync)
        {
            // The job entry is set to Busy before the previous run is cancelled, so replacing a
            // run keeps the entry busy rather than failing or completing it.
            ShowBusyJob(showStartToast);
            CancelRun();
            var cancellationTokenSource = new CancellationTokenSource();
            // A cancelled older run cannot clear this new source when it finishes, because
            // FinishRun compares the field against that older run's own source.
            Interlocked.Exchange(ref runCancellation, cancellationTokenSource);

            try
            {
                var worstDisposition = await sweepAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                // If this run is cancelled after the sweep but before the switch, the switch
                // throws and the filtered catch below swallows it, so neither completion nor
                // failure is shown; other exceptions propagate to the caller's handler.
                await jtf.SwitchToMainThreadAsync(cancellationTokenSource.Token);
                // Every disposition other than Proceed counts as a failure; only Permanent is
                // shown as unrecoverable.
                if (worstDisposition == UnwatermarkDispositionKind.Proceed)
                {
                    CompleteJob();
                }
                else
                {
                    ShowFailure(
                        worstDisposition == UnwatermarkDispositionKind.Permanent,
                        retry);
                }
            }
            catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested)
            {
            }
            finally
            {
                // Runs on every exit path and disposes this run's token source.
                FinishRun(cancellationTokenSource);
            }
        }

        private void OnSubscriptionStateChanged(object sender, EventArgs e)
        {
            if (subscriptionStateProvider.State == SubscriptionState.Active)
            {
                StartSweepSafely();
            }
        }

        private void StartSweepSafely()
        {
            // The task is forgotten, so the try/catch logs failures and reports them silently
            // instead of leaving them unobserved.
            jtf.RunAsync(async () =>
            {
                try
                {
                    await RunAsync(true).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    logger.Error(exception, "Failed to start AI watermark removal");
                    Zaldaren.JoinableTaskExtensions.Forget(errorReporter.SendSilentlyAsync(exception));
                }
            }).Forget();
        }

        private void OnAbandonProjectJobs(object sender, EventArgs e)
        {
            // Cancels and deregisters the job entry; the next run registers a new one.
            CancelRun();
            if (backgroundJob != null)
            {
                backgroundJobManager.DeRegisterJob(backgroundJob);
                backgroundJob = null;
            }
        }

        private void ShowBusyJob(bool showStartToast)
        {
            if (showStartToast)
            {
                toasterService.Pop(
                    ToastType.Info,
                    Resources.AiAvatarUnwatermarkJobStatusMessage,
                    5000);
            }

            // The entry is reused, so repeated sweeps update one job rather than adding new ones.
            if (backgroundJob == null)
            {
                backgroundJob = backgroundJobManager.RegisterJob(
                    Resources.AiAvatarUnwatermarkJobDisplayName,
                    Resources.AiAvatarUnwatermarkJobStatusMessage);
            }

            UpdateJob(BackgroundJobStatus.Busy, Resources.AiAvatarUnwatermarkJobStatusMessage);
        }

        private void CompleteJob()
        {
            UpdateJob(BackgroundJobStatus.Complete, Resources.Complete);
        }

        private void UpdateJob(BackgroundJobStatus status, string statusMessage)
        {
            // Relies on ShowBusyJob having registered the job earlier in the same run.
            backgroundJob.Update(status, statusMessage);
        }

        private void ShowFailure(bool isUnrecoverable, Func<Task> onRetry)
        {
            var toastMessage = isUnrecoverable
                ? Resources.AiAvatarUnwatermarkFatalFailureToastMessage
                : Resources.AiAvatarUnwatermarkRetryableFailureToastMessage;
            var toastActionText = isUnrecoverable
                ? Resources.AiAvatarUnwatermarkMoreInfoActionText
                : Resources.AiAvatarUnwatermarkRetryActionText;
            var jobActionText = isUnrecoverable
                ? Resources.AiAvatarUnwatermarkLearnMoreActionText
                : Resources.AiAvatarUnwatermarkRetryActionText;
            // The job entry action and the toast action share one delegate: learn more for
            // permanent failures, otherwise a retry run on the joinable task factory with its own
            // logging and reporting.
            Action action = isUnrecoverable
                ? OpenLearnMore
                : () => jtf.RunAsync(async () =>
                {
                    try
                    {
                        await onRetry().ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        logger.Error(exception, "Failed to retry AI watermark removal");
                        Zaldaren.JoinableTaskExtensions.Forget(errorReporter.SendSilentlyAsync(exception));
                    }
                }).Forget();

            backgroundJob.Update(
                BackgroundJobStatus.Failed,
                Resources.AiAvatarUnwatermarkFailedJobStatusMessage,
                _ => action(),
                jobActionText,
                Resources.AiAvatarUnwatermarkFailedJobStatusMessage);
            toasterService.Pop(
                ToastType.Error,
                toastMessage,
                5000,
                toastActionText,
                action);
        }

        private void FinishRun(CancellationTokenSource cancellationTokenSource)
        {
            // Clears the field only if it still holds this run's source, leaving a newer run's
            // source in place.
            Interlocked.CompareExchange(ref runCancellation, null, cancellationTokenSource);
            cancellationTokenSource.Dispose();
        }

        private void OpenLearnMore()
        {
            inProductContent.OpenHelpLink(InProductContentId.AiAvatars);
        }

        private void CancelRun()
        {
            // The exchange hands the source to one caller and clears the field at once; the
            // ObjectDisposedException catch covers a source already disposed by FinishRun between
            // the exchange and the Cancel call.
            var cancellationTokenSource = Interlocked.Exchange(ref runCancellation, null);
            try
            {
                cancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
