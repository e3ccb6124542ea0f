/*
 * Runs AI caption or transcript generation for media assets and keeps one `GeneratorData` entry
 * per asset Guid, so status and failure reasons can still be read after a run ends.
 * `StartGeneratingAsync` creates an `AiCaptionGenerator`, registers or reuses a background job and
 * starts the run. The generator's status events come back through `HandleGeneratorStatusChanged`
 * into `HandleStatusChanged`. That method updates the job, shows toasts, marks assets captionable
 * or uncaptionable and dispatches `ClosedCaptionsChanged`. Message subscriptions set up in the
 * constructor start automatic generation on import or project open, either per asset or through
 * the bulk operation manager. Abandoning project jobs cancels every generator and empties the map,
 * and `Dispose` undoes the constructor's registrations.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.BackgroundJobs;
using Zaldaren.Collections;
using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using static Zaldaren.Design.BulkOperation.BulkOperationMessages;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Reactive;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using Zaldaren.Toast;
using Zaldaren.Undo;
using Autofac;
using Microsoft.VisualStudio.Threading;
using static Zaldaren.Design.Project.Messages;
using Zaldaren.Timeline;
using AiAutoGenerationType = Zaldaren.Design.Ai.AiAutoGeneration.AiAutoGenerationType;
using IAiAutoGenSettings = Zaldaren.Design.Ai.AiAutoGeneration.IAiAutoGenSettings;

namespace Zaldaren.Design.Ai.Captions;

public class AiCaptionGeneratorManager : IAiCaptionGeneratorManager, IDisposable
{
    /// <summary>
    /// Adapter that hands a media asset's current captions asset and a `CaptionableMediaAsset` to
    /// the caption editor in `ViewCaptions`. It implements both the audio and video caption
    /// interfaces, so one instance can be passed whichever media type the asset has.
    /// </summary>
    private sealed class ClosedCaptionedMedia : IClosedCaptionedAudio, IClosedCaptionedVideo
    {
        public IAsset ClosedCaptionsAsset { get; set; }

        public CaptionableMediaAsset CaptionableMediaAsset { get; }

        public bool SupportsImportedClosedCaptions => true;

        IAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.GetShapeSpecificClosedCaptionsAsset()
        {
            throw new NotImplementedException();
        }

        void IClosedCaptionedMedia<IClosedCaptionedVideo>.ClearShapeSpecificClosedCaptionsStorage()
        {
            throw new NotImplementedException();
        }

        IAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.GetShapeSpecificClosedCaptionsAsset()
        {
            throw new NotImplementedException();
        }

        void IClosedCaptionedMedia<IClosedCaptionedAudio>.ClearShapeSpecificClosedCaptionsStorage()
        {
            throw new NotImplementedException();
        }

        public ClosedCaptionedMedia(IAsset closedCaptionsAsset, CaptionableMediaAsset captionableMediaAsset)
        {
            ClosedCaptionsAsset = closedCaptionsAsset;
            CaptionableMediaAsset = captionableMediaAsset;
        }
    }

    /// <summary>
    /// Per-asset state stored in `data`. `Generator` is set only while a run is active and is
    /// nulled on Success, Error or Cancelled. `Status` and `FailureReason` stay behind, so queries
    /// made after the run still answer.
    /// </summary>
    private sealed class GeneratorData
    {
        public AiCaptionGenerator Generator { get; set; }

        public AiCaptionGenerationStatus Status { get; set; }

        public AiCaptionFailureReason? FailureReason { get; set; }

        public required IBackgroundJob BackgroundJob { get; init; }

        /// <summary>
        /// Copied from the options on every start. It suppresses only the success and failure
        /// toasts; the background job is still updated.
        /// </summary>
        public bool HideToastNotification { get; set; }
    }

    /// <summary>
    /// Picks the transcription or the caption wording for each job and toast string, from one flag
    /// fixed at construction from the run's `TranscribeOnly` option.
    /// </summary>
    private sealed class CaptionGenerationResources
    {
        private readonly bool isTranscriptOnly;

        internal string BusyMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobBusyMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyMessage;

        internal string BusyActionText =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobBusyActionText
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyActionText;

        internal string CompleteMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobCompleteMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobCompleteMessage;

        internal string CompleteActionText =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobCompleteActionText
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobCompleteActionText;

        internal string SuccessToastMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionSuccessToastMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionsSuccessToastMessage;

        internal string FailedMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobFailedMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobFailedMessage;

        internal string FailedToastMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionFailedToastMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionsFailedToastMessage;

        internal string FailedActionText =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobFailedActionText
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobFailedActionText;

        internal string CancelledMessage =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobCancelledMessage
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobCancelledMessage;

        internal string CancelledActionText =>
            isTranscriptOnly
                ? Zaldaren.Design.Properties.Resources.AiTranscriptionBackgroundJobCancelledActionText
                : Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobCancelledActionText;

        internal CaptionGenerationResources(bool isTranscriptOnly)
        {
            this.isTranscriptOnly = isTranscriptOnly;
        }
    }

    /// <summary>
    /// The same name is used to start bulk runs and to filter `Progressed` and `Completed`
    /// messages, so those handlers react only to this manager's caption bulk operations.
    /// </summary>
    private static readonly string captionGenerationBulkOperationName =
        IssueCode.A11yIssueMissingCaptions.ShortName();

    /// <summary>
    /// Entries are keyed by asset Guid and are not removed when a run finishes; only `ClearJobs` or
    /// the stale-job replacement in `StartGeneratingAsync` removes them.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, GeneratorData> data = new();

    /// <summary>
    /// Serializes the check-and-install step in `StartGeneratingAsync`, so two concurrent starts
    /// for one asset cannot both install a generator. Readers elsewhere access the concurrent
    /// dictionary without this lock.
    /// </summary>
    private readonly object dataLock = new();

    private readonly IBackgroundJobManager backgroundJobManager;

    private readonly IEngagementWindowLauncher engagementWindowLauncher;

    private readonly IToasterService toasterService;

    private readonly IAiConnectionHelper aiConnectionHelper;

    private readonly IAiConnect aiConnect;

    private readonly JoinableTaskFactory joinableTaskFactory;

    public event EventHandler NotifyDataCleared;

    private readonly IAiAutoGenSettings aiAutoGenSettings;
    private readonly IBulkOperationManager bulkOperationManager;

    private readonly IProjectProvider projectProvider;

    /// <summary>
    /// Subscription handles created in the constructor, disposed and nulled in `Dispose`.
    /// </summary>
    private IDisposable newCaptionableAssetsImportedSubscription;

    private IDisposable projectReadyForBackgroundProcessingSubscription;
    private IDisposable bulkCaptionGenerationCompleteSubscription;

    public AiCaptionGeneratorManager(JoinableTaskFactory joinableTaskFactory, IBackgroundJobManager backgroundJobManager,
        IEngagementWindowLauncher engagementWindowLauncher, IToasterService toasterService,
        IAiConnectionHelper aiConnectionHelper, IAiConnect aiConnect, IAiAutoGenSettings aiAutoGenSettings,
        IBulkOperationManager bulkOperationManager, IProjectProvider projectProvider)
    {
        this.backgroundJobManager = backgroundJobManager;
        this.engagementWindowLauncher = engagementWindowLauncher;
        this.toasterService = toasterService;
        this.aiConnectionHelper = aiConnectionHelper;
        this.aiConnect = aiConnect;
        this.joinableTaskFactory = joinableTaskFactory;
        this.aiAutoGenSettings = aiAutoGenSettings;
        this.bulkOperationManager = bulkOperationManager;
        this.projectProvider = projectProvider;

        // When the job manager abandons project jobs, every tracked generator is cancelled and all
        // state is dropped through `ClearJobs`.
        backgroundJobManager.AbandonProjectJobs += BackgroundJobManager_AbandonProjectJobs;

        // Imported captionable assets are processed only while the AI assistant subscription is
        // available and only when they did not come from the content library. The message's
        // `SkipPrompt` decides whether the user is asked, and the source defaults to import
        // auto-generation.
        newCaptionableAssetsImportedSubscription = Messages
            .Observe<AssetMessages.NewCaptionableAssetsImported>()
            .Where(_ => Features.AiAssistantSubscription.IsAvailable())
            .Where(message =>
                message.Source != AssetMessages.NewCaptionableAssetsImportedSource.ContentLibrary)
            .SubscribeAsync(async (message, _) =>
            {
                await ProcessNewCaptionableAssetsAsync(message.Assets, message.SkipPrompt).ConfigureAwait(false);
            });

        // On project open, all four filters must pass: the feature flag, the workspace setting,
        // the subscription, and a project not yet flagged as processed. The project's uncaptioned
        // primary media assets are then generated without a prompt, and the project-open source
        // routes them to the bulk path. The work is fire-and-forget.
        projectReadyForBackgroundProcessingSubscription = Messages
            .Observe<ProjectReadyForBackgroundProcessing>()
            .Where(_ => Features.AutoGenerateCaptionsNewPrompts.IsAvailable())
            .Where(_ => Workspace.GenerateAiCaptionsOnProjectOpen)
            .Where(_ => Features.AiAssistantSubscription.IsAvailable())
            .Where(processingReadyMessage => !processingReadyMessage.Project.ProjectOpenAiCaptionsGenerated)
            .Subscribe(processingReadyMessage =>
            {
                joinableTaskFactory.RunAsync(async () =>
                {
                    IList<IMediaAsset> assets =
                        new ProjectCaptionCountProvider(processingReadyMessage.Project)
                            .UncaptionedPrimaryMediaAssets();
                    await ProcessNewCaptionableAssetsAsync(assets, skipPromptAndForceGeneration: true,
                        generationSource: AiCaptionGenerationSource.ProjectOpenAutoGeneration).ConfigureAwait(false);
                }).Forget();
            });

        // `Project?.ProjectOpenAiCaptionsGenerated == false` rejects both a null project (null is
        // not equal to false) and a project already flagged.
        bulkCaptionGenerationCompleteSubscription = Messages
            .Observe<Completed>()
            .Where(completedMessage => completedMessage.Project?.ProjectOpenAiCaptionsGenerated == false)
            .Where(completedMessage => completedMessage.OperationName == captionGenerationBulkOperationName)
            .Subscribe(completedMessage =>
            {
                IProject project = completedMessage.Project;

                // The flag is set only when the bulk run was not cancelled, at least one item
                // succeeded and the project is still alive. A cancelled run or one where every
                // item failed leaves it false, so the next project open tries again.
                if (completedMessage is { IsCanceled: false, SuccessfulItems: > 0 } && project is { IsDisposed: false, IsDisposing: false })
                {
                    project.ProjectOpenAiCaptionsGenerated = true;
                }
            });
    }

    /// <summary>
    /// Removes the event handler and the three subscriptions. Running generators are not cancelled
    /// here and `data` is left as is.
    /// </summary>
    public void Dispose()
    {
        backgroundJobManager.AbandonProjectJobs -= BackgroundJobManager_AbandonProjectJobs;

        newCaptionableAssetsImportedSubscription?.Dispose();
        newCaptionableAssetsImportedSubscription = null;

        projectReadyForBackgroundProcessingSubscription?.Dispose();
        projectReadyForBackgroundProcessingSubscription = null;

        bulkCaptionGenerationCompleteSubscription?.Dispose();
        bulkCaptionGenerationCompleteSubscription = null;

    }

    /// <summary>
    /// Unless `SkipValidation` is set, the pre-checks in `ShouldContinueWithGenerationAsync` must
    /// pass; otherwise transcribe-only callers get an Error callback and nothing starts. A fresh
    /// generator is built and subscribed before the lock, and it is discarded if another run for
    /// this asset is already generating.
    /// </summary>
    public async Task StartGeneratingAsync(IMediaAsset asset, AiCaptionGenerationSource source,
        CaptionGenerationOptions options = default)
    {
        if (!options.SkipValidation && !await ShouldContinueWithGenerationAsync(asset))
        {
            NotifyTranscribeOnlyStartFailed(options);
            return;
        }

        // Created outside the lock. If it is not installed, it is unsubscribed and disposed in the
        // else branch below so it raises no events to this manager.
        AiCaptionGenerator generator = new(aiConnect, asset, source, joinableTaskFactory);

        generator.StatusChanged += HandleGeneratorStatusChanged;

        bool shouldStart;

        lock (dataLock)
        {
            // Three cases: no entry creates one with a newly registered job; an entry whose job is
            // null or no longer in the job manager's list is rebuilt; otherwise the existing entry
            // and job are reused.
            if (!data.TryGetValue(asset.Guid, out GeneratorData generatorData))
            {
                generatorData = new GeneratorData
                {
                    BackgroundJob = backgroundJobManager.RegisterJob(asset.DisplayName,
                        Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyMessage,
                        _ => { CancelInternal(asset, options); },
                        Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyActionText)
                };

                data[asset.Guid] = generatorData;
            }
            else if (generatorData.BackgroundJob == null ||
                     !backgroundJobManager.GetJobs().Contains(generatorData.BackgroundJob))
            {
                // The stale entry is dropped and recreated with a fresh job, so later status
                // updates reach a job the job manager still lists.
                data.TryRemove(asset.Guid, out _);

                generatorData = new GeneratorData
                {
                    BackgroundJob = backgroundJobManager.RegisterJob(asset.DisplayName,
                        Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyMessage,
                        _ => { Cancel(asset); },
                        Zaldaren.Design.Properties.Resources.AiCaptionBackgroundJobBusyActionText)
                };

                data[asset.Guid] = generatorData;
            }

            generatorData.HideToastNotification = options.HideToastNotification;

            // A new run is allowed when nothing is installed or the last status is not Generating.
            // For example, after a failed run `Generator` is null and `Status` is Error, so the
            // new generator is installed; while a run is Generating, the new one is rejected and
            // transcribe-only callers get Error.
            if (generatorData.Generator == null || generatorData.Status != AiCaptionGenerationStatus.Generating)
            {
                generatorData.Generator = generator;
                shouldStart = true;
            }
            else
            {
                NotifyTranscribeOnlyStartFailed(options);
                shouldStart = false;
                generator.StatusChanged -= HandleGeneratorStatusChanged;
                generator.Dispose();
            }
        }

        // The run starts outside the lock and is not awaited; its progress reaches this class only
        // through `StatusChanged` events.
        if (shouldStart)
        {
            generator.TranscribeAsync(options).Forget();
        }
    }

    /// <summary>
    /// Wraps each asset in a `MediaAiCaptionBulkOperationItem` that refers back to this manager,
    /// runs them as one named bulk operation and waits for it. An empty array returns at once
    /// without starting an operation.
    /// </summary>
    public async Task BulkGenerateAiCaptionsAsync(
        IMediaAsset[] mediaAssets,
        bool showToaster,
        AiCaptionGenerationSource generationSource,
        string waitMessage = null,
        IProgress<ThreadedWaitDialogProgressData> progress = null,
        ThreadedWaitDialogProgressData progressData = null,
        CancellationToken token = default)
    {
        if (!mediaAssets.Any())
        {
            return;
        }

        List<IBulkOperationItem> bulkOperationItems = mediaAssets
            .Select(asset => new MediaAiCaptionBulkOperationItem(asset, this, generationSource))
            .Cast<IBulkOperationItem>()
            .ToList();

        // For each caption bulk `Progressed` message, reports a copy of `progressData` with the
        // wait message, busy text and cancelable flag filled in. Nothing is reported when
        // `progressData` is null; the message's own contents are not used.
        IDisposable progressSubscription = Messages
            .Observe<Progressed>()
            .Where(message => message.OperationName == captionGenerationBulkOperationName)
            .Where(_ => progressData != null)
            .Subscribe(message =>
            {
                progress?.Report(progressData with
                {
                    WaitMessage = waitMessage,
                    ProgressText = Properties.Resources.AiCaptionBackgroundJobBusyMessage,
                    IsCancelable = true
                });
            });

        try
        {
            try
            {
                // The generation source is passed to the bulk manager as its enum name string.
                await bulkOperationManager.StartAndWaitAsync(captionGenerationBulkOperationName, generationSource.ToString(), bulkOperationItems, showToaster, token).ConfigureAwait(false);
            }
            finally
            {
                // ReSharper disable once SuspiciousTypeConversion.Global - we're aware it's disposable
                foreach (IDisposable disposable in bulkOperationItems.OfType<IDisposable>())
                {
                    // Items are disposed even when the bulk run throws or is cancelled. The outer
                    // finally then removes the progress relay, which therefore lives exactly as
                    // long as the wait.
                    disposable.Dispose();
                }
            }
        }
        finally
        {
            progressSubscription?.Dispose();
        }
    }

    private void BackgroundJobManager_AbandonProjectJobs(object sender, EventArgs e)
    {
        ClearJobs();
    }

    /// <summary>
    /// Checks run in order: internet connection, subscription feature via the engagement launcher,
    /// null asset or a run already generating, then audioless video. The first failing check
    /// returns false, so connection and subscription UI can appear before the asset itself is
    /// examined.
    /// </summary>
    private async Task<bool> ShouldContinueWithGenerationAsync(IMediaAsset asset)
    {
        if (!await aiConnectionHelper.EnsureInternetConnectionAsync(false, true))
        {
            return false;
        }

        if (!engagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
        {
            return false;
        }

        if (asset == null || GetStatus(asset) == AiCaptionGenerationStatus.Generating)
        {
            return false;
        }

        // A video without audio is stored as uncaptionable, so it is not treated as needing
        // captions again, and generation is refused.
        if (AiCaptionsHelper.IsAudiolessVideo(asset, true))
        {
            asset.SetUncaptionable(true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Filters the incoming assets to those needing captions, asks or forces permission, then
    /// routes them to bulk or per-asset generation. Returns early when none need captions.
    /// </summary>
    private async Task ProcessNewCaptionableAssetsAsync(IEnumerable<IMediaAsset> mediaAssets,
        bool skipPromptAndForceGeneration,
        AiCaptionGenerationSource generationSource = AiCaptionGenerationSource.ImportAutoGeneration)
    {
        IMediaAsset[] assetsNeedingCaptions = mediaAssets.Where(AiCaptionsHelper.NeedsCaptions).ToArray();

        if (!assetsNeedingCaptions.Any()) return;

        // Read before the prompt because answering the prompt can switch this setting on;
        // comparing before and after detects that change.
        bool previousGenCaptionSetting = Workspace.GenerateAiCaptionsOnProjectOpen;

        if (await ShouldAutoGenerateCaptionsAsync(skipPromptAndForceGeneration).ConfigureAwait(false))
        {
            bool justEnabled = Workspace.GenerateAiCaptionsOnProjectOpen && !previousGenCaptionSetting;
            // When the user just enabled generation on project open, the set widens from the
            // imported assets to every uncaptioned primary media asset in the current project.
            if (justEnabled)
            {
                assetsNeedingCaptions = new ProjectCaptionCountProvider(projectProvider.Project)
                    .UncaptionedPrimaryMediaAssets().Where(AiCaptionsHelper.NeedsCaptions).ToArray();
            }

            // Project-open runs and a just-enabled setting go through one bulk operation with a
            // toaster. Imports with `GenerateAiCaptionsOnImport` start one run per asset, one
            // after another. For example, an import where the prompt is accepted but neither
            // condition holds generates nothing.
            if (generationSource == AiCaptionGenerationSource.ProjectOpenAutoGeneration || justEnabled)
            {
                await BulkGenerateAiCaptionsAsync(assetsNeedingCaptions, showToaster: true, generationSource: generationSource).ConfigureAwait(false);
                return;
            }

            if (Workspace.GenerateAiCaptionsOnImport &&
                generationSource == AiCaptionGenerationSource.ImportAutoGeneration)
            {
                foreach (IMediaAsset asset in assetsNeedingCaptions)
                {
                    await StartGeneratingAsync(asset, generationSource).ConfigureAwait(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns false whenever the subscription status would trigger the engagement window, even
    /// when generation is forced. Otherwise a forced call returns true without asking, and any
    /// other call returns the user's answer to the auto-generation prompt.
    /// </summary>
    private async Task<bool> ShouldAutoGenerateCaptionsAsync(bool skipPromptAndForceGeneration)
    {
        if (engagementWindowLauncher.StatusTriggersEngagement(SubscriptionFeatures.AiAssistant.Status))
        {
            return false;
        }

        if (skipPromptAndForceGeneration)
        {
            return true;
        }

        return await aiAutoGenSettings.PromptUserForAutomaticAiGenerationAsync(AiAutoGenerationType.Captions).ConfigureAwait(false);
    }

    /// <summary>
    /// Iterates a snapshot of the values, cancels any running generator, deregisters each job, then
    /// empties the map and raises `NotifyDataCleared`. Afterwards `GetStatus` reports None for
    /// every asset.
    /// </summary>
    private void ClearJobs()
    {
        foreach (GeneratorData generatorData in data.Values.ToList())
        {
            generatorData.Generator?.Cancel();

            if (generatorData.BackgroundJob != null)
            {
                backgroundJobManager.DeRegisterJob(generatorData.BackgroundJob);
            }
        }

        data.Clear();

        NotifyDataCleared?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Updates the per-asset state first, then on a terminal status informs transcribe-only callers
    /// and detaches the generator. Events from senders that are not an `AiCaptionGenerator` are
    /// ignored.
    /// </summary>
    private void HandleGeneratorStatusChanged(object sender, TranscriptionStatusData statusData)
    {
        AiCaptionGenerator generator = sender as AiCaptionGenerator;

        if (generator == null)
        {
            return;
        }

        HandleStatusChanged(generator.Asset, statusData);

        if (statusData.Status is
            AiCaptionGenerationStatus.Success or
            AiCaptionGenerationStatus.Error or
            AiCaptionGenerationStatus.Cancelled)
        {
            if (statusData.Options.TranscriptionProcessingOptions.TranscribeOnly)
            {
                // EmptyCaptions and AudioTooShort are reported to transcribe-only callers as
                // Success, for example a clip with no speech; every other terminal status is
                // passed through unchanged.
                if (ShouldTreatReasonAsTranscribeSuccess(generator.FailureReason))
                {
                    statusData.Options.TranscriptionProcessingOptions.Callback?.Invoke(AiCaptionGenerationStatus.Success);
                }
                else
                {
                    statusData.Options.TranscriptionProcessingOptions.Callback?.Invoke(statusData.Status);
                }
            }

            // Unsubscribing before disposal ensures the finished generator delivers no further
            // events to this manager.
            generator.StatusChanged -= HandleGeneratorStatusChanged;
            generator.Dispose();
        }
    }

    /// <summary>
    /// Applies one status to the asset's entry and its background job, and does nothing for an
    /// untracked asset, such as one cleared by `ClearJobs`. Besides generator events,
    /// `CancelInternal` calls this directly with a synthesized Cancelled status.
    /// </summary>
    private void HandleStatusChanged(IMediaAsset asset, TranscriptionStatusData statusData)
    {
        if (!data.TryGetValue(asset.Guid, out GeneratorData d))
        {
            return;
        }

        AiCaptionGenerationStatus status = statusData.Status;

        d.Status = status;
        // The reason is copied from the generator before a terminal status nulls it below. On the
        // synthesized cancel path there is no generator, so the reason becomes null.
        d.FailureReason = d.Generator?.FailureReason;

        if (status is
            AiCaptionGenerationStatus.Success or
            AiCaptionGenerationStatus.Error or
            AiCaptionGenerationStatus.Cancelled)
        {
            d.Generator = null;
        }

        CaptionGenerationResources resources =
            new CaptionGenerationResources(statusData.Options.TranscriptionProcessingOptions.TranscribeOnly);

        // Transcribe-only callers supply their own completion action; otherwise completing opens
        // the caption editor for the asset.
        Action<IBackgroundJob> successAction = statusData.Options.TranscriptionProcessingOptions.TranscribeOnly
            ? statusData.Options.TranscriptionProcessingOptions.SuccessAction
            : _ => { ViewCaptions(asset); };

        // Restarting reuses the same options with the background-job source, so transcribe-only
        // flags, callbacks and `SkipValidation` carry over to the new run.
        Task RestartGenerationAsync() =>
            StartGeneratingAsync(asset, AiCaptionGenerationSource.BackgroundJob, statusData.Options);

        switch (status)
        {
            case AiCaptionGenerationStatus.Generating:

                // The busy job's cancel action goes through `CancelInternal` with this run's
                // options, which keeps the transcribe-only wording if no generator is found.
                d.BackgroundJob?.Update(BackgroundJobStatus.Busy,
                    resources.BusyMessage,
                    _ => { CancelInternal(asset, statusData.Options); },
                    resources.BusyActionText);

                break;
            case AiCaptionGenerationStatus.Success:

                // A successful run clears any earlier uncaptionable mark on the asset.
                asset.SetUncaptionable(false);

                d.BackgroundJob?.Update(BackgroundJobStatus.Complete,
                    resources.CompleteMessage,
                    successAction,
                    resources.CompleteActionText);

                // The toast is skipped when hidden or when there is no job, because its text is
                // formatted with the job's display name.
                if (d.HideToastNotification || d.BackgroundJob == null)
                {
                    break;
                }

                string successfulToastMessage = string.Format(resources.SuccessToastMessage, d.BackgroundJob.Display);

                toasterService.Pop(ToastType.Info, successfulToastMessage, 5000,
                    resources.CompleteActionText, () => successAction(d.BackgroundJob));

                break;
            case AiCaptionGenerationStatus.Error:

                AiCaptionFailureReason? failureReason = d.FailureReason;
                // A missing reason becomes Unknown. Only a known reason other than Unknown marks the
                // asset uncaptionable and removes the retry action, because such failures are
                // treated as permanent, while an unknown error can be retried.
                AiCaptionFailureReason localFailureReason = failureReason.GetValueOrDefault();
                bool isValidFailureReason = localFailureReason != AiCaptionFailureReason.Unknown;

                bool isTranscribeOnly = statusData.Options.TranscriptionProcessingOptions.TranscribeOnly;

                // Transcribe-only runs never mark the asset uncaptionable, even for a known
                // failure reason.
                if (isValidFailureReason && !isTranscribeOnly)
                {
                    asset.SetUncaptionable(true);
                }

                // A transcribe-only run failing with EmptyCaptions or AudioTooShort shows a
                // Complete job with the success action, while the stored `Status` stays Error.
                if (statusData.Options.TranscriptionProcessingOptions.TranscribeOnly &&
                    ShouldTreatReasonAsTranscribeSuccess(failureReason))
                {
                    d.BackgroundJob?.Update(BackgroundJobStatus.Complete,
                        resources.CompleteMessage,
                        successAction,
                        resources.CompleteActionText);
                }
                else
                {
                    // Only an Unknown reason gets a retry action; a known reason passes null, so
                    // no retry is offered. The localized reason text is passed as the job's extra
                    // detail.
                    d.BackgroundJob?.Update(BackgroundJobStatus.Failed,
                        resources.FailedMessage,
                        isValidFailureReason
                            ? null
                            : async () => await RestartGenerationAsync(),
                        resources.FailedActionText,
                        AiCaptionsHelper.GetLocalizedFailureReasonText(localFailureReason));
                }

                if (d.HideToastNotification || d.BackgroundJob == null)
                {
                    break;
                }

                string failedToastMessage = string.Format(resources.FailedToastMessage, d.BackgroundJob.Display);
                // A toast whose reason is Unknown shows only the bold heading. Otherwise the
                // localized reason is added on a new line, for example "**<failed
                // message>**\n<reason text>".
                string reasonText = localFailureReason == AiCaptionFailureReason.Unknown
                    ? string.Empty
                    : "\n" + AiCaptionsHelper.GetLocalizedFailureReasonText(localFailureReason);

                // The failed heading is wrapped in `**` markers. The retry button and its action
                // are supplied only for Unknown reasons, matching the job update above.
                toasterService.Pop(ToastType.Error, "**" + failedToastMessage + "**" + reasonText, 5000,
                    isValidFailureReason ? null : resources.FailedActionText,
                    isValidFailureReason ? null : () => RestartGenerationAsync().Forget());

                break;
            case AiCaptionGenerationStatus.Cancelled:

                // A cancelled job always offers a restart with the same options.
                d.BackgroundJob?.Update(BackgroundJobStatus.Cancelled,
                    resources.CancelledMessage,
                    async () => await RestartGenerationAsync(),
                    resources.CancelledActionText);

                break;
            case AiCaptionGenerationStatus.None:
                break;
            default:
                // A status value outside the handled cases throws instead of being ignored.
                throw new ArgumentOutOfRangeException(nameof(status), status, null);
        }

        // Dispatched on the main thread for every status, including None, after the job and flags
        // are updated; the dispatch is not awaited.
        joinableTaskFactory.RunAsync(async () =>
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();

            Messages.Dispatch(new AssetMessages.ClosedCaptionsChanged(asset));
        }).Forget();
    }

    /// <summary>
    /// Only these two reasons count; null and every other reason give false.
    /// </summary>
    private static bool ShouldTreatReasonAsTranscribeSuccess(AiCaptionFailureReason? failureReason)
    {
        return failureReason is AiCaptionFailureReason.EmptyCaptions or AiCaptionFailureReason.AudioTooShort;
    }

    /// <summary>
    /// Chooses audio or video from the asset type and opens the caption editor on an adapter
    /// holding the asset's current captions. On Saved, the first new language asset becomes the
    /// captions asset; an empty result yields the default tuple, whose asset is null. On Cleared,
    /// the captions are removed; any other result changes nothing.
    /// </summary>
    public static void ViewCaptions(IMediaAsset asset)
    {
        MediaType mediaType = AssetTypeCalculator.IsAudio(asset.AssetType)
            ? MediaType.Audio
            : MediaType.Video;

        ClosedCaptions.ClosedCaptionsEditorReturnCode result = RibbonAddCaptionsCommand<IClosedCaptionedAudio>
            .ViewClosedCaptions(new ClosedCaptionedMedia(asset.GetClosedCaptionsForAsset(),
                new CaptionableMediaAsset(asset)), mediaType, null, out (string Language, IAsset CaptionsAsset)[] allNewLanguageAssets);

        switch (result)
        {
            case ClosedCaptions.ClosedCaptionsEditorReturnCode.Saved:
                SetCcAsset(asset, allNewLanguageAssets.FirstOrDefault().CaptionsAsset, mediaType);
                break;
            case ClosedCaptions.ClosedCaptionsEditorReturnCode.Cleared:
                SetCcAsset(asset, null, mediaType);
                break;
        }
    }

    /// <summary>
    /// Tells a transcribe-only caller that its run never started by invoking the callback with
    /// Error; other callers get no signal.
    /// </summary>
    private static void NotifyTranscribeOnlyStartFailed(
        CaptionGenerationOptions options)
    {
        if (options.TranscriptionProcessingOptions.TranscribeOnly)
        {
            options.TranscriptionProcessingOptions.Callback?.Invoke(AiCaptionGenerationStatus.Error);
        }
    }

    /// <summary>
    /// Replaces the asset's captions asset inside one undo group and returns early when the asset
    /// already holds that reference or is not mutable. The `using` keeps the group open until the
    /// method ends, so consumer changes are recorded with it.
    /// </summary>
    private static void SetCcAsset(IMediaAsset mediaAsset, IAsset newCcAsset, MediaType mediaType)
    {
        if (ReferenceEquals(mediaAsset.ClosedCaptionsAsset, newCcAsset))
        {
            return;
        }

        if (mediaAsset is not IMutableMediaAsset mutable)
        {
            return;
        }

        IAsset existingCaptionsAsset = mediaAsset.ClosedCaptionsAsset;

        using IUndoGroup undoGroup = ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>().UndoManager.BeginUndoGrouping(
            Properties.Resources.SetClosedCaptionsAssetTransactionName);

        undoGroup.Add(mutable as IHistoryData);

        mutable.ClosedCaptionsAsset = newCcAsset;

        // In a multi-language project with localization available, only the asset's own reference
        // changes and consumers are left untouched.
        if (Features.Localization.IsAvailable(false) && ProjectProvider.Current.IsMultiLanguageProject)
        {
            return;
        }

        // Only consumers that still pointed at the old captions asset, and whose interface matches
        // the media type, follow the change; consumers holding a different captions asset keep
        // theirs.
        foreach (IAssetConsumer consumer in mediaAsset.Consumers)
        {
            if (consumer is IClosedCaptionedVideo closedCaptionedVideo
                && ReferenceEquals(closedCaptionedVideo.ClosedCaptionsAsset, existingCaptionsAsset)
                && mediaType == MediaType.Video)
            {
                closedCaptionedVideo.ClosedCaptionsAsset = newCcAsset;
            }

            if (consumer is IClosedCaptionedAudio closedCaptionedAudio
                && ReferenceEquals(closedCaptionedAudio.ClosedCaptionsAsset, existingCaptionsAsset)
                && mediaType == MediaType.Audio)
            {
                closedCaptionedAudio.ClosedCaptionsAsset = newCcAsset;
            }
        }
    }

    /// <summary>
    /// Uses default options, so on the synthesized cancel path no transcribe-only callback is
    /// invoked and caption wording is used.
    /// </summary>
    public void Cancel(IMediaAsset asset)
    {
        CancelInternal(asset, default);
    }

    private void CancelInternal(IMediaAsset asset,
        CaptionGenerationOptions options)
    {
        if (asset == null)
        {
            return;
        }

        // A running generator is asked to cancel, and its own status event finishes the update.
        // Without a generator, a Cancelled status is applied directly, so the job shows Cancelled
        // with a restart action. An untracked asset is ignored.
        if (data.TryGetValue(asset.Guid, out GeneratorData generatorData))
        {
            if (generatorData.Generator != null)
            {
                generatorData.Generator.Cancel();
            }
            else
            {
                HandleStatusChanged(asset,
                    new TranscriptionStatusData(AiCaptionGenerationStatus.Cancelled, options));
            }
        }
    }

    /// <summary>
    /// Returns None for a null, deleted or untracked asset; otherwise the last status stored for
    /// it, which persists after the run ends.
    /// </summary>
    public AiCaptionGenerationStatus GetStatus(IMediaAsset asset)
    {
        if (asset == null || asset.IsDeleted)
        {
            return AiCaptionGenerationStatus.None;
        }

        return data.TryGetValue(asset.Guid, out GeneratorData generatorData)
            ? generatorData.Status
            : AiCaptionGenerationStatus.None;
    }

    /// <summary>
    /// An Error with a known reason counts as a completed attempt because such failures are treated
    /// as permanent. For example, Error with AudioTooShort gives true and Error with Unknown gives
    /// false; Cancelled, Generating and None give false.
    /// </summary>
    public bool IsSuccessfulGenerationAttempt(IMediaAsset asset)
    {
        AiCaptionGenerationStatus status = GetStatus(asset);

        return status switch
        {
            AiCaptionGenerationStatus.Success => true,
            AiCaptionGenerationStatus.Error => GetFailureReasonKind(asset).GetValueOrDefault() != AiCaptionFailureReason.Unknown,
            _ => false
        };
    }

    public bool IsCanceled(IMediaAsset asset)
    {
        return GetStatus(asset) == AiCaptionGenerationStatus.Cancelled;
    }

    /// <summary>
    /// Localized reason text for an asset whose stored status is Error, or null when it has no
    /// error.
    /// </summary>
    public string GetFailureReason(IMediaAsset asset)
    {
        AiCaptionFailureReason? reason = GetFailureReasonKind(asset);

        return reason?.GetLocalizedFailureReasonText();
    }

    private AiCaptionFailureReason? GetFailureReasonKind(IMediaAsset asset)
    {
        if (asset == null || asset.IsDeleted)
        {
            return null;
        }

        if (data.TryGetValue(asset.Guid, out GeneratorData generatorData) is false)
        {
            return null;
        }

        if (generatorData.Status is not AiCaptionGenerationStatus.Error)
        {
            return null;
        }

        // For an Error entry, a missing reason becomes Unknown, so callers can tell an Error without
        // a reason apart from "no error", which returns null.
        return generatorData.FailureReason ?? AiCaptionFailureReason.Unknown;
    }
}
