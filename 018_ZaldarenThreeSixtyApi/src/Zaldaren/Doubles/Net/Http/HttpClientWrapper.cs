using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// Passes every call to the wrapped <see cref="HttpClient"/>, which it owns.
    /// </summary>
    public sealed class HttpClientWrapper : IHttpClient
    {
        private readonly HttpClient httpClient;

        public HttpClientWrapper(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken) =>
            httpClient.SendAsync(request, completionOption, cancellationToken);

        public void Dispose() => httpClient.Dispose();
    }
}
