/*
 * Calls the growth service's identity, engagement and engagement-payload endpoints through the
 * authenticated client and turns the JSON replies into model objects. Replies are read as raw JSON
 * strings and deserialized here with snake_case property mapping. Each endpoint wrapper is created
 * on first use from the injected URIs and then reused. The credit-purchaser lookup differs from
 * the rest: it reads single fields, applies its own timeout, and returns an Unknown identity on
 * HTTP failures instead of throwing. Two obsolete overloads keep an older parameter shape.
 */
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Growth;
using StorylineEngagement = Zaldaren.ThreeSixty.Model.StorylineEngagement;
using GrowthIdentityResponse = Zaldaren.ThreeSixty.Model.GrowthIdentityResponse;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Serilog;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed class GrowthClient : IGrowth
    {
        /// <summary>
        /// Snake case maps a JSON key such as is_purchaser to a property named IsPurchaser; every
        /// JsonConvert call in this class uses these settings.
        /// </summary>
        private readonly JsonSerializerSettings settings;

        private VersionedApiEndpoint growthIdentity;
        private readonly IAuthenticatedClient authenticatedClient;
        private readonly IApiUris apiUris;
        private readonly ILogger logger;

        private VersionedApiEndpoint growthEngagement;
        private VersionedApiEndpoint growthEngagementPayload;

        // How long the credit-purchaser identity fetch may run.
        internal TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(5);

        private VersionedApiEndpoint GrowthIdentity
        {
            get
            {
                // The wrapper is created on the first read and the same instance is returned
                // afterwards; the other two endpoint properties work the same way.
                return growthIdentity ?? (growthIdentity = new VersionedApiEndpoint(authenticatedClient, apiUris.GrowthIdentity));
            }
        }

        private VersionedApiEndpoint GrowthEngagement
        {
            get
            {
                return growthEngagement ?? (growthEngagement = new VersionedApiEndpoint(authenticatedClient, apiUris.GrowthEngagement));
            }
        }

        private VersionedApiEndpoint GrowthEngagementPayload
        {
            get
            {
                return growthEngagementPayload ?? (growthEngagementPayload = new VersionedApiEndpoint(authenticatedClient, apiUris.GrowthEngagementPayload));
            }
        }

        private VersionedUri ForceEngagementUrl
        {
            get
            {
                // Built anew on every read from the identity URI plus the query pair
                // force_engagement=ai_slider_modal.
                return apiUris.GrowthIdentity.ApplyParameters(new System.Collections.Generic.Dictionary<string, string> { { "force_engagement", "ai_slider_modal" } });
            }
        }

        public GrowthClient(IAuthenticatedClient authenticatedClient, IApiUris apiUris, ILogger logger)
        {
            this.authenticatedClient = authenticatedClient;
            this.apiUris = apiUris;
            this.logger = logger;

            settings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                }
            };
        }

        public async Task<Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse> GetIdentityAsync(EngagementIdentityParameters parameters, CancellationToken cancellationToken)
        {
            // CommonUtils.ToUrlParams turns the parameters object into query values, and the raw
            // body is then deserialized with the snake-case settings.
            IVersionedJsonResponse<string> response = await GrowthIdentity.GetAsync(null, CommonUtils.ToUrlParams(parameters), cancellationToken).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse>(response.RawJson, settings);
        }

        // The identity response — taken from the same endpoint engagement detection reads — carries the
        // `user.is_purchaser` flag alongside the subscription and self-service signals.
        public async Task<CreditPurchaserIdentity> GetCreditPurchaserAsync(CancellationToken cancellationToken)
        {
            // Bounded by RequestTimeout and tied to the caller's token.
            using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            // The linked source cancels when the caller's token fires or when RequestTimeout (5
            // seconds by default) passes; the using declaration disposes it when the method exits.
            timeoutCts.CancelAfter(RequestTimeout);

            try
            {
                IVersionedJsonResponse<string> response = await GrowthIdentity.GetAsync(null, timeoutCts.Token).ConfigureAwait(false);
                // JObject.Parse throws on a body that is not a JSON object, and that exception is
                // not among those caught below, so it reaches the caller.
                var json = JObject.Parse(response.RawJson);

                // Each flag falls back to false when its path is missing or null, so an empty
                // object {} gives all false and a null SubscriptionId. WasFetched is true only
                // when "user" is itself an object.
                return new CreditPurchaserIdentity
                {
                    IsPurchaser = json.SelectToken("user.is_purchaser")?.Value<bool?>() ?? false,
                    PurchasedByReseller = json.SelectToken("subscription.purchased_by_reseller")?.Value<bool?>() ?? false,
                    SelfServiceCheckoutEnabled = json.SelectToken("features.flex_credits_self_service")?.Value<bool?>() ?? false,
                    SubscriptionId = (string)json.SelectToken("subscription.id"),
                    WasFetched = json["user"] is JObject,
                };
            }
            catch (HttpClientException ex)
            {
                // An error status reported by the HTTP layer is logged with its code and returned
                // as Unknown rather than thrown.
                logger.Warning(ex, "Credit purchaser request failed with {StatusCode}", ex.StatusCode);
                return CreditPurchaserIdentity.Unknown;
            }
            catch (HttpRequestException ex)
            {
                logger.Warning(ex, "Credit purchaser request could not reach the identity endpoint");
                return CreditPurchaserIdentity.Unknown;
            }
            catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
            {
                // The filter lets a cancellation requested by the caller propagate; only a
                // cancellation caused by the timeout alone is logged and mapped to Unknown.
                logger.Warning(ex, "Credit purchaser request timed out after {Timeout}", RequestTimeout);
                return CreditPurchaserIdentity.Unknown;
            }
        }

        public async Task CreateEngagementAsync(string requestJson, CancellationToken cancellationToken)
        {
            // Creating uses POST and updating uses PATCH on the same engagement endpoint; both
            // send the caller's JSON string unchanged and discard the reply.
            await GrowthEngagement.PostAsync(new ObjectContentJson(requestJson), cancellationToken).ConfigureAwait(false);
        }

        public async Task UpdateEngagementAsync(string requestJson, CancellationToken cancellationToken)
        {
            await GrowthEngagement.PatchAsync(new ObjectContentJson(requestJson), cancellationToken).ConfigureAwait(false);
        }

        public async Task<StorylineEngagement> GetEngagementPayloadAsync(EngagementPayloadParameters parameters, CancellationToken cancellationToken)
        {
            // Same flow as the identity lookup: the parameters become query values and the raw
            // body is deserialized into StorylineEngagement.
            IVersionedJsonResponse<string> response = await GrowthEngagementPayload.GetAsync(null, CommonUtils.ToUrlParams(parameters), cancellationToken).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<StorylineEngagement>(response.RawJson, settings);
        }

        [Obsolete("Used for backwards compatibility with 102 and older")]
        public async Task<GrowthIdentityResponse> GetIdentityAsync(bool forceEngagement, CancellationToken cancellationToken)
        {
            // With forceEngagement set, the request skips the cached endpoint wrapper and goes
            // straight through the authenticated client to the URI that carries force_engagement.
            // Otherwise it is the ordinary identity request.
            IVersionedJsonResponse<string> response = forceEngagement
                ? await authenticatedClient.GetAsync<string>(ForceEngagementUrl, new DummySerializer(), cancellationToken).ConfigureAwait(false)
                : await GrowthIdentity.GetAsync(null, cancellationToken).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<GrowthIdentityResponse>(response.RawJson, settings);
        }

        [Obsolete("Used for backwards compatibility with 102 and older")]
        public async Task<StorylineEngagement> GetEngagementPayloadAsync(string action, string lang, CancellationToken cancellationToken)
        {
            // The two legacy arguments are sent as the query parameters action and lang.
            IVersionedJsonResponse<string> response = await GrowthEngagementPayload.GetAsync(null, new System.Collections.Generic.Dictionary<string, string> { { "action", action }, { "lang", lang } }, cancellationToken).ConfigureAwait(false);

            return JsonConvert.DeserializeObject<StorylineEngagement>(response.RawJson, settings);
        }
    }
}
