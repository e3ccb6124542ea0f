/*
 * Fallback body that supplies the new etag after a manifest put.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerEtagResponseBody
{
    public string Etag { get; set; }
}
