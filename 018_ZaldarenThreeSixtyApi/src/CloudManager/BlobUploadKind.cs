/*
 * Distinguishes uploading a blob in one request from uploading it in parts.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager
{
    public enum BlobUploadKind
    {
        Single,
        Multipart
    }
}
