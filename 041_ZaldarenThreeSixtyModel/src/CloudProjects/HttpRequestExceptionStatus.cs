#nullable enable
using System.Net;
using System.Net.Http;

namespace Zaldaren.ThreeSixty.Model.CloudProjects
{
    /// <summary>
    /// On .NET Framework an HttpRequestException carries no status code (the property came with
    /// .NET 5): the status of a failed request is never known from it.
    /// </summary>
    internal static class HttpRequestExceptionStatus
    {
        extension(HttpRequestException exception)
        {
            public HttpStatusCode? StatusCode => null;
        }
    }
}
