/*
 * Steps for publishing a project as a course: build publish arguments from the project data, find
 * the last published version or publish a new one, upload a course file to a URI with progress,
 * and report the upload complete by course and version id. It also lists admin profiles.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Publish.ReachThreeSixty;

namespace Zaldaren.Design.ReachThreeSixty
{
    public interface IReachPublisher
    {
        CoursePublishArgs CreateCoursePublishArgs(ReachData reachData, IProject project);

        Task<CourseVersion> FindLastPublishedAsync(Guid projectId, CancellationToken cancellationToken);

        /// <summary>
        /// courseId is nullable, so a publish call can be made without an existing course id.
        /// </summary>
        Task<CourseVersion> PublishAsync(Guid projectId, Guid? courseId, CoursePublishArgs coursePublishArgs, CancellationToken cancellationToken);
        
        Task<bool> UploadAsync(Uri uri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken);

        Task<bool> NotifyUploadCompleteAsync(Guid courseId, Guid versionId, CancellationToken cancellationToken);

        Task<List<AdminProfile>> GetAdminsAsync(CancellationToken cancellationToken);
    }
}
