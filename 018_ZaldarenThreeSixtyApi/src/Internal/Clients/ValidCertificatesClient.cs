/*
 * Fetches the valid-certificates JSON for one certificate thumbprint through an unauthenticated
 * IClient and returns the body as raw text. The DummySerializer together with the string type
 * argument means the response is not parsed into objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class ValidCertificatesClient : IValidCertificatesClient
    {
        private readonly IClient client;
        private readonly VersionedUri uri;

        public ValidCertificatesClient(IClient client, IApiUris uris)
        {
            this.client = client;
            uri = uris.ValidCertificates;
        }

        public async Task<string> GetValidCertificatesJsonAsync(string thumbprint)
        {
            // The thumbprint is URL-encoded here, before ApplyParameters places it on the
            // ValidCertificates URI.
            var parameters = new Dictionary<string, string>
            {
                { "thumbprint", HttpUtility.UrlEncode(thumbprint) }
            };

            var content = await client.GetAsync<string>(uri.ApplyParameters(parameters), new DummySerializer())
                                      .ConfigureAwait(false);
            // RawJson is returned so the caller gets the JSON text exactly as received.
            return content.RawJson;
        }
    }
}
