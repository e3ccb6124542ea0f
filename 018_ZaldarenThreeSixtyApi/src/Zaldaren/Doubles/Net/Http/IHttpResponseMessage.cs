using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// The readable side of an <see cref="HttpResponseMessage"/>.
    /// </summary>
    public interface IHttpResponseMessage
    {
        HttpStatusCode StatusCode { get; }

        string ReasonPhrase { get; }

        bool IsSuccessStatusCode { get; }

        HttpResponseHeaders Headers { get; }

        HttpContent Content { get; }

        HttpRequestMessage RequestMessage { get; }
    }
}
