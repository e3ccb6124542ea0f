/*
 * Builds and sends an authenticated GET for a voice listing, passing an optional language code and
 * paging token as query parameters. The URI comes from a factory that is called on each request
 * and on each ApiVersion read, so a changed URI is used without rebuilding the client.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed class DescribeVoicesClient : IDescribeVoicesClient
    {
        private const string LanguageCodeParameterName = "LanguageCode";
        private const string NextTokenParameterName = "NextToken";
        private readonly IAuthenticatedClient authenticatedClient;
        private readonly ISerializer serializer;
        private readonly System.Func<VersionedUri> uriFactory;

        public byte ApiVersion => uriFactory().ApiVersion;

        public DescribeVoicesClient(IAuthenticatedClient authenticatedClient, System.Func<VersionedUri> uriFactory)
        {
            this.authenticatedClient = authenticatedClient;
            serializer = new DummySerializer();
            this.uriFactory = uriFactory;
        }

        public Task<IJsonResponse<string>> GetAsync()
        {
            // Only the overload that takes a language code and a token is supported; this one
            // throws NotSupportedException.
            throw new System.NotSupportedException();
        }

        public async Task<IJsonResponse<string>> GetAsync(string languageCode, string nextToken, CancellationToken cancellationToken)
        {
            return await authenticatedClient.GetAsync<string>(uriFactory(), serializer, MakeQueryParameters(languageCode, nextToken), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Null or empty values are left out rather than sent blank, so when both are empty the
        /// dictionary is empty and the request has no query.
        /// </summary>
        private static IDictionary<string, string> MakeQueryParameters(string languageCode, string nextToken)
        {
            var output = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(languageCode))
            {
                output.Add(LanguageCodeParameterName, languageCode);
            }

            if (!string.IsNullOrEmpty(nextToken))
            {
                output.Add(NextTokenParameterName, nextToken);
            }
            
            return output;
        }
    }
}
