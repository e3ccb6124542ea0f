using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.CloudManager
{
    /// <summary>
    /// Result of a PUT for a cloud project
    /// </summary>
    public abstract record ManifestPutResult
    {
        /// <summary>
        /// Private constructor closes the hierarchy: only the nested Succeeded, Conflicted and
        /// BlobsMissing records can derive, so a switch over these three cases covers every result.
        /// </summary>
        private ManifestPutResult()
        {

        }

        /// <summary>
        /// Successfully PUT
        /// </summary>
        /// <param name="NewEtag"></param>
        public sealed record Succeeded(string NewEtag) : ManifestPutResult;

        /// <summary>
        /// Conflict, did not meet etag
        /// </summary>
        /// <param name="CurrentEtag"></param>
        /// <param name="CurrentManifest"></param>
        public sealed record Conflicted(string CurrentEtag, CloudProjectManifest CurrentManifest) : ManifestPutResult;

        /// <summary>
        /// Blobs on the manifest that are missing
        /// </summary>
        /// <param name="Hashes"></param>
        public sealed record BlobsMissing(IReadOnlyList<string> Hashes) : ManifestPutResult;
    }
}
