using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// Wraps a response message; disposing the wrapper disposes the message.
    /// </summary>
    public sealed class HttpResponseMessageWrapper : IHttpResponseMessage, IDisposable
    {
        private readonly HttpResponseMessage response;

        public HttpResponseMessageWrapper(HttpResponseMessage response)
        {
            this.response = response;
        }

        public HttpStatusCode StatusCode => response.StatusCode;

        public string ReasonPhrase => response.ReasonPhrase;

        public bool IsSuccessStatusCode => response.IsSuccessStatusCode;

        public HttpResponseHeaders Headers => response.Headers;

        public HttpContent Content => response.Content;

        public HttpRequestMessage RequestMessage => response.RequestMessage;

        public void Dispose() => response.Dispose();
    }
}
