/*
 * Blob check response whose get-only list is filled in place and never null.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerHandshakeResponseBody
{
    public List<CloudManagerBlobStatusBody> Blobs { get; } = new List<CloudManagerBlobStatusBody>();
}
