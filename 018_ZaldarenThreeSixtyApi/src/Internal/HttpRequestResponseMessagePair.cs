/*
 * Pairs a request with its response by wrapping each in its Zaldaren.Doubles.Net.Http wrapper, and
 * disposes both together.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;

    using Zaldaren.Doubles.Net.Http;

    internal sealed class HttpRequestResponseMessagePair : IHttpRequestResponseMessagePair
    {
        public HttpRequestResponseMessagePair(HttpRequestMessage request, HttpResponseMessage response)
        {
            this.Request = new HttpRequestMessageWrapper(request);
            this.Response = new HttpResponseMessageWrapper(response);
        }

        public IHttpRequestMessage Request { get; }

        public IHttpResponseMessage Response { get; }

        /// <summary>
        /// The request wrapper is disposed before the response wrapper. Each cast to IDisposable
        /// throws if that wrapper does not implement it.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)this.Request).Dispose();
            ((IDisposable)this.Response).Dispose();
        }
    }
}
