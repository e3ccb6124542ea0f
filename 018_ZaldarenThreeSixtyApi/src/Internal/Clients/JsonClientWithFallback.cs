using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Asks the first client and, when that call fails with a client error (the exceptions the client throws), the fallback client.
    /// </summary>
    internal sealed class JsonClientWithFallback : IJsonClient
    {
        private readonly IJsonClient client;
        private readonly IJsonClient fallbackClient;

        public JsonClientWithFallback(IJsonClient client, IJsonClient fallbackClient)
        {
            this.client = client;
            this.fallbackClient = fallbackClient;
        }

        public byte ApiVersion => client.ApiVersion;

        public async Task<IJsonResponse<object>> GetAsync()
        {
            try
            {
                return await client.GetAsync().ConfigureAwait(false);
            }
            catch (Zaldaren.ThreeSixty.Model.ClientException)
            {
                return await fallbackClient.GetAsync().ConfigureAwait(false);
            }
        }
    }
}
