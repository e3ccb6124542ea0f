/*
 * Declares the service that produces AI captions for media assets, either in bulk or one asset at
 * a time, and keeps state per asset. Callers start generation and then ask about the same asset
 * for its status, cancellation, success and failure reason. Every start names an
 * AiCaptionGenerationSource for where the request came from. The enums list those sources, the
 * status values and the failure reasons.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;

namespace Zaldaren.Design.Ai.Captions
{
    public interface IAiCaptionGeneratorManager
    {
        event EventHandler NotifyDataCleared;

        /// <summary>
        /// The wait message, progress sink and progress data default to null and the token to none,
        /// so the shortest call passes only the assets, the toaster flag and the source.
        /// </summary>
        Task BulkGenerateAiCaptionsAsync(IMediaAsset[] mediaAssets,
            bool showToaster,
            AiCaptionGenerationSource generationSource,
            string waitMessage = null,
            IProgress<ThreadedWaitDialogProgressData> progress = null,
            ThreadedWaitDialogProgressData progressData = null,
            CancellationToken token = default);
        Task StartGeneratingAsync(IMediaAsset asset, AiCaptionGenerationSource generationSource, CaptionGenerationOptions options = default);
        void Cancel(IMediaAsset asset);
        bool IsSuccessfulGenerationAttempt(IMediaAsset asset);
        bool IsCanceled(IMediaAsset asset);
        AiCaptionGenerationStatus GetStatus(IMediaAsset asset);
        string GetFailureReason(IMediaAsset asset);
    }

    public enum AiCaptionGenerationSource
    {
        Ribbon,
        ThreeSixtyDegreeRibbon,
        ContextMenu,
        ClosedCaptionsEditor,
        MediaLibrary,
        AccessibilityChecker,
        AccessibilityDialog,
        BackgroundJob,
        ImportAutoGeneration,
        ProjectOpenAutoGeneration,
        Chat,
        CourseTranslation,
        UpdateTranslation,
        Other
    }

    public enum AiCaptionGenerationStatus
    {
        None,
        Generating,
        Success,
        Error,
        Cancelled
    }

    public enum AiCaptionFailureReason
    {
        Unknown,
        EmptyCaptions,
        UnsupportedMediaFormat,
        InvalidSampleRate,
        FileSizeTooLarge,
        TooManyAudioChannels,
        AudioTooShort
    }
}
