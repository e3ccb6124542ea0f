/*
 * Carries the HTTP status code of a failed step as an upload result.
 */
using System.Net;

namespace YurlDotNet
{
    public record YurlError(HttpStatusCode ErrorCode) : IYurlResult;
}
