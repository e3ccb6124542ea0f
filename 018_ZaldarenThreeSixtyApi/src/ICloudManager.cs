using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Cloud project storage. An upload runs in this order: CheckBlobsAsync, then UploadBlobAsync
    /// for each missing blob or part. Multipart uploads also use GetPartUrlsAsync and
    /// CommitBlobAsync. Finally PutManifestAsync runs with the latest etag. Publishing the manifest
    /// before the blobs are committed would leave it pointing at data that is not there yet. Each
    /// successful manifest write returns a new etag, and the next write must send that one. Reusing
    /// an old etag loses the compare-and-swap with a 409. Presigned upload and download URLs carry
    /// their own authorization, so no bearer token goes with them.
    /// </summary>
    public interface ICloudManager
    {
        /// <summary>
        /// Create a new cloud project owned by the authenticated user. Cloud Manager itself
        /// mints the projectId; never pass one in. The returned manifest carries the new
        /// projectId plus a fresh etag the caller must replay on subsequent CAS writes.
        /// </summary>
        Task<CloudManagerProject> CreateProjectAsync (string title, CancellationToken cancellationToken);

        /// <summary>
        /// Hard-delete a cloud project and every blob in its manifest. Returns true on success;
        /// throws if Cloud Manager rejects the request or if any source file is still referenced.
        /// </summary>
        Task<bool> DeleteProjectAsync (string projectId, CancellationToken cancellationToken);

        /// <summary>
        /// Ask Cloud Manager which of the supplied blobs already exist and what upload kind
        /// should be used for the missing ones. Single = one presigned PUT URL inline;
        /// Multipart = S3 multipart upload that the caller manages via GetPartUrlsAsync +
        /// CommitBlobAsync.
        /// </summary>
        Task<BlobCheckResult> CheckBlobsAsync (string projectId, IReadOnlyList<BlobDescriptor> blobs, CancellationToken cancellationToken);

        /// <summary>
        /// HTTP PUTs the local file at <paramref name="localFilePath"/>[offset, offset+length)
        /// to the supplied presigned URL. Returns the S3 ETag the caller must hand back to
        /// <see cref="CommitBlobAsync"/> for multipart uploads (stripped of surrounding quotes).
        /// Reports per-byte progress through <paramref name="progress"/> as 0-100.
        /// Does NOT carry a bearer token — the presigned URL is self-authenticated.
        /// </summary>
        Task<string> UploadBlobAsync (string presignedUrl, IReadOnlyDictionary<string, string> headers, string localFilePath, long offset, long length, IProgress<int> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Pull a page of fresh presigned URLs for the remainder of a multipart upload.
        /// Returns an empty page (empty partUrls, nextFromPart=0, uploadExpiresAt=null) for a
        /// single-part upload — there is no multipart context to query.
        /// </summary>
        Task<BlobPartUrlPage> GetPartUrlsAsync (string projectId, string sha256, string uploadId, int fromPartNumber, CancellationToken cancellationToken);

        /// <summary>
        /// Tell Cloud Manager the multipart upload is complete by handing it the ordered list
        /// of S3 ETags produced by the preceding PUTs. No-op for single-part uploads — the S3
        /// PUT already committed the object so callers should skip this call when the upload
        /// was a single part.
        /// </summary>
        Task CommitBlobAsync (string projectId, string sha256, string uploadId, IReadOnlyList<BlobUploadedPart> parts, long length, CancellationToken cancellationToken);

        /// <summary>
        /// Publish a new manifest state. etag must be the etag from the last project fetch
        /// (or for the first publish, whatever createProject returned). The manifest.etag field
        /// is ignored — use the parameter. Throws HttpRequestException with 409 on a lost CAS race.
        /// </summary>
        Task<ManifestPutResult> PutManifestAsync (string projectId, string etag, CloudProjectManifest manifest, CancellationToken cancellationToken);

        /// <summary>
        /// Fetch the current manifest for a project. Returns found=false with etag=null and
        /// manifest=null when no publish has ever happened for that projectId — distinguishes
        /// "nothing published yet" from a real error the caller should surface.
        /// </summary>
        Task<CloudProjectLookup> GetProjectAsync (string projectId, CancellationToken cancellationToken);

        /// <summary>
        /// Resolve presigned URLs for arbitrary blob hashes (used for restore downloads). Unknown
        /// hashes are omitted from the returned dictionary.
        /// </summary>
        Task<IReadOnlyDictionary<string, BlobDownloadUrl>> GetDownloadUrlsAsync (string projectId, IReadOnlyList<string> hashes, CancellationToken cancellationToken);

        /// <summary>
        /// HTTP GETs a presigned blob URL and writes it to <paramref name="destinationFilePath"/>
        /// (creating or truncating the file). Does NOT carry a bearer token. Reports per-byte
        /// progress through <paramref name="progress"/> as 0-100.
        /// </summary>
        Task DownloadBlobAsync (string presignedUrl, string destinationFilePath, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
