using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Doubles.Net.Http
{
    /// <summary>
    /// The sending side of an <see cref="HttpClient"/>, so a client can be swapped in tests.
    /// </summary>
    public interface IHttpClient : IDisposable
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
    }
}
