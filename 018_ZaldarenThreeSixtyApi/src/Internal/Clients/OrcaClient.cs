using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Asks the subscription service's GraphQL endpoint for a subscription's permissions and
    /// metadata. It reports only what the server says; a value it does not know is an error.
    /// </summary>
    internal sealed class OrcaClient : IOrca
    {
        private const string PermissionsQuery = "query($id: ID!) { subscription(id: $id) { permissions } }";
        private const string MetadataQuery = "query($id: ID!) { subscription(id: $id) { plan termStart termEnd features { id status subscriptionStatus plan termStart termEnd billingModel } } }";

        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public OrcaClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public async Task<string[]> GetSubscriptionPermissionsAsync(string subscriptionId, CancellationToken cancellationToken = default)
        {
            var subscription = await QueryAsync(PermissionsQuery, subscriptionId, cancellationToken).ConfigureAwait(false);
            return subscription?["permissions"]?.Values<string>().ToArray() ?? Array.Empty<string>();
        }

        public async Task<SubscriptionMetadata> GetSubscriptionMetadataAsync(string subscriptionId, CancellationToken cancellationToken = default)
        {
            var subscription = await QueryAsync(MetadataQuery, subscriptionId, cancellationToken).ConfigureAwait(false);
            if (subscription == null)
            {
                return SubscriptionMetadata.Empty;
            }

            var features = new Dictionary<string, SubscriptionFeatureMetadata>();
            foreach (var feature in subscription["features"]?.Children() ?? Enumerable.Empty<JToken>())
            {
                var status = (string)feature["status"];
                var plan = (string)feature["plan"] ?? string.Empty;
                features[(string)feature["id"]] = new SubscriptionFeatureMetadata
                {
                    Status = status,
                    SubscriptionStatus = (string)feature["subscriptionStatus"],
                    FeatureStatus = Parse<SubscriptionFeatureStatus>("status", status),
                    Plan = plan,
                    FeaturePlan = Parse<SubscriptionFeaturePlan>("plan", plan),
                    BillingModel = Parse<SubscriptionFeatureBillingModel>("billingModel", (string)feature["billingModel"] ?? string.Empty),
                    TermStart = (DateTime?)feature["termStart"] ?? default,
                    TermEnd = (DateTime?)feature["termEnd"] ?? default,
                };
            }

            return new SubscriptionMetadata
            {
                Plan = (string)subscription["plan"] ?? string.Empty,
                TermStart = (DateTime?)subscription["termStart"] ?? default,
                TermEnd = (DateTime?)subscription["termEnd"] ?? default,
                Features = features,
            };
        }

        [Obsolete("GetAiAssistantFeatureStatusAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
        public Task<RemoteFeatureStatus> GetAiAssistantFeatureStatusAsync(string subscriptionId, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        [Obsolete("GetFeatureStatusesAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
        public Task<Dictionary<string, SubscriptionFeatureStatus>> GetFeatureStatusesAsync(string subscriptionId, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        [Obsolete("GetSubscriptionFeaturesAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
        public Task<Dictionary<string, (SubscriptionFeatureStatus Status, SubscriptionFeaturePlan SubscriptionFeaturePlan)>> GetSubscriptionFeaturesAsync(string subscriptionId, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        private async Task<JToken> QueryAsync(string query, string subscriptionId, CancellationToken cancellationToken)
        {
            var body = new { query, variables = new { id = subscriptionId } };
            var response = await client.PostAsync<JToken>(apiUris.Orca, body, serializer, cancellationToken).ConfigureAwait(false);
            return JObject.Parse(response.RawJson).SelectToken("data.subscription");
        }

        private static T Parse<T>(string field, string value) where T : struct, Enum =>
            ApiStringValues.TryParse(value, out T result) ? result : throw new UnknownOrcaApiValueException(field, value);
    }
}
