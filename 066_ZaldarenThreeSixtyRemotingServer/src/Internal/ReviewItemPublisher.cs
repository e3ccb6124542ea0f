/*
 * Makes a model review-item publisher available to remoting clients by routing each operation
 * through RemoteWorker, with results delivered through a client-supplied completion source. The
 * operations that report progress also take a marshalable cancellation token, so they use the
 * overload that sponsors the progress proxy and links cancellation. The JSON-argument operations
 * use the plain overloads with no progress or cancellation. Exception filtering is off throughout,
 * so clients receive the model's exceptions with their types rather than bare messages.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ReviewItemPublisher : MarshalByRefObject, IReviewItemPublisher
    {
        private readonly ThreeSixty.Model.IReviewItemPublisher reviewItemPublisher;

        public ReviewItemPublisher(ThreeSixty.Model.IReviewItemPublisher reviewItemPublisher)
        {
            this.reviewItemPublisher = reviewItemPublisher;
        }

        [Obsolete("Use CreateAsync(string argsJson) instead. Exists for backwards compatibility with versions 79 and below only")]
        public void CreateAsync(string title, string projectId, string contentFilePath, string thumbnailFilePath, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<Tuple<bool, Uri>> marshalableCompletionSource)
        {
            RemoteWorker.Run(
                cancellableTaskFunction: cancellationToken => reviewItemPublisher.CreateAsync(title, projectId,
                    contentFilePath, thumbnailFilePath, progress, cancellationToken), 
                progress: progress,
                marshalableCancellationToken: marshalableCancellationToken, 
                marshalableCompletionSource: marshalableCompletionSource,
                filterExceptions:false);
        }

        [Obsolete("Use UpdateAsync(string itemId, string argsJson) instead. Exists for backwards compatibility with versions 79 and below only.")]
        public void UpdateAsync(string title, string itemId, string contentFilePath, string thumbnailFilePath, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            // Follows the same pattern as the legacy create, but the client receives only a bool
            // result.
            RemoteWorker.Run(cancellableTaskFunction: cancellationToken => reviewItemPublisher.UpdateAsync(title, itemId, contentFilePath, thumbnailFilePath, progress, cancellationToken), 
                progress: progress,
                marshalableCancellationToken: marshalableCancellationToken, 
                marshalableCompletionSource: marshalableCompletionSource, 
                filterExceptions: false);
        }
        
        public void CreatePackageAsync(string packagePath, IProgress<int> progress, MarshalableCancellationToken token, MarshalableCompletionSource<string> source)
        {
            // Cancellation comes from the client's token, which RemoteWorker links to the token
            // passed to the model; the resulting string is delivered through the completion
            // source.
            RemoteWorker.Run(cancellableTaskFunction: cancellationToken => reviewItemPublisher.CreatePackageAsync(packagePath, progress, cancellationToken),
                progress: progress,
                marshalableCancellationToken: token,
                marshalableCompletionSource: source,
                filterExceptions: false);
        }

        public void CreateAsync(string createArgsJson, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            // Takes no progress or cancellation; the string the model returns is passed to the
            // client unchanged.
            RemoteWorker.Run(() => reviewItemPublisher.CreateAsync(createArgsJson),
                marshalableCompletionSource: marshalableCompletionSource,
                filterExceptions: false);
        }

        public void UpdateAsync(string id, string updateArgsJson, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => reviewItemPublisher.UpdateAsync(id, updateArgsJson),
                marshalableCompletionSource: marshalableCompletionSource,
                filterExceptions: false);
        }

        public void EnqueueBackupAsync(string backupArgsJson, MarshalableCompletionSource marshalableCompletionSource)
        {
            // The non-generic completion source reports only completion or failure; no result
            // value is sent back.
            RemoteWorker.Run(() => reviewItemPublisher.EnqueueBackupAsync(backupArgsJson),
                marshalableCompletionSource: marshalableCompletionSource,
                filterExceptions: false);
        }
    }
}
