/*
 * Asks the server about the status of the running product version. It appends the assembly version
 * from IProductInformation to the VersionObsoleteDate URI and sends a plain GET. The response
 * comes back as an unparsed string, because the serializer is a DummySerializer.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class VersionStatusClient : IJsonClient<string>
    {
        private readonly IClient client;
        private readonly ISerializer serializer;
        private readonly VersionedUri versionedUri;
        private readonly IProductInformation productInformation;

        public byte ApiVersion => versionedUri.ApiVersion;

        public VersionStatusClient(IClient client, IApiUris apiUris, IProductInformation productInformation)
        {
            this.client = client;
            serializer = new DummySerializer();
            versionedUri = apiUris.VersionObsoleteDate;
            this.productInformation = productInformation;
        }

        public async Task<IJsonResponse<string>> GetAsync()
        {
            // The version is rendered with its ToString form as the final path segment, so each
            // build queries its own entry.
            return await client.GetAsync<string>(versionedUri.Append(productInformation.AssemblyVersion.ToString()), serializer)
                .ConfigureAwait(false);
        }
    }
}
