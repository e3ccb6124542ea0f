// Part of the 360 cloud stand-in (see ThreeSixtyStandIn.cs): the cloud project store (the Cloud
// Manager API and its blob storage). Projects keep their last manifest under an etag; blobs are
// uploaded to a URL the blob check hands out, held until committed, and committed only when their
// bytes match their SHA-256; a manifest is saved only over the etag it was based on and only when
// every blob it names is committed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.Stubs.ThreeSixty
{
    public sealed partial class ThreeSixtyStandIn
    {
        private const string ProjectsSegment = "/projects";
        private const string BlobStorePath = "/cloud-blobs/";

        private readonly ConcurrentDictionary<string, CloudProject> cloudProjects = new ConcurrentDictionary<string, CloudProject>();
        private readonly ConcurrentDictionary<string, byte[]> uploadedBlobs = new ConcurrentDictionary<string, byte[]>();
        private readonly ConcurrentDictionary<string, byte[]> committedBlobs = new ConcurrentDictionary<string, byte[]>();

        /// <summary>The committed blob of a hash, or null.</summary>
        public byte[] GetCloudBlob(string sha256) => committedBlobs.TryGetValue(sha256, out var bytes) ? bytes : null;

        /// <summary>The routes of the project store; null when the path is not one of them.</summary>
        private Result RouteCloudManager(HttpListenerRequest request, string path, byte[] body)
        {
            var method = request.HttpMethod;
            if (path.StartsWith(BlobStorePath, StringComparison.Ordinal))
            {
                // The signed URLs the blob check and the download URLs hand out.
                var sha256 = path.Substring(BlobStorePath.Length);
                if (method == "PUT")
                {
                    uploadedBlobs[sha256] = body;
                    return new Result(200, new byte[0], "text/plain");
                }

                return committedBlobs.TryGetValue(sha256, out var blob)
                    ? new Result(200, blob, "application/octet-stream")
                    : Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
            }

            var index = path.IndexOf(ProjectsSegment, StringComparison.Ordinal);
            if (index < 0)
            {
                return null;
            }

            if (Authenticate(request) == null)
            {
                return Result.FromJson(401, new Dictionary<string, object> { ["error"] = "invalid_token" });
            }

            var segments = path.Substring(index + ProjectsSegment.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var json = body.Length == 0 ? new Dictionary<string, object>() : Json.ReadObject(Encoding.UTF8.GetString(body));
            if (segments.Length == 0 && method == "POST")
            {
                var id = NewId();
                cloudProjects[id] = new CloudProject();
                return Result.FromJson(200, new Dictionary<string, object> { ["projectId"] = id });
            }

            if (segments.Length == 0 || !cloudProjects.TryGetValue(segments[0], out var project))
            {
                return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "project_not_found" });
            }

            switch (string.Join("/", segments.Skip(1)))
            {
                case "" when method == "GET":
                    lock (project)
                    {
                        return project.Manifest == null
                            ? Result.FromJson(404, new Dictionary<string, object> { ["error"] = "no_manifest" })
                            : Result.FromJson(200, new Dictionary<string, object> { ["etag"] = project.Etag, ["manifest"] = project.Manifest });
                    }

                case "" when method == "DELETE":
                    cloudProjects.TryRemove(segments[0], out _);
                    return Result.FromJson(200, new Dictionary<string, object>());

                case "blobs" when method == "POST":
                    return CheckBlobs(Items(json["blobs"]));

                case "blobs/download-urls" when method == "POST":
                    return Result.FromJson(200, Items(json["sha256"]).Cast<string>().Where(committedBlobs.ContainsKey).ToDictionary(
                        sha256 => sha256,
                        sha256 => (object)new Dictionary<string, object> { ["url"] = BlobUri(sha256), ["expiresAt"] = Expiry() }));

                case "manifest" when method == "PUT":
                    return PutManifest(project, request.Headers["If-Match"] ?? request.QueryString["If-Match"], (Dictionary<string, object>)json["manifest"]);

                default:
                    if (segments.Length == 4 && segments[1] == "blobs" && segments[3] == "commit" && method == "POST")
                    {
                        return CommitBlob(segments[2]);
                    }

                    return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
            }
        }

        private Result CheckBlobs(IEnumerable<object> blobs)
        {
            var statuses = blobs.Cast<Dictionary<string, object>>().Select(blob =>
            {
                var sha256 = (string)blob["sha256"];
                return (object)(committedBlobs.ContainsKey(sha256)
                    ? new Dictionary<string, object> { ["sha256"] = sha256, ["status"] = "present" }
                    : new Dictionary<string, object>
                    {
                        ["sha256"] = sha256,
                        ["status"] = "upload",
                        ["upload"] = new Dictionary<string, object> { ["kind"] = "single", ["url"] = BlobUri(sha256), ["headers"] = new Dictionary<string, object>(), ["expiresAt"] = Expiry() }
                    });
            }).ToArray();
            return Result.FromJson(200, new Dictionary<string, object> { ["blobs"] = statuses });
        }

        private Result CommitBlob(string sha256)
        {
            if (!uploadedBlobs.TryRemove(sha256, out var bytes))
            {
                return committedBlobs.ContainsKey(sha256)
                    ? Result.FromJson(200, new Dictionary<string, object>())
                    : Result.FromJson(404, new Dictionary<string, object> { ["error"] = "blob_not_uploaded" });
            }

            using (var sha = SHA256.Create())
            {
                if (string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2"))) != sha256.ToLowerInvariant())
                {
                    return Result.FromJson(422, new Dictionary<string, object> { ["errorCode"] = "HASH_MISMATCH" });
                }
            }

            committedBlobs[sha256] = bytes;
            return Result.FromJson(200, new Dictionary<string, object>());
        }

        private Result PutManifest(CloudProject project, string ifMatch, Dictionary<string, object> manifest)
        {
            lock (project)
            {
                if (project.Etag != null && project.Etag != ifMatch)
                {
                    return Result.FromJson(409, new Dictionary<string, object>
                    {
                        ["errorCode"] = "ETAG_MISMATCH",
                        ["params"] = new Dictionary<string, object> { ["currentEtag"] = project.Etag, ["currentManifest"] = project.Manifest }
                    });
                }

                var named = Items(manifest["parts"]).Cast<Dictionary<string, object>>().Select(part => (string)part["sha256"]).ToList();
                if (manifest.TryGetValue("structureBundle", out var bundle) && bundle is Dictionary<string, object> structureBundle)
                {
                    named.Add((string)structureBundle["sha256"]);
                }

                var missing = named.Where(sha256 => !committedBlobs.ContainsKey(sha256)).Distinct().ToArray();
                if (missing.Length > 0)
                {
                    return Result.FromJson(422, new Dictionary<string, object>
                    {
                        ["errorCode"] = "MISSING_BLOBS",
                        ["params"] = new Dictionary<string, object> { ["missingBlobs"] = missing }
                    });
                }

                project.Etag = NewId();
                project.Manifest = manifest;
                return Result.FromJson(200, new Dictionary<string, object> { ["etag"] = project.Etag });
            }
        }

        private static IEnumerable<object> Items(object array) => ((System.Collections.IEnumerable)array).Cast<object>();

        private string BlobUri(string sha256) => new Uri(BaseAddress, BlobStorePath.TrimStart('/') + sha256).ToString();

        private static string Expiry() => DateTimeOffset.UtcNow.AddHours(1).ToString("o");

        private sealed class CloudProject
        {
            public string Etag { get; set; }

            public Dictionary<string, object> Manifest { get; set; }
        }
    }
}
