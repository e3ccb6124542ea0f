/*
 * Follows the Try pattern, so callers read clientException only when TryParse returns true.
 */
using System.Net.Http;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IHttpClientExceptionParser
    {
        bool TryParse(HttpRequestException requestException, out HttpClientException clientException);
    }
}
