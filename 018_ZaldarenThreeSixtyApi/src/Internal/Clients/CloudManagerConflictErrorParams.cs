/*
 * Params of a 409 ETAG_MISMATCH error: the current etag and raw manifest.
 */
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerConflictErrorParams
{
    public string CurrentEtag { get; set; }
    public JToken CurrentManifest { get; set; }
}
