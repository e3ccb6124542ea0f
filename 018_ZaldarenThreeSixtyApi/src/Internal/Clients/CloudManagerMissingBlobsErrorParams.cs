/*
 * Params of a 422 MISSING_BLOBS error: the hashes the service lacks.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerMissingBlobsErrorParams
{
    public List<string> MissingBlobs { get; set; }
}
