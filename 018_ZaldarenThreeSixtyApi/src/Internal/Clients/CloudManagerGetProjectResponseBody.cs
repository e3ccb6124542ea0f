/*
 * Project lookup body: an etag and a raw manifest, which goes through ReadManifest.
 */
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerGetProjectResponseBody
{
    public string Etag { get; set; }
    public JToken Manifest { get; set; }
}
