/*
 * Provides the shared base for bulk alt text items. It stores the generation service, the
 * engagement window launcher and the suggestion store for derived classes, and it exposes their
 * loading state to the bulk operation.
 */
using Zaldaren.Design.BulkOperation.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.AltText
{
    public abstract class AiAltTextItemBase : IBulkOperationItem
    {
        /// <summary>
        /// Set to true and back to false by the FixAsync of derived classes. IsFixInProgress reads
        /// it, so an item reports progress only while generation is running.
        /// </summary>
        protected bool isLoading;
        protected readonly Services.IAiAltTextGenerationService aiAltTextGenerationService;
        protected readonly IEngagementWindowLauncher engagementWindowLauncher;
        protected readonly IAiAltTextSuggestions aiAltTextSuggestions;

        public abstract string BulkItemName { get; }

        public abstract Task FixAsync(bool skipValidation = false, bool hideNotifications = false, CancellationToken cancellationToken = default);

        /// <summary>
        /// These three flags are fixed at true for every alt text item, whatever its source.
        /// </summary>
        public bool RequiresNetwork => true;

        public bool UsesAi => true;

        public bool UploadsAsset => true;

        /// <summary>
        /// Left for the bulk operation to set and read. Nothing in this class changes it.
        /// </summary>
        public bool WaitingInQueue { get; set; }

        protected AiAltTextItemBase(Services.IAiAltTextGenerationService aiAltTextGenerationService, IEngagementWindowLauncher engagementWindowLauncher, IAiAltTextSuggestions aiAltTextSuggestions)
        {
            this.aiAltTextGenerationService = aiAltTextGenerationService;
            this.engagementWindowLauncher = engagementWindowLauncher;
            this.aiAltTextSuggestions = aiAltTextSuggestions;
        }

        public Task GetValidationErrorsAsync(IBulkValidationErrors bulkValidationErrors)
        {
            // Adds no errors, so alt text items always pass bulk validation.
            return Task.CompletedTask;
        }

        public bool IsFixInProgress()
        {
            return isLoading;
        }
    }
}
