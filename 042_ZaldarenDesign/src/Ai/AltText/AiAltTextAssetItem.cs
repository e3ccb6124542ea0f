/*
 * Generates AI alt text for one project asset and stores the result as a suggestion. FixAsync
 * checks that the feature and the subscription are available, then builds a thumbnail of at most
 * 512 pixels. It sends the thumbnail to the generation service and hands the returned text,
 * together with the applyToConsumers flag, to the suggestion store. While generation runs, the
 * inherited isLoading flag is true.
 */
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.AltText
{
    public class AiAltTextAssetItem : AiAltTextItemBase
    {
        /// <summary>
        /// Videos use this value as both the width limit and the height limit. Other assets pass it
        /// to GetImage as a single size.
        /// </summary>
        private const int MaxAltTextImageDimension = 512;

        private readonly IAsset asset;
        /// <summary>
        /// Passed to the suggestion store together with each suggestion.
        /// </summary>
        private readonly bool applyToConsumers;

        public override string BulkItemName => asset?.DisplayName ?? string.Empty;

        private Image ThumbnailImage
        {
            get
            {
                // Videos need a rendered frame; other assets give their image, scaled to fit.
                return asset is VideoAsset videoAsset
                    ? videoAsset.GenerateThumbnail(MaxAltTextImageDimension, MaxAltTextImageDimension)
                    : asset.GetImage(MaxAltTextImageDimension)?.Image;
            }
        }

        public AiAltTextAssetItem(IAsset asset, bool applyToConsumers, Services.IAiAltTextGenerationService aiAltTextGenerationService, IEngagementWindowLauncher engagementWindowLauncher, IAiAltTextSuggestions aiAltTextSuggestions)
            : base(aiAltTextGenerationService, engagementWindowLauncher, aiAltTextSuggestions)
        {
            this.asset = asset;
            this.applyToConsumers = applyToConsumers;
        }

        public override async Task FixAsync(bool skipValidation = false, bool hideNotifications = false, CancellationToken cancellationToken = default)
        {
            // A null asset or a missing subscription feature ends the call quietly, with no
            // suggestion and no engagement window.
            if (!Configuration.Features.AiAssistantSubscription.IsAvailable() || asset == null)
            {
                return;
            }

            // Passing skipValidation bypasses the engagement window entirely, so the subscription
            // check is left to the caller.
            if (!skipValidation && !engagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
            {
                return;
            }

            using Image thumbnailImage = asset is VideoAsset ? ThumbnailImage : (Image)ThumbnailImage?.Clone();
            if (thumbnailImage == null)
            {
                return;
            }

            try
            {
                isLoading = true;

                string aiAltText = await aiAltTextGenerationService.GenerateAiAltTextAsync(thumbnailImage, cancellationToken).ConfigureAwait(false);

                // Cancellation and any other failure skip this line, so no suggestion is added.
                // Other exceptions are reported through SendForTelemetryIfNeeded and are not
                // rethrown.
                aiAltTextSuggestions.TryAdd(asset, aiAltText, applyToConsumers);
            }
            catch (OperationCanceledException)
            {
                // OK, ignored
            }
            catch (Exception ex)
            {
                ex.SendForTelemetryIfNeeded();
            }
            finally
            {
                // Reset in finally, so IsFixInProgress reports false again whether the call
                // succeeded, was cancelled or failed.
                isLoading = false;
            }
        }
    }
}
