/*
 * Generates AI alt text for a shape and stores it as a suggestion. The thumbnail factory given to
 * the constructor is also treated as the shape. The service renders the factory itself, and the
 * result is added or updated in the suggestion store for that shape.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.AltText
{
    public class AiAltTextShapeItem : AiAltTextItemBase
    {
        private readonly IThumbnailFactory thumbnailFactory;

        public override string BulkItemName => Shape?.Name ?? string.Empty;

        /// <summary>
        /// The shape is the same object as the thumbnail factory. If the factory is not an IShape,
        /// Shape is null, BulkItemName is empty, and FixAsync returns at once.
        /// </summary>
        private IShape Shape => thumbnailFactory as IShape;

        public AiAltTextShapeItem(IThumbnailFactory thumbnailFactory, Services.IAiAltTextGenerationService aiAltTextGenerationService, IEngagementWindowLauncher engagementWindowLauncher, IAiAltTextSuggestions aiAltTextSuggestions)
            : base(aiAltTextGenerationService, engagementWindowLauncher, aiAltTextSuggestions)
        {
            this.thumbnailFactory = thumbnailFactory;
        }

        public override async Task FixAsync(bool skipValidation = false, bool hideNotifications = false, CancellationToken cancellationToken = default)
        {
            if (!Configuration.Features.AiAssistantSubscription.IsAvailable() || Shape == null)
            {
                return;
            }

            // skipValidation bypasses the engagement window, just as it does for asset items.
            if (!skipValidation && !engagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
            {
                return;
            }

            try
            {
                isLoading = true;

                // The factory is passed in as it is, so there is no image to clone or dispose
                // here, unlike the asset item.
                string aiAltText = await aiAltTextGenerationService.GenerateAiAltTextAsync(thumbnailFactory, cancellationToken).ConfigureAwait(false);

                // Uses AddOrUpdate where the asset item uses TryAdd. It always passes true for the
                // flag that asset items take from applyToConsumers.
                aiAltTextSuggestions.AddOrUpdate(Shape, aiAltText, true);
            }
            catch (OperationCanceledException)
            {
                // OK, ignored
            }
            catch (Exception ex)
            {
                // Reported and swallowed, so a failed shape does not fault FixAsync, and no
                // suggestion is stored for it.
                ex.SendForTelemetryIfNeeded();
            }
            finally
            {
                // Cleared whatever the outcome, so IsFixInProgress turns false again.
                isLoading = false;
            }
        }
    }
}
