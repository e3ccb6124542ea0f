/*
 * Declares asynchronous Reach course operations whose arguments and results travel as JSON
 * strings, plus a file upload that reports integer progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model;

public interface IReachPublisher
{
    Task<string> GetCoursesByProjectIdAsync(string projectId, CancellationToken cancellationToken);
    Task<string> PublishNewCourseAsync(string projectId, string coursePublishArgsJson, CancellationToken cancellationToken);
    Task<string> PublishNewCourseVersionAsync(string projectId, string courseId, string coursePublishArgsJson, CancellationToken cancellationToken);
    /// <summary>
    /// Uploads the local file at courseFilePath to the given URI and reports progress as integers.
    /// </summary>
    Task<bool> UploadCourseAsync(Uri uri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken);
    Task UpdateCourseVersionAsync(string courseId, string versionId, string versionFieldsJson, CancellationToken cancellationToken);
    /// <summary>
    /// Admins come back one page at a time, pageSize entries per page.
    /// </summary>
    Task<string> GetAdminsAsync(int page, int pageSize, CancellationToken cancellationToken);
}
