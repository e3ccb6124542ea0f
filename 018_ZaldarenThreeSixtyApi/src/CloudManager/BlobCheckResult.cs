/*
 * Carries the blob upload targets reported missing, starting as an empty list.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.CloudManager
{
    public sealed record BlobCheckResult
    {
        public List<BlobUploadTarget> MissingBlobs { get; init; } = new List<BlobUploadTarget>();
    }
}
