using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Publishes courses to Reach through the bridge proxy: course and version records, the course
    /// file uploaded to the address the server hands out, and the list of admins.
    /// </summary>
    internal sealed class ReachClient : IReachClient
    {
        private const string Versions = "versions";

        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly IUploader uploader;

        public ReachClient(IAuthenticatedClient client, IApiUris apiUris, IUploader uploader)
        {
            this.client = client;
            this.apiUris = apiUris;
            this.uploader = uploader;
        }

        private VersionedApiEndpoint Courses => new VersionedApiEndpoint(client, apiUris.ReachThreeSixtyCourses);

        /// <summary>
        /// Admins have no address of their own; they sit beside the courses on the same proxy path.
        /// </summary>
        private VersionedApiEndpoint Admins =>
            new VersionedApiEndpoint(client, new VersionedUri(new Uri(apiUris.ReachThreeSixtyCourses, "admins"), apiUris.ReachThreeSixtyCourses.ApiVersion, apiUris.ReachThreeSixtyCourses.AcceptHeader));

        public async Task<string> GetCoursesByProjectIdAsync(ObjectId projectId, CancellationToken cancellationToken) =>
            (await Courses.GetAsync(null, new Dictionary<string, string> { { "project_id", projectId.Value } }, cancellationToken).ConfigureAwait(false)).Value;

        public Task<string> PostCourseAsync(ObjectContentJson courseOptionsJson, CancellationToken cancellationToken) =>
            Courses.PostAsync(courseOptionsJson, cancellationToken);

        public Task<string> PostCourseVersionAsync(ObjectId courseId, ObjectContentJson courseOptionsJson, CancellationToken cancellationToken) =>
            Courses.PostPropertyAsync(courseId, new ObjectProperty(Versions), courseOptionsJson, cancellationToken);

        public async Task<bool> UploadCourseAsync(Uri courseUri, string courseFilePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            await uploader.UploadFileAsync(courseFilePath, courseUri, progress, cancellationToken).ConfigureAwait(false);
            return true;
        }

        public Task<string> PatchCourseVersionAsync(ObjectId courseId, ObjectId versionId, ObjectContentJson versionFieldsJson, CancellationToken cancellationToken) =>
            Courses.PatchPropertyAsync(courseId, new ObjectProperty(Versions), versionId, versionFieldsJson, cancellationToken);

        public async Task<string> GetAdminsAsync(int page, int pageSize, CancellationToken cancellationToken) =>
            (await Admins.GetAsync(null, new Dictionary<string, string>
            {
                { "page", page.ToString(CultureInfo.InvariantCulture) },
                { "page_size", pageSize.ToString(CultureInfo.InvariantCulture) }
            }, cancellationToken).ConfigureAwait(false)).Value;

        public void Dispose()
        {
        }
    }
}
