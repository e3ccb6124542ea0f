/*
 * Works with Reach courses: it looks up courses by project id, creates courses and course versions
 * from JSON, patches version fields, uploads a course file to a URI with integer progress, and
 * pages through admins. Most calls return a string, and the upload returns a bool. The client is
 * disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IReachClient : IDisposable
    {
        Task<string> GetCoursesByProjectIdAsync (ObjectId projectId, CancellationToken cancellationToken);

        Task<string> PostCourseAsync (ObjectContentJson courseOptionsJson, CancellationToken cancellationToken);

        Task<string> PostCourseVersionAsync (ObjectId courseId, ObjectContentJson courseOptionsJson, CancellationToken cancellationToken);

        Task<bool> UploadCourseAsync (Uri courseUri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken);

        Task<string> PatchCourseVersionAsync (ObjectId courseId, ObjectId versionId, ObjectContentJson versionFieldsJson, CancellationToken cancellationToken);

        Task<string> GetAdminsAsync (int page, int pageSize, CancellationToken cancellationToken);
    }
}
