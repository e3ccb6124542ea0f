using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Reactive;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Every endpoint the client calls, each as a VersionedUri. Property values can change at run
    /// time, so callers should read them at the time of the request instead of storing them.
    /// </summary>
    public interface IApiUris
    {
        /// <summary>
        /// Carries the region and the subscription id that the new addresses belong to. It is a
        /// tuple, so handlers get both values in one event.
        /// </summary>
        event EventHandler<(SubscriptionRegion region, string subscriptionId)> ApiUrisChanged;

        VersionedUri AiConnectAudio { get; }

        VersionedUri AiConnectFeedback { get; }

        VersionedUri AiConnectLearnerCourses { get; }

        /// <summary>
        /// Endpoint for generating an image.
        /// </summary>
        VersionedUri AiConnectImages { get; }

        /// <summary>
        /// Endpoint for retrieving information about available image generation styles.
        /// </summary>
        VersionedUri AiConnectImageStyles { get; }

        /// <summary>
        /// Endpoint for retrieving information about available image models.
        /// </summary>
        VersionedUri AiConnectImageModels { get; }

        /// <summary>
        /// Endpoint for editing an existing image with an AI prompt.
        /// </summary>
        VersionedUri AiConnectImageEdit { get; }

        /// <summary>
        /// Endpoint for retrieving image generation status and remaining credits.
        /// </summary>
        VersionedUri AiConnectImageStatus { get; }

        /// <summary>
        /// Endpoint for generating accessibility captions for an image.
        /// </summary>
        VersionedUri AiConnectImageCaption { get; }

        /// <summary>
        /// This is a separate endpoint from the image, writer and question endpoints. Do not route
        /// those requests through it.
        /// </summary>
        VersionedUri AiConnectOpenAi { get; }

        VersionedUri AiConnectQuestions { get; }

        /// <summary>
        /// Workflow endpoint for AI Writer block generation.
        /// Single POST triggers a Temporal workflow that handles long-running generation
        /// and avoids API gateway timeout issues.
        /// </summary>
        VersionedUri AiConnectBlockGenerationWorkflow { get; }

        /// <summary>
        /// Endpoint for the current AI service status for the subscription (nova credits total, remaining, and usage).
        /// </summary>
        VersionedUri AiConnectStatus { get; }

        VersionedUri AiConnectSummary { get; }

        VersionedUri AiConnectTranscriptions { get; }

        /// <summary>
        /// Endpoint for writing text related task.
        /// </summary>
        VersionedUri AiConnectWriter { get; }

        VersionedUri AiConnectAvatarVideos { get; }

        VersionedUri AiConnectAvatarVideosMetronome { get; }

        VersionedUri AssetLibraryUnwatermarks { get; }

        VersionedUri ZaldarenIdStatus { get; }

        VersionedUri Authentication { get; }

        VersionedUri Avatars { get; }

        VersionedUri Backups { get; }

        VersionedUri CloudManager { get; }

        VersionedUri ReachThreeSixtyCourses { get; }

        VersionedUri ReachThreeSixtyUploads { get; }

        VersionedUri ContentLibraryCharacters { get; }

        VersionedUri ContentLibraryCharactersStatus { get; }

        VersionedUri ContentLibraryStatus { get; }

        VersionedUri ContentLibraryTemplates { get; }

        VersionedUri ContentLibraryTemplatesStatus { get; }

        VersionedUri DescribeVoices { get; }

        VersionedUri DescribeAllVoices { get; }

        VersionedUri GrowthEngagement { get; }

        VersionedUri GrowthEngagementPayload { get; }

        VersionedUri GrowthIdentity { get; }

        /// <summary>
        /// This is a different property from AiConnectImageStatus. Each status check should keep
        /// using its own address.
        /// </summary>
        VersionedUri ImageGenerationStatus { get; }

        VersionedUri Labs { get; }

        VersionedUri LocalizationProfile { get; }

        VersionedUri Notifications { get; }

        VersionedUri NovaCredits { get; }

        VersionedUri Orca { get; }

        VersionedUri Products { get; }

        /// <summary>
        /// ProductsStable and Products are separate addresses. Diagnostics query each one
        /// independently.
        /// </summary>
        VersionedUri ProductsStable { get; }

        VersionedUri ProductsStatus { get; }

        VersionedUri Profiles { get; }

        VersionedUri ReviewItems { get; }

        VersionedUri ReviewItemsSinglePackage { get; }

        VersionedUri RemoteFeatures { get; }

        VersionedUri ReviewStatus { get; }

        VersionedUri ReviewTranslationChanges { get; }

        VersionedUri ReviewTranslationChangesApplied { get; }

        VersionedUri ReviewStacks { get; }

        VersionedUri ReviewStackItems { get; }

        VersionedUri StockMedia { get; }

        VersionedUri StockMediaStatus { get; }

        VersionedUri Subscriptions { get; }

        VersionedUri SubscriptionTeam { get; }

        VersionedUri SubscriptionUsers { get; }

        VersionedUri SynthesizeSpeech { get; }

        VersionedUri TeamSlidesFolders { get; }

        VersionedUri TeamSlidesTemplates { get; }

        VersionedUri TeamSlidesStatus { get; }

        VersionedUri TeamSlidesGlobalFiles { get; }

        VersionedUri TextToSpeechStatus { get; }

        VersionedUri ThreeSixtyStatus { get; }

        VersionedUri TranslateBillingDecision { get; }

        VersionedUri TranslateContentFile { get; }

        VersionedUri TranslationRequest { get; }

        VersionedUri MediaTranslationRequest { get;  }

        VersionedUri MediaTranslationLanguagePairs { get;  }

        VersionedUri TranslateGlossary { get; }

        VersionedUri UserLabs { get; }

        VersionedUri UserPermissions { get; }

        VersionedUri ValidCertificates { get; }

        VersionedUri VersionObsoleteDate { get; }

        VersionedUri Metrics { get; }

        VersionedUri TranslatePublishing { get; }

        /// <summary>
        /// Addresses before any override, keyed by name. Compare them with GetEffectiveUris to find
        /// which entries changed.
        /// </summary>
        Dictionary<string, VersionedUri> GetDefaultUris ();

        /// <summary>
        /// Addresses currently in use, keyed by the same names as GetDefaultUris, so the two maps
        /// can be diffed key by key.
        /// </summary>
        Dictionary<string, VersionedUri> GetEffectiveUris ();

        /// <summary>
        /// Services listed as a read-only list, so callers cannot add or remove entries.
        /// </summary>
        IReadOnlyList<ApiService> GetServices ();
    }
}
