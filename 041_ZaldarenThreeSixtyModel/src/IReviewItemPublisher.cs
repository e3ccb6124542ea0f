using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a factory that publishes review items
    /// </summary>
    public interface IReviewItemPublisher
    {
        /// <summary>
        /// Creates a review item from a JSON "argHash" of create parameters. Like the other publish
        /// calls, it returns the created item as JSON, or null on error. The older positional
        /// CreateAsync overload is kept only for backwards compatibility.
        /// </summary>
        Task<string> CreateAsync(string argsJson);

        /// <param name="itemId">The review item ID</param>
        /// <param name="argsJson">JSON representing the create review item parameters</param>
        /// <remarks>
        ///     JSON is passed as an "argHash". All of the following parameters are
        ///     REQUIRED as part of argsJson:
        ///     Title: The title to apply to the selected item.
        ///     ProjectId: The source project ID associated with the selected item.
        ///     itemId: Points to the review or project to update.
        ///         To update review: itemId="review item ID string".
        ///         To update project: itemId="project ID string", projectId=null.
        ///     PackageFilePath: The path for the selected package.
        ///     ThumbnailFilePath: The path for the thumbnail.
        ///     RegistrationType: The registration type to apply to the selected item. 
        ///     Due: The due date to apply to the selected item.
        /// 
        ///     Returns the created or updated review item; null on error
        /// </remarks>
        Task<string> UpdateAsync(string itemId, string argsJson);

        /// <summary>
        /// Queues a backup request described by the JSON argument. The returned task covers only
        /// the enqueue; it does not wait for the backup itself.
        /// </summary>
        Task EnqueueBackupAsync(string backupArgsJson);

        /// <summary>
        /// Uploads the package at the given path and returns the service's JSON reply. Progress is
        /// reported as an int through the supplied IProgress, and the upload stops when the token
        /// is cancelled.
        /// </summary>
        Task<string> CreatePackageAsync(string packagePath, IProgress<int> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Creates a stack of review items from a JSON "argHash". The shape of the arguments is set
        /// by the remote service, not by this contract.
        /// </summary>
        Task<string> CreateStackAsync(string argsJson);
        
        /// <param name="argsJson">JSON representing the create review item parameters</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel the current publish operation</param>
        /// <remarks>
        ///     argsJson is passed as an "argHash". All of the following parameters are REQUIRED as part of argsJson:
        /// 
        ///     Title: The title to apply to the selected item.
        ///     ProjectId: The source project ID associated with the selected item.
        ///     PackageFilePath: The path for the selected package.
        ///     ThumbnailFilePath: The path for the thumbnail.
        ///     EmailValidationEnabled: Indicates if email validation should be required for learners to take the course or not.
        ///     Notify: Notify the reviewer using their email address they registered with when they already have an
        ///     account and would like to register them - or notify them again after the course is due.
        /// 
        ///     Returns the created or updated review item; null on error
        /// </remarks>
        Task<string> CreateSinglePackageAsync(string argsJson, CancellationToken cancellationToken);

        /// <param name="itemId">The review item ID</param>
        /// <param name="argsJson">JSON representing the create review item parameters</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel the current publish operation</param>
        /// <remarks>
        ///     JSON is passed as an "argHash". All of the following parameters are
        ///     REQUIRED as part of argsJson:
        ///     Title: The title to apply to the selected item.
        ///     ProjectId: The source project ID associated with the selected item.
        ///     itemId: Points to the review or project to update.
        ///         To update review: itemId="review item ID string".
        ///         To update project: itemId="project ID string", projectId=null.
        ///     PackageFilePath: The path for the selected package.
        ///     ThumbnailFilePath: The path for the thumbnail.
        ///     RegistrationType: The registration type to apply to the selected item. 
        ///     Due: The due date to apply to the selected item.
        /// 
        ///     Returns the created or updated review item; null on error
        /// </remarks>
		Task<string> UpdateSinglePackageAsync(string itemId, string argsJson,
			CancellationToken cancellationToken);

        /// <summary>
        ///  Delivers a result object containing a status code and relevant JSON result wrapper.
        /// </summary>
        /// <param name="parameters">The parameters identifying the project to be queried and fetched.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel the current operation.</param>
        /// <remarks>
        ///     GetItemStacksAsync returns all content and follow-up items for a single project, including locale-sibling
        ///     content items that share the same key and differ in locale.
        ///     In each wrapper, the JSON result contains item content as denoted by thumbnail, timestamp (UTC) of the last
        ///     update. If the child is a follow-up, it will further include the name of the source content, and timestamp (UTC)
        ///     of the last update.
        ///     If any exceptions occur, or content does not exist, a Result Status Code != 0 is assigned and the JSON is omitted.
        /// </remarks>
        Task<RemotableResult<string>> GetItemStacksResultAsync(GetItemStacksParameters parameters,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Delivers a dictionary for all packages associated with an input project.
        /// </summary>
        /// <param name="projectId">The project to be queried and fetched.</param>
        /// <remarks>
        /// The key of the dictionary denotes the associated Review package and has an assigned array of timestamps (UTC) of
        /// the applied changes.
        /// The value of last applied change request dictionary represents the locally last synced packaged change.
        /// </remarks>
        [Obsolete(
            "Use GetItemStacksResultAsync(GetItemStacksParameters parameters, CancellationToken cancellationToken = default). Used by version 103 and older")]
        Task<RemotableResult<string>> GetItemStacksResultAsync(string projectId,
            IDictionary<string, DateTime> lastAppliedChangeRequests);

        /// <summary>
        /// Returns the remote changes
        /// </summary>
        /// <remarks>
        /// This functionality exists for backwards compatibility only. U95 and above products should use:
        ///     GetItemStacksResultAsync.
        ///     This calls the same endpoint which was introduced in v103 of ReviewService
        /// </remarks>
        [Obsolete("Use GetItemStacksAsync(string projectId, Dictionary lastAppliedChangeRequests) instead. Exists for backwards compatibility with versions 95 and below only")]
        Task<string> GetItemStacksAsync(string projectId, IDictionary<string, DateTime>  lastAppliedChangeRequests);

        /// <summary>
        /// Return a Tuple containing the results of a legacy CreateAsync(...) call.
        /// </summary>
        /// <param name="title">The title to apply to the selected review.</param>
        /// <param name="projectId">The source project ID associated with the will be updated to selected review.</param>
        /// <param name="packageFilePath">The path to the review package to be uploaded.</param>
        /// <param name="thumbnailFilePath">The URI to the thumbnail to associated with the selected authoring project ID</param>
        /// <param name="progress">An optional Progress object for receiving feedback</param>
        /// <param name="cancellationToken">An optional CancellationToken for cancelling the operation</param>
        /// <returns>
        /// <para>Item 1: The publishing result (true if successful).</para>
        /// <para>Item 2: The URI of the review tool, if successful.</para>
        /// </returns>
        /// <remarks>
        /// This functionality exists for backwards compatibility only. U79 and above products should use:
        ///     CreateAsync(string argsJson)
        /// </remarks>
        [Obsolete("Use CreateAsync(string argsJson) instead. Exists for backwards compatibility with versions 79 and below only")]
        Task<Tuple<bool, Uri>> CreateAsync(string title, string projectId, string packageFilePath,
            string thumbnailFilePath,
            IProgress<int> progress,
            CancellationToken cancellationToken);

        /// <param name="title">
        /// The updated review title.
        /// </param>
        /// <param name="itemId">
        /// The review item ID.
        /// </param>
        /// <param name="packageFilePath">
        /// The path to the package.
        /// </param>
        /// <param name="thumbnailFilePath">
        /// The path to the thumbnail.
        /// </param>
        /// <param name="progress">
        /// The progress.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns a value indicating whether the operation was successful.
        /// </returns>
        /// <remarks>
        /// This functionality exists for backwards compatibility only. U79 and above products should use:
        ///     <see cref="UpdateAsync(string,string)"/>
        /// </remarks>
        [Obsolete("Use UpdateAsync(string itemId, string argsJson) instead. Exists for backwards compatibility with versions 79 and below only.")]
        Task<bool> UpdateAsync(string title, string itemId, string packageFilePath, string thumbnailFilePath, IProgress<int> progress,
            CancellationToken cancellationToken);
    }
}
