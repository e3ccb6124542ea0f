/*
 * Creates and updates review items in two styles. The file-based calls take content and thumbnail
 * paths, report int progress and accept a cancellation token. The JSON calls pass a serialized
 * argument string and get a string back. The interface also builds a package from a path and
 * enqueues a backup described in JSON.
 */
using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IReviewItemPublisher
    {
        /// <summary>
        /// Yields a pair of a bool and a Uri, whereas the file-based update yields only a bool.
        /// </summary>
        void CreateAsync(
            string title,
            string projectId,
            string contentFilePath,
            string thumbnailFilePath,
            IProgress<int> progress,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<Tuple<bool, Uri>> marshalableCompletionSource);

        void UpdateAsync(
            string title,
            string itemId,
            string contentFilePath,
            string thumbnailFilePath,
            IProgress<int> progress,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<bool> marshalableCompletionSource);

        void CreatePackageAsync(
            string packagePath,
            IProgress<int> progress,
            MarshalableCancellationToken token, 
            MarshalableCompletionSource<string> source);

        /// <summary>
        /// CreateAsync is overloaded by arity: two arguments select this JSON form, and seven
        /// select the file-based one.
        /// </summary>
        void CreateAsync(string createArgsJson, MarshalableCompletionSource<string> marshalableCompletionSource);

        void UpdateAsync(string id, string updateArgsJson, MarshalableCompletionSource<string> marshalableCompletionSource);

        void EnqueueBackupAsync(
            string backupArgsJson, MarshalableCompletionSource marshalableCompletionSource);
    }
}
