/*
 * Reads and acknowledges translation change requests through the translations client. The GET
 * methods build a query dictionary holding the product, fixed to storyline, plus the source
 * translation project and the target locale. They add optional filters and return the raw JSON
 * text, or null. The POST methods serialize the accepted change ids into a camel-cased JSON body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    public class ReviewTranslations : IReviewTranslations
    {
        private readonly IReviewTranslationsClient client;
        private readonly CamelCaseJsonConvertSerializer converter;

        public ReviewTranslations(
            IReviewTranslationsClient client)
        {
            this.client = client;
            converter = new CamelCaseJsonConvertSerializer();
        }

        public async Task<string> GetChangeRequestsJsonAsync(GetChangeRequestParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
        {
            var dictionaryToSerialize = new Dictionary<string, string>()
            {
                { "product", "storyline" },
                { "sourceTranslationProjectId", HttpUtility.UrlEncode(parameters.SourceProjectId) },
                { "targetLocale", HttpUtility.UrlEncode(parameters.LanguageCode) }
            };

            // Values in this overload are URL-encoded before they reach the client. The string
            // overload below passes them as given.
            if (!string.IsNullOrWhiteSpace(parameters.ProductVersion))
            {
                dictionaryToSerialize.Add("productVersion", HttpUtility.UrlEncode(parameters.ProductVersion));
            }
            // A default DateTime means no lower bound and leaves out the after key. The Z in the
            // format is literal text, so the value is not converted and is sent as given, to
            // millisecond precision.
            if (parameters.After != default(DateTime))
            {
                dictionaryToSerialize.Add("after", parameters.After.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));
            }

            var rawResults = await client
                .GetAsync(version: null, parameters: dictionaryToSerialize, cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            // A null from the client comes back as null rather than as an exception.
            return rawResults?.Value;
        }

        /// <summary>
        /// Sends the same query, but with no product version filter and no URL-encoding.
        /// </summary>
        public async Task<string> GetChangeRequestsJsonAsync(string sourceProjectId, string languageCode, DateTime after = default(DateTime), CancellationToken cancellationToken = default(CancellationToken))
        {
            var dictionaryToSerialize = new Dictionary<string, string>()
            {
                { "product", "storyline" },
                { "sourceTranslationProjectId", sourceProjectId },
                { "targetLocale", languageCode }
            };

            if (after != default(DateTime))
            {
                dictionaryToSerialize.Add("after", after.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));
            }

            var rawResults = await client
                .GetAsync(version: null, parameters: dictionaryToSerialize, cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            return rawResults?.Value;
        }

        public async Task PostChangeRequestsJsonAsync(PostChangeRequestParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
        {
            // AcceptedChanges is copied into an array here. The sequence is enumerated once, and a
            // null sequence throws before any request is made.
            var changeRequestBody = new ReviewTranslationChangesAppliedBody
            {
                SourceTranslationProjectId = parameters.SourceProjectId,
                AcceptedChanges = parameters.AcceptedChanges.ToArray(),
                ProductVersion = parameters.ProductVersion
            };

            var requestContent = new ObjectContentJson(converter.Serialize(changeRequestBody));

            await client.PostAsync(requestContent, cancellationToken)
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Works like the parameter-object overload but sends no ProductVersion.
        /// </summary>
        public async Task PostChangeRequestsJsonAsync(string sourceProjectId, IEnumerable<string> acceptedChanges, CancellationToken cancellationToken = default(CancellationToken))
        {
            var changeRequestBody = new ReviewTranslationChangesAppliedBody
            {
                SourceTranslationProjectId = sourceProjectId,
                AcceptedChanges = acceptedChanges.ToArray()
            };

            var requestContent = new ObjectContentJson(converter.Serialize(changeRequestBody));

            await client.PostAsync(requestContent, cancellationToken)
            .ConfigureAwait(false);
        }
    }
}
