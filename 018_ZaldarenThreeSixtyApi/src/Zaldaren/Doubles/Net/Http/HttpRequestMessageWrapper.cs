using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// Wraps a request message. Two wrappers of the same message are equal, so progress events
    /// can be matched to the request that raised them.
    /// </summary>
    public sealed class HttpRequestMessageWrapper : IHttpRequestMessage, IDisposable
    {
        private readonly HttpRequestMessage request;

        public HttpRequestMessageWrapper(HttpRequestMessage request)
        {
            this.request = request;
        }

        public HttpMethod Method => request.Method;

        public Uri RequestUri => request.RequestUri;

        public HttpRequestHeaders Headers => request.Headers;

        public HttpContent Content => request.Content;

        public override bool Equals(object obj) =>
            obj is HttpRequestMessageWrapper other && ReferenceEquals(request, other.request);

        public override int GetHashCode() => request.GetHashCode();

        public void Dispose() => request.Dispose();
    }
}
