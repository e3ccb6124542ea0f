/*
 * Data holder for a blob's SHA-256 string, status and nested upload body.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerBlobStatusBody
{
    public string Sha256 { get; set; }
    public string Status { get; set; }
    public CloudManagerUploadBody Upload { get; set; }
}
