/*
 * Watches dispatcher messages about newly added shapes and assets that need alt text. It drops the
 * items that already have meaningful or pending alt text and, once the user agrees, starts one
 * bulk AI alt text operation per import. Each import becomes an ImportJobData stored in activeJobs
 * under its ToString() key, and that same key is the bulk operation name, so Progressed messages
 * can be matched back to the job and shown on its background job entry. When the operation ends,
 * fails or is cancelled, PerformJobCleanup moves the job from activeJobs to finishedJobs, and the
 * project-abandon event deregisters the background jobs in both collections.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;

using static Zaldaren.JoinableTaskExtensions;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using static Zaldaren.Design.AssetMessages;
using Zaldaren.Design.BulkOperation;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.AiAutoGeneration;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design.Ai.AltText.Services;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using ElbeLia.Ai.AltText.Data;
using Zaldaren.ThreeSixty.Model;

using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElbeLia.Ai.AltText.Services;

/// <summary>
///     Service that monitors for shapes that need alt text generation (e.g. images) and triggers the AI alt text
///     generation automatically.
/// </summary>
public class AiAltTextOnImportService : IDisposable
{
    /// <summary>
    ///     The name of the bulk operation used when generating alt text for imported items.
    /// </summary>
    private const string OperationName = "AltTextOnImport";

    /// <summary>
    /// Scale factor that turns the fractional PercentComplete of a progress message into a whole
    /// percentage.
    /// </summary>
    private const int MaximumProgressPercentage = 100;
    private readonly JoinableTaskFactory jtf;
    private readonly IEngagementWindowLauncher engagementWindowLauncher;
    private readonly IAiAutoGenSettings aiAutoGenSettings;
    private readonly IAiConnectionHelper aiConnectionHelper;
    private readonly IBackgroundJobManager backgroundJobManager;
    private readonly IBulkOperationManager bulkOperationManager;
    private readonly IAiAltTextSuggestions aiAltTextSuggestions;
    private readonly IAiAltTextGenerationService generationService;
    private readonly IBulkOperationHelper bulkOperationHelper;

    private readonly IDisposable shapesAdded;
    private readonly IDisposable assetsAdded;
    private readonly IDisposable progressed;
    /// <summary>
    /// Jobs in flight, keyed by ImportJobData.ToString(), which holds the job's Guid, the operation
    /// name and the source; the same string is passed as the bulk operation name.
    /// </summary>
    private readonly ConcurrentDictionary<string, ImportJobData> activeJobs = new();
    /// <summary>
    /// Jobs removed from activeJobs are kept here so their background job entries can still be
    /// deregistered later; guarded by finishedJobsLock because cleanup can run on different
    /// threads.
    /// </summary>
    private readonly List<ImportJobData> finishedJobs = new();
    private readonly object finishedJobsLock = new();
    /// <summary>
    /// Values are copied with ToArray first so the query works on a snapshot while other threads
    /// add or remove jobs; only thumbnail factories that are shapes contribute ids.
    /// </summary>
    private HashSet<Guid> ShapeIdSetFromActiveJobs =>
        activeJobs.Values
            .ToArray()
            .OfType<ShapeImportJobData>()
            .SelectMany(jobData => jobData.ThumbnailFactories)
            .OfType<IShape>()
            .Select(shape => shape.Guid).ToHashSet();
    private HashSet<Guid> AssetIdSetFromActiveJobs =>
        activeJobs.Values
            .ToArray()
            .OfType<AssetImportJobData>()
            .SelectMany(jobData => jobData.Assets)
            .Select(asset => asset.Guid).ToHashSet();

    /// <summary>
    /// Stores its dependencies and subscribes to three message streams; the three subscriptions and
    /// the event handler stay active until Dispose.
    /// </summary>
    public AiAltTextOnImportService(
        JoinableTaskFactory jtf,
        IEngagementWindowLauncher engagementWindowLauncher,
        IAiAutoGenSettings aiAutoGenSettings,
        IAiConnectionHelper aiConnectionHelper,
        IBackgroundJobManager backgroundJobManager,
        IBulkOperationManager bulkOperationManager,
        IAiAltTextSuggestions aiAltTextSuggestions,
        IAiAltTextGenerationService generationService,
        IBulkOperationHelper bulkOperationHelper,
        IMessageDispatcher dispatcher
    )
    {
        this.jtf = jtf;
        this.engagementWindowLauncher = engagementWindowLauncher;
        this.aiAutoGenSettings = aiAutoGenSettings;
        this.aiConnectionHelper = aiConnectionHelper;
        this.backgroundJobManager = backgroundJobManager;
        this.bulkOperationManager = bulkOperationManager;
        this.aiAltTextSuggestions = aiAltTextSuggestions;
        this.generationService = generationService;
        this.bulkOperationHelper = bulkOperationHelper;
        this.backgroundJobManager.AbandonProjectJobs += BackgroundJobManager_AbandonProjectJobs;
        shapesAdded = dispatcher.GetObservable<ShapesRequiringAltTextAdded>().Subscribe(OnShapesAdded);
        assetsAdded = dispatcher.GetObservable<AssetsRequiringAltTextAdded>().Subscribe(OnAssetsAdded);
        // Only progress messages whose operation name contains the AltTextOnImport operation name,
        // ignoring case, get through; OnProgress then looks up the exact job key.
        progressed = dispatcher.GetObservable<BulkOperationMessages.Progressed>()
            .Where(message => message.OperationName.Contains(OperationName, StringComparison.OrdinalIgnoreCase))
            .Subscribe(OnProgress);
    }

    /// <summary>
    /// Runs the handling as a fire-and-forget joinable task, so the dispatcher callback returns at
    /// once; any exception, including the one rethrown after a failed bulk start, goes to telemetry
    /// instead of being lost.
    /// </summary>
    private void OnShapesAdded(ShapesRequiringAltTextAdded message) =>
        jtf.RunAsync(async () =>
        {
            try
            {
                await HandleShapesAddedAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ex.SendForTelemetryIfNeeded();
            }
        }).Forget();

    private void OnAssetsAdded(AssetsRequiringAltTextAdded message) =>
        jtf.RunAsync(async () =>
        {
            try
            {
                await HandleAssetsAddedAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ex.SendForTelemetryIfNeeded();
            }
        }).Forget();

    private async Task HandleShapesAddedAsync(ShapesRequiringAltTextAdded message)
    {
        if (!await ShouldAutoGenerateAltTextAsync().ConfigureAwait(false))
        {
            return;
        }

        // Removes unsuitable factories from the message's own list in place; that same list object
        // is then stored in the job data and used to build the operations.
        FilterThumbnailFactories(message.ThumbnailFactories);

        // Nothing is left to generate, so the user is not prompted and no background job is
        // registered.
        if (message.ThumbnailFactories.Count == 0)
        {
            return;
        }

        if (!await aiAutoGenSettings.PromptUserForAutomaticAiGenerationAsync(AiAutoGenerationType.AltText).ConfigureAwait(false))
        {
            return;
        }

        // The background job is registered before the duplicate check, which is why
        // TryRegisterNewJob deregisters it again when the key is already taken.
        var jobData = new ShapeImportJobData(
            OperationName,
            message.Source,
            backgroundJobManager.RegisterJob(Properties.Resources.AltTextGenerationBackgroundJobLabel,
                Properties.Resources.JobPendingLabel),
            message.ThumbnailFactories
        );

        if (!TryRegisterNewJob(jobData))
        {
            return;
        }

        await ProcessNewAltTextShapesAsync(message.ThumbnailFactories, jobData.ToString()).ConfigureAwait(false);
    }

    private async Task HandleAssetsAddedAsync(AssetsRequiringAltTextAdded message)
    {
        if (!await ShouldAutoGenerateAltTextAsync().ConfigureAwait(false))
        {
            return;
        }

        // Collects assets that already carry a generated suggestion; FilterAssets fills it while
        // it removes them from message.Assets.
        var assetsAlreadyWithSuggestion = new List<Zaldaren.Design.IAsset>();
        FilterAssets(message.Assets, assetsAlreadyWithSuggestion);
        // Suggestions already held by assets are copied to their shapes before the empty check, so
        // this happens even when no new generation is needed and the user is never asked.
        ApplyExistingAssetSuggestionToConsumers(assetsAlreadyWithSuggestion);

        if (message.Assets.Count == 0)
        {
            return;
        }

        if (!await aiAutoGenSettings.PromptUserForAutomaticAiGenerationAsync(AiAutoGenerationType.AltText).ConfigureAwait(false))
        {
            return;
        }

        var jobData = new AssetImportJobData(
            OperationName,
            message.Source,
            backgroundJobManager.RegisterJob(Properties.Resources.AltTextGenerationBackgroundJobLabel,
                Properties.Resources.JobPendingLabel),
            message.Assets
        );

        if (!TryRegisterNewJob(jobData))
        {
            return;
        }

        // ApplyToConsumers from the message is passed to every asset item built for the bulk
        // operation.
        await ProcessNewAltTextAssetsAsync(message.Assets, jobData.ToString(), message.ApplyToConsumers).ConfigureAwait(false);
    }

    private void OnProgress(BulkOperationMessages.Progressed message)
    {
        if (!activeJobs.TryGetValue(message.OperationName, out var jobData))
        {
            return;
        }

        // Rounds half away from zero; for example PercentComplete 0.375 gives 37.5 and is shown as
        // 38.
        var progressPercentage = (int)Math.Round(message.PercentComplete * MaximumProgressPercentage,
            MidpointRounding.AwayFromZero);

        // Progress messages that would not raise the shown percentage, such as late or repeated
        // ones, are ignored; the first message advances from -1, so 0 percent is still reported.
        if (!jobData.TryAdvanceProgress(progressPercentage))
        {
            return;
        }

        // Each update sets the job Busy and attaches a Cancel action bound to this operation's
        // key, which is what PerformJobCleanup later checks to mark the job Complete.
        jobData.BackgroundJob.Update(
            message.CurrentItem,
            BackgroundJobStatus.Busy,
            string.Format(Properties.Resources.AltTextGenerationBackgroundJobProgress, progressPercentage),
            _ =>
            {
                Cancel(message.OperationName);
            },
            Properties.Resources.Cancel
        );
    }

    private async Task ProcessNewAltTextShapesAsync(List<IThumbnailFactory> thumbnailFactories, string jobId)
    {
        // The job may already have been removed by a cancel or a project abandon, in which case
        // nothing is started.
        if (!activeJobs.TryGetValue(jobId, out var jobData))
        {
            return;
        }

        try
        {
            var operations = thumbnailFactories
                .Select(thumbnailFactory =>
                    new AiAltTextShapeItem(
                        thumbnailFactory,
                        generationService,
                        engagementWindowLauncher,
                        aiAltTextSuggestions)).Cast<IBulkOperationItem>().ToList();

            // The job key is used both as the operation name and as its id, which ties bulk
            // operation progress and termination back to this job.
            await bulkOperationManager.StartAsync(
                jobId,
                jobId,
                operations,
                false
            ).ConfigureAwait(false);
        }
        catch (Exception)
        {
            // A failure marks the background job Failed before rethrowing; the later cleanup
            // leaves that status in place because it is no longer Busy.
            jobData.BackgroundJob.Update(
                BackgroundJobStatus.Failed,
                Properties.Resources.AltTextGenerationBackgroundJobFailure
            );

            throw;
        }
        finally
        {
            // Runs whether the operation finished or failed; if Cancel already cleaned up,
            // TryRemove finds nothing and this call does nothing.
            PerformJobCleanup(jobId);
        }
    }

    private async Task ProcessNewAltTextAssetsAsync(List<Zaldaren.Design.IAsset> assets, string jobId, bool applyToConsumers = false)
    {
        if (!activeJobs.TryGetValue(jobId, out var jobData))
        {
            return;
        }

        try
        {
            var operations = assets
                .Select(asset =>
                    new AiAltTextAssetItem(
                        asset,
                        applyToConsumers,
                        generationService,
                        engagementWindowLauncher,
                        aiAltTextSuggestions)).Cast<IBulkOperationItem>().ToList();

            await bulkOperationManager.StartAsync(
                jobId,
                jobId,
                operations,
                false
            ).ConfigureAwait(false);
        }
        catch (Exception)
        {
            jobData.BackgroundJob.Update(
                BackgroundJobStatus.Failed,
                Properties.Resources.AltTextGenerationBackgroundJobFailure
            );

            throw;
        }
        finally
        {
            PerformJobCleanup(jobId);
        }
    }

    private void FilterThumbnailFactories(List<IThumbnailFactory> thumbnailFactories)
    {
        HashSet<Guid> activeShapeIds = ShapeIdSetFromActiveJobs;

        // A factory is kept only if it is a shape that is not a sound, is not already in an active
        // job, and still has default alt text: empty or whitespace, equal to its asset's display
        // name, or equal to its own name.
        thumbnailFactories.RemoveAll(thumbnailFactory =>
        {
            if (thumbnailFactory is not IShape shape || thumbnailFactory is ISound ||
                activeShapeIds.Contains(shape.Guid))
            {
                return true;
            }

            var asset = shape.Asset;

            return !((asset != null && shape.AltText == asset.DisplayName) ||
                     shape.AltText == shape.Name ||
                     string.IsNullOrWhiteSpace(shape.AltText));
        });
    }

    private void FilterAssets(List<Zaldaren.Design.IAsset> assets, List<Zaldaren.Design.IAsset> assetsAlreadyWithSuggestion)
    {
        HashSet<Guid> activeAssetIds = AssetIdSetFromActiveJobs;

        assets.RemoveAll(asset =>
        {
            // Audio assets, assets already in an active job and assets the generation service is
            // already working on are dropped.
            if (asset is IAudioAsset || activeAssetIds.Contains(asset.Guid) ||
                generationService.IsAssetAltTextGenerationPending(asset.Guid))
            {
                return true;
            }

            var hasDefaultAltText = string.IsNullOrWhiteSpace(asset.AltText) ||
                                    asset.AltText == asset.DisplayName;

            // To align with the generation service behaviour, save the assets with the suggestion to add a new mapped shape that uses it when the user wants to use auto generated alt text on import.
            // Eg: When importing an asset with existing alt text, the shape it maps to initially does not have a suggestion, but if the user chooses to use auto generated alt text, the existing suggestion is used to set the alt text of the shape without calling generation service.

            var assetHasSuggestion = !string.IsNullOrWhiteSpace(asset.AltTextGenerationData?.OriginalText);

            if (assetHasSuggestion)
            {
                assetsAlreadyWithSuggestion.Add(asset);
            }

            // An asset is removed when its alt text is not a default or when it already has a
            // suggestion, so only default-text assets without a suggestion reach generation; for
            // example a blank alt text with a stored suggestion is removed here and copied to its
            // shapes instead.
            return !hasDefaultAltText | assetHasSuggestion;
        });
    }

    private async Task<bool> ShouldAutoGenerateAltTextAsync()
    {
        // Without an internet connection no generation is attempted.
        if (!await aiConnectionHelper.EnsureInternetConnectionAsync(false, true).ConfigureAwait(false))
        {
            return false;
        }

        // If the AI assistant subscription status would trigger an engagement window, auto
        // generation is skipped.
        if (engagementWindowLauncher
            .StatusTriggersEngagement(SubscriptionFeatures.AiAssistant.Status))
        {
            return false;
        }

        return true;
    }

    private void ApplyExistingAssetSuggestionToConsumers(List<Zaldaren.Design.IAsset> assetsAlreadyWithSuggestion)
    {
        foreach (var asset in assetsAlreadyWithSuggestion)
        {
            foreach (var assetConsumer in asset.Consumers)
            {
                if (assetConsumer is IShape shape)
                {
                    // Shape already has suggestion, no action needed.
                    if (!string.IsNullOrWhiteSpace(shape.AltTextGenerationData?.OriginalText))
                    {
                        continue;
                    }

                    // Shapes that are not yet annotated get the asset's stored original text as
                    // their suggestion; the null-forgiving access relies on the asset having been
                    // collected only when that text was not blank.
                    aiAltTextSuggestions.AddOrUpdate(shape, asset.AltTextGenerationData!.OriginalText, false);
                }
            }
        }
    }

    private void Cancel(string jobId)
    {
        if (!activeJobs.TryGetValue(jobId, out var jobData))
        {
            return;
        }

        // Marked Cancelled first, so the cleanup that follows does not turn the job into Complete.
        jobData.BackgroundJob.Update(
            BackgroundJobStatus.Cancelled,
            Properties.Resources.Canceled
        );

        // The bulk operation is looked up before the async block, and termination is only
        // requested while it reports being in progress.
        var bulkOperation = bulkOperationManager.GetBulkOperation(jobId);

        jtf.RunAsync(async () =>
        {
            if (bulkOperation?.IsBulkOperationInProgress == true)
            {
                await bulkOperationManager.TerminateAsync(jobId).ConfigureAwait(false);
            }

            // Removal happens even if no operation was running, so a canceled job never lingers in
            // activeJobs; it moves to finishedJobs like any other.
            PerformJobCleanup(jobId);
        }).Forget();
    }

    internal bool TryRegisterNewJob(ImportJobData jobData)
    {
        // TryAdd fails on an existing key; the background job just registered for this data is
        // then removed so no orphan entry stays in the job panel.
        if (activeJobs.TryAdd(jobData.ToString(), jobData)) return true;
        backgroundJobManager.DeRegisterJob(jobData.BackgroundJob);
        return false;
    }

    private void PerformJobCleanup(string jobId)
    {
        // TryRemove makes cleanup run at most once per job, even though both the processing
        // finally block and Cancel call it.
        if (!activeJobs.TryRemove(jobId, out var finishedJobData))
        {
            return;
        }

        // Only a job still Busy from progress updates becomes Complete with a Review action;
        // failed and cancelled jobs keep their status.
        if (finishedJobData.BackgroundJob.Status == BackgroundJobStatus.Busy)
        {
            finishedJobData.BackgroundJob.Update(
                Properties.Resources.AltTextGenerationBackgroundJobLabel,
                BackgroundJobStatus.Complete,
                Properties.Resources.CompleteLabel,
                _ =>
                {
                    // The completion action is fetched when Review is clicked, not when the job
                    // completes.
                    bulkOperationHelper.GetCompletionAction(jobId)?.Invoke();
                },
                Properties.Resources.ReviewLabel
            );
        }

        lock (finishedJobsLock)
        {
            // Finished jobs, failed and canceled ones too, are kept so their panel entries can be
            // deregistered when the project's jobs are abandoned.
            finishedJobs.Add(finishedJobData);
        }
    }

    private void BackgroundJobManager_AbandonProjectJobs(object sender, EventArgs e)
    {
        // Active jobs are deregistered too; clearing activeJobs afterwards makes any later cleanup
        // for them a no-op.
        foreach (var jobData in activeJobs.Values)
        {
            backgroundJobManager.DeRegisterJob(jobData.BackgroundJob);
        }

        lock (finishedJobsLock)
        {
            foreach (var jobData in finishedJobs)
            {
                backgroundJobManager.DeRegisterJob(jobData.BackgroundJob);
            }

            finishedJobs.Clear();
        }

        activeJobs.Clear();
    }

    /// <summary>
    /// Unsubscribes from the three message streams and the abandon event, then forgets all tracked
    /// jobs without deregistering their background jobs.
    /// </summary>
    public void Dispose()
    {
        shapesAdded?.Dispose();
        assetsAdded?.Dispose();
        progressed?.Dispose();
        backgroundJobManager.AbandonProjectJobs -= BackgroundJobManager_AbandonProjectJobs;
        activeJobs.Clear();

        lock (finishedJobsLock)
        {
            finishedJobs.Clear();
        }
    }
}
