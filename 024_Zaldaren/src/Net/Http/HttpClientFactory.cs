using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;

namespace Zaldaren.Net.Http
{
    /// <summary>
    /// A factory for creating <see cref="HttpClient"/> instances.
    /// </summary>
    internal sealed class HttpClientFactory : IHttpClientFactory
    {
        private readonly JoinableTaskFactory jtf;

        private readonly IUserAgent userAgent;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpClientFactory"/> class.
        /// </summary>
        /// <param name="jtf">An instance of <see cref="Microsoft.VisualStudio.Threading.JoinableTaskFactory"/>.</param>
        /// <param name="userAgent">An instance of the <see cref="IUserAgent"/>.</param>
        public HttpClientFactory(JoinableTaskFactory jtf, IUserAgent userAgent)
        {
            this.jtf = jtf;
            this.userAgent = userAgent;
        }
        /// <summary>
        /// Creates a new <see cref="HttpClient"/>.
        /// </summary>
        /// <param name="proxyProvider">An instance of a service that provides an <see cref="IWebProxy"/>.</param>
        /// <param name="timeout">The timeout to apply to the request.</param>
        /// <returns>An instance of <see cref="HttpClient"/> wrapped within a <see cref="IHttpClientWrapper"/>.</returns>
        public IHttpClientWrapper Create(IProxyProvider proxyProvider, TimeSpan? timeout = default)
        {
            // Fully qualified to reach the library factory rather than this class. Each call
            // builds a new handler, so the proxy is read again on every Create.
            var httpClient = System.Net.Http.HttpClientFactory.Create(CreateClientHandler(proxyProvider));
            // Without a value, the HttpClient default timeout stays in force.
            if (timeout.HasValue)
            {
                httpClient.Timeout = timeout.Value;
            }

            // The wrapper adds the User-Agent header when it is constructed.
            return new HttpClientWrapper(httpClient, jtf, userAgent);
        }

        /// <summary>
        /// Creates an instance of <see cref="HttpClientHandler"/> with the proxy of the specified provider.
        /// </summary>
        /// <param name="proxyProvider">An instance of an <see cref="IProxyProvider"/> that contains the relevant proxy information for the current environment.</param>
        /// <returns>An instance of <see cref="HttpClientHandler"/>.</returns>
        private static HttpMessageHandler CreateClientHandler(IProxyProvider proxyProvider)
        {
            // Redirects are followed, and gzip and deflate bodies are decoded, so callers receive
            // the decompressed bytes of the final response.
            return new HttpClientHandler
            {
                AllowAutoRedirect = true,
                Proxy = proxyProvider.GetProxy(),
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            };
        }
    }
}
