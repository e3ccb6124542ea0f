// Part of the 360 cloud stand-in (see ThreeSixtyStandIn.cs): Reach 360's courses as the bridge
// proxy serves them. A publish makes a course of a project (or a new version of one) whose
// version names the address its package is uploaded to; the version is published only when it is
// marked uploaded after its package has arrived. Versions are listed by project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Zaldaren.Stubs.ThreeSixty
{
    public sealed partial class ThreeSixtyStandIn
    {
        private const string CoursesSegment = "/courses";

        private readonly List<Dictionary<string, object>> courseVersions = new List<Dictionary<string, object>>();

        /// <summary>The upload key of a course version's package (see <see cref="GetUpload"/>).</summary>
        public static string CoursePackageKey(Guid versionId) => $"reach-courses/{versionId:D}.zip";

        /// <summary>The routes of the courses; null when the path is not one of them.</summary>
        private Result RouteReachCourses(HttpListenerRequest request, string path, byte[] body)
        {
            var index = path.IndexOf(CoursesSegment, StringComparison.Ordinal);
            if (index < 0)
            {
                return null;
            }

            var method = request.HttpMethod;
            var segments = path.Substring(index + CoursesSegment.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var json = body.Length == 0 ? new Dictionary<string, object>() : Json.ReadObject(Encoding.UTF8.GetString(body));
            lock (courseVersions)
            {
                if (segments.Length == 0 && method == "GET")
                {
                    return Result.FromJson(200, courseVersions.Where(v => (string)v["projectId"] == request.QueryString["project_id"]).ToArray());
                }

                if (segments.Length == 0 && method == "POST")
                {
                    return NewCourseVersion(Guid.NewGuid().ToString("D"), json);
                }

                var course = courseVersions.LastOrDefault(v => segments.Length >= 2 && (string)v["courseId"] == segments[0] && segments[1] == "versions");
                if (course == null)
                {
                    return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
                }

                if (segments.Length == 2 && method == "POST")
                {
                    return NewCourseVersion((string)course["courseId"], json);
                }

                var version = courseVersions.SingleOrDefault(v => segments.Length == 3 && (string)v["versionId"] == segments[2]);
                if (version == null || method != "PATCH")
                {
                    return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
                }

                if (!Equals(json.TryGetValue("status", out var status) ? status : null, "upload_complete") || GetUpload(CoursePackageKey(Guid.Parse((string)version["versionId"]))) == null)
                {
                    return Result.FromJson(422, new Dictionary<string, object> { ["error"] = "package_missing" });
                }

                version["publishedAt"] = DateTime.UtcNow.ToString("o");
                return Result.FromJson(200, version);
            }
        }

        private Result NewCourseVersion(string courseId, Dictionary<string, object> course)
        {
            var versionId = Guid.NewGuid();
            var key = CoursePackageKey(versionId);
            // The address takes one upload, with no digest named.
            pendingUploads[key] = null;
            var version = new Dictionary<string, object>
            {
                ["courseId"] = courseId,
                ["versionId"] = versionId.ToString("D"),
                ["projectId"] = course["projectId"],
                ["title"] = course["title"],
                ["submittedAt"] = DateTime.UtcNow.ToString("o"),
                ["publishedAt"] = null,
                ["url"] = UploadUri(key).ToString(),
                ["manageUrl"] = new Uri(BaseAddress, "manage/courses/" + courseId).ToString()
            };
            courseVersions.Add(version);
            return Result.FromJson(201, version);
        }
    }
}
