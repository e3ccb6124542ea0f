/*
 * Forwards Reach publishing calls to an inner publisher. Each method hands a lambda to
 * RemoteWorker.Run together with the caller's MarshalableCancellationToken and
 * MarshalableCompletionSource. RemoteWorker.Run supplies the cancellationToken that the lambda
 * passes on to the inner call. Results come back as strings in the completion source, and JSON
 * inputs stay strings, so no model types cross the boundary. UploadAsync also gives its progress
 * reporter to RemoteWorker.Run. UpdateCourseVersionAsync uses the non-generic completion source
 * because it returns no value.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ReachPublisher : MarshalByRefObject, Remoting.Model.IReachPublisher
    {
        private readonly ThreeSixty.Model.IReachPublisher reachPublisher;

        public ReachPublisher(ThreeSixty.Model.IReachPublisher reachPublisher)
        {
            this.reachPublisher = reachPublisher;
        }

        /// <summary>
        /// The token given to the lambda comes from RemoteWorker.Run rather than the marshalable
        /// token directly.
        /// </summary>
        public void GetCoursesByProjectIdAsync(string projectId, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => reachPublisher.GetCoursesByProjectIdAsync(projectId, cancellationToken), marshalableCancellationToken, marshalableCompletionSource);
        }
        public void PublishNewCourseAsync(string projectId, string coursePublishArgsJson, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => reachPublisher.PublishNewCourseAsync(projectId, coursePublishArgsJson, cancellationToken), marshalableCancellationToken, marshalableCompletionSource);
        }
        public void PublishNewCourseVersionAsync(string projectId, string courseId, string coursePublishArgsJson, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(cancellationToken => reachPublisher.PublishNewCourseVersionAsync(projectId, courseId, coursePublishArgsJson, cancellationToken), marshalableCancellationToken, marshalableCompletionSource);
        }
        public void UploadAsync(Uri uri, string courseFilePath, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            // The progress reporter goes both to the inner upload and to RemoteWorker.Run; the
            // completion source gets bool, as the inner UploadCourseAsync call yields.
            RemoteWorker.Run(cancellationToken => reachPublisher.UploadCourseAsync(uri, courseFilePath, progress, cancellationToken), progress, marshalableCancellationToken, marshalableCompletionSource);
        }
        public void UpdateCourseVersionAsync(string courseId, string versionId, string versionFieldsJson, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource marshalableCompletionSource)
        {
            // The non-generic completion source signals only success, failure or cancellation,
            // with no value.
            RemoteWorker.Run(cancellationToken => reachPublisher.UpdateCourseVersionAsync(courseId, versionId, versionFieldsJson, cancellationToken), marshalableCancellationToken, marshalableCompletionSource);
        }
        public void GetAdmins(int page, int pageSize, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            // This method has no Async suffix, yet it calls GetAdminsAsync and completes the
            // source the same way as the others; page and pageSize pass through unchanged.
            RemoteWorker.Run(cancellationToken => reachPublisher.GetAdminsAsync(page, pageSize, cancellationToken), marshalableCancellationToken, marshalableCompletionSource);
        }
    }
}
