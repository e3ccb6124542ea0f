using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// The readable side of an <see cref="HttpRequestMessage"/>.
    /// </summary>
    public interface IHttpRequestMessage
    {
        HttpMethod Method { get; }

        Uri RequestUri { get; }

        HttpRequestHeaders Headers { get; }

        HttpContent Content { get; }
    }
}
