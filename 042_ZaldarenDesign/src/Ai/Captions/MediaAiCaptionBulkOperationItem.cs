/*
 * Wraps one media asset as a bulk-operation and background-job item, delegating start, status and
 * cancel to the shared caption generator manager. On construction it subscribes to closed-caption
 * change messages for this asset's Guid and, on each, raises NotifyStatusChanged with the
 * manager's success and cancel state for that asset. Validation only checks for audioless video.
 * The subscription lives until Dispose or OnUnsubscribed.
 */
using System.Reactive.Linq;
using static Zaldaren.ApplicationDispatcher.Messages;
using Zaldaren.BackgroundJobs;
using Zaldaren.Design.BulkOperation;
using Zaldaren.Design.BulkOperation.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.Captions;

public sealed class MediaAiCaptionBulkOperationItem : IBulkOperationItem, IBackgroundJobItem, IDisposable
{
    private readonly IMediaAsset mediaAsset;
    private readonly AiCaptionGenerationSource generationSource;
    private IDisposable? closedCaptionsChangedSubscription;
    private readonly IAiCaptionGeneratorManager aiCaptionGeneratorManager;

    public event EventHandler<BackgroundItemStatusChangedEventArgs> NotifyStatusChanged;

    public MediaAiCaptionBulkOperationItem(IMediaAsset mediaAsset, IAiCaptionGeneratorManager aiCaptionGeneratorManager, AiCaptionGenerationSource generationSource = AiCaptionGenerationSource.Ribbon)
    {
        this.mediaAsset = mediaAsset;
        this.aiCaptionGeneratorManager = aiCaptionGeneratorManager;
        this.generationSource = generationSource;

        // Filtering by Guid keeps other assets' caption changes from raising this item's event;
        // the message's asset, not the stored one, is passed to the manager.
        closedCaptionsChangedSubscription = ApplicationDispatcher.Messages.Observe<AssetMessages.ClosedCaptionsChanged>()
            .Where(message => message.Asset?.Guid == mediaAsset.Guid)
            .Subscribe(message =>
            {
                var asset = message.Asset as IMediaAsset;
                var isSuccessfulOperation = aiCaptionGeneratorManager.IsSuccessfulGenerationAttempt(asset);
                var isCanceled = aiCaptionGeneratorManager.IsCanceled(asset);
                NotifyStatusChanged?.Invoke(this, new BackgroundItemStatusChangedEventArgs(isSuccessfulOperation, isCanceled));
            });
    }

    public string BulkItemName => mediaAsset.DisplayName;

    public bool RequiresNetwork => true;

    public bool UsesAi => true;

    public bool UploadsAsset => true;

    public bool WaitingInQueue { get; set; }

    public Task GetValidationErrorsAsync(IBulkValidationErrors bulkValidationErrors)
    {
        AiCaptionsHelper.CheckAudiolessVideoValidationErrors(this, bulkValidationErrors, mediaAsset);
        return Task.CompletedTask;
    }

    public Task FixAsync(bool skipValidation = false, bool hideNotifications = false, CancellationToken cancellationToken = default)
    {
        // Only the two flags go into the options; TranscriptionProcessingOptions stays at its
        // default.
        return aiCaptionGeneratorManager.StartGeneratingAsync(mediaAsset, generationSource, new CaptionGenerationOptions
        {
            SkipValidation = skipValidation, HideToastNotification = hideNotifications
        });
    }

    public bool IsFixInProgress()
    {
        // Only the Generating status counts as in progress.
        return aiCaptionGeneratorManager.GetStatus(mediaAsset) == AiCaptionGenerationStatus.Generating;
    }

    public void Cancel()
    {
        aiCaptionGeneratorManager.Cancel(mediaAsset);
    }

    public void OnUnsubscribed()
    {
        Dispose();
    }

    public void Dispose()
    {
        // Nulling the field makes a second call, e.g. OnUnsubscribed then Dispose, do nothing.
        closedCaptionsChangedSubscription?.Dispose();
        closedCaptionsChangedSubscription = null;
    }
}
