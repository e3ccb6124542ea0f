/*
 * Turns an HttpRequestException into an HttpClientException when its inner exception is a
 * WebException carrying an HttpWebResponse, using that response's status code and the original
 * message. Otherwise TryParse returns false with a null result.
 */
using System.Net;
using System.Net.Http;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal sealed class HttpClientExceptionParser : IHttpClientExceptionParser
    {
        public bool TryParse(HttpRequestException requestException, out HttpClientException clientException)
        {
            var statusCode = (requestException.InnerException as WebException)?.Response is HttpWebResponse response ? response.StatusCode : (HttpStatusCode?)null;
            if (statusCode is null)
            {
                clientException = null;
                return false;
            }

            clientException = new HttpClientException(statusCode.Value, requestException.Message, requestException);
            return true;
        }
    }
}
