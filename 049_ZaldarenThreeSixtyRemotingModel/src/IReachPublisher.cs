/*
 * Works with a project's courses: it lists them, publishes a new course or a new course version,
 * uploads a course file to a given Uri, updates a course version's fields, and pages through
 * admins. Structured arguments travel as JSON strings, and most results come back as strings.
 * Every method takes a marshalable cancellation token and returns void, so results arrive only
 * through the completion source.
 */
using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IReachPublisher
    {
        void GetCoursesByProjectIdAsync(
            string projectId,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void PublishNewCourseAsync(
            string projectId,
            string coursePublishArgsJson,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void PublishNewCourseVersionAsync(
            string projectId,
            string courseId,
            string coursePublishArgsJson,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<string> marshalableCompletionSource);

        void UploadAsync(
            Uri uri,
            string courseFilePath,
            IProgress<int> progress,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<bool> marshalableCompletionSource);

        /// <summary>
        /// This is the only method here given a non-generic completion source, so no typed result
        /// comes back.
        /// </summary>
        void UpdateCourseVersionAsync(string courseId, string versionId, string versionFieldsJson,
                                      MarshalableCancellationToken cancellationToken,
                                      MarshalableCompletionSource marshalableCompletionSource);
        
        void GetAdmins(int page, int pageSize, MarshalableCancellationToken marshalableCancellationToken,
                       MarshalableCompletionSource<string> marshalableCompletion);
    }
}
