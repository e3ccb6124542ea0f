using System;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Fetches an authority's OpenID Connect discovery document through its own HTTP connection
    /// (the disposable discovery client the code was written against), over IdentityModel's
    /// discovery request.
    /// </summary>
    internal sealed class DiscoveryDocumentClient : IDisposable
    {
        private readonly string authority;
        private readonly HttpClient httpClient;

        public DiscoveryDocumentClient(string authority, HttpMessageHandler innerHttpMessageHandler)
        {
            this.authority = authority;
            httpClient = new HttpClient(innerHttpMessageHandler);
        }

        public DiscoveryPolicy Policy { get; set; } = new DiscoveryPolicy();

        public Task<DiscoveryDocumentResponse> GetAsync()
        {
            return httpClient.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest { Address = authority, Policy = Policy });
        }

        public void Dispose()
        {
            httpClient.Dispose();
        }
    }
}
