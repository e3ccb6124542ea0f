using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Publish.ThreeSixty.Model
{
    /// <summary>
    /// Client for the online review service: creating and updating reviews, language stacks, and
    /// change requests.
    /// </summary>
    public interface IReview
    {
        /// <summary>
        /// Reports upload progress as an int through progress and can be cancelled.
        /// </summary>
        Task<Result<ReviewResponseArgs>> CreateAsync(string title, string reviewId, string reviewZipPath, string thumbnailPath, System.IProgress<int> progress, CancellationToken cancellationToken);
        Task<Result<ReviewResponseArgs>> UpdateAsync(string title, string reviewId, string reviewZipPath, string thumbnailPath, System.IProgress<int> progress, CancellationToken cancellationToken);
        /// <summary>
        /// Creates the stack that groups a source project with its translated reviews.
        /// </summary>
        Task<Result<ReviewStackResponseArgs>> CreateStackAsync(string sourceCulture, string sourceProjectId, string title);
        /// <summary>
        /// lastAppliedChangeRequests maps a language code to the last time its changes were
        /// applied, so unread counts are measured from that time.
        /// </summary>
        Task<Result<ReviewStackItemResponseArgs[]>> GetStacksAsync(string sourceProjectId, IDictionary<string, System.DateTime> lastAppliedChangeRequests, CancellationToken cancellationToken);
        /// <summary>
        /// Single-request multi-language publish: uploads the source package and the
        /// per-language packages in one request.
        /// </summary>
        Task<Result<ReviewResponseArgs[]>> CreateSinglePackageAsync(string packagePath, string thumbnailPath, System.Guid stackId, SourceLanguageInfo sourceInfo, IEnumerable<VariantInfo> variantInfos, System.IProgress<int> progress, CancellationToken cancellationToken);
        /// <summary>
        /// Updates an existing review with a new single-request publish: uploads the source
        /// package and the per-language packages in one request, targeted at the existing reviewId.
        /// </summary>
        Task<Result<ReviewResponseArgs[]>> UpdateSinglePackageAsync(string reviewId, System.Guid stackId, string packagePath, string thumbnailPath, SourceLanguageInfo sourceInfo, IEnumerable<VariantInfo> variantInfos, System.IProgress<int> progress, CancellationToken cancellationToken);
        /// <summary>
        /// Queues a backup of the project file against the review that was returned.
        /// </summary>
        Task EnqueueBackupAsync(string tempFile, string projectMetadataTitle, ReviewResponseArgs reviewResponse, string projectId, string slides);
        /// <summary>
        /// Only change requests after the given time are returned, for one language code.
        /// </summary>
        Task<Result<ChangeRequests>> GetChangeRequestsAsync(string sourceProjectId, string languageCode, System.DateTime after, bool sendProductVersion, CancellationToken cancellationToken);
        /// <summary>
        /// Returns the language codes (with per-stack unread counts) that have change
        /// requests unapplied relative to <paramref name="lastApplied"/>.
        /// </summary>
        Task<System.Collections.Generic.List<(string Locale, int PendingChanges)>> LocalesWithPendingChangesAsync(string sourceProjectId, System.Collections.Generic.Dictionary<string, System.DateTime> lastApplied, CancellationToken cancellationToken);
        /// <summary>
        /// Turns stack responses into language and unread-count pairs, as the pending-changes query
        /// does.
        /// </summary>
        System.Collections.Generic.List<(string Locale, int PendingChanges)> MapResponseToLocalesWithPendingChanges(ReviewStackItemResponseArgs[] stacks);
        /// <summary>
        /// Reports back the change request ids that were written into the project.
        /// </summary>
        Task ReportChangeRequestsApplied(string sourceProjectId, IEnumerable<string> acceptedChanges, CancellationToken cancellationToken);
    }
}
