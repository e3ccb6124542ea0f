/*
 * An API client whose HTTP client carries OIDC token handling. It rebuilds that HTTP client
 * whenever the OIDC configuration changes, sends JSON bodies as content that can be recreated, and
 * adds a POST that uses a caller-supplied client factory.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;
    using System.Reactive;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Zaldaren.Configuration.Subscriptions;
    using Zaldaren.IO;
    using Zaldaren.Net.Http;
    using Zaldaren.ThreeSixty.Model;

    using Serilog;

    internal sealed class OidcAuthenticatedClient : Client, IAuthenticatedClient
    {
        /// <summary>
        /// Keeps the OIDC configuration-change subscription alive for the client's lifetime, until
        /// Dispose ends it.
        /// </summary>
        private readonly IDisposable oidcUpdatedSubscription;

        public OidcAuthenticatedClient(
            IHttpResponseParser httpResponseParser,
            IHttpClientExceptionParser httpClientExceptionParser,
            IRequestConfiguration requestConfiguration,
            OidcHttpClientFactory httpClientFactory,
            ISubscriptionChannelInformation subscriptionChannelInformation,
            IDiagnosticsLogger diagnosticsLogger,
            IUserAgent userAgent,
            IOidc oidc,
            IApiUris apiUris,
            Configuration.IApiUriSettingsService apiUriSettingsService,
            ILogger logger)
            : base(httpResponseParser, httpClientExceptionParser, requestConfiguration, httpClientFactory, subscriptionChannelInformation, diagnosticsLogger, userAgent, apiUris, apiUriSettingsService, logger)
        {
            // Each configuration change rebuilds the base client's HTTP client through the
            // factory. Handlers read the OIDC tokens and endpoint when they are created, so the
            // new client picks up the current values.
            this.oidcUpdatedSubscription = oidc.WhenConfigurationChanged.Subscribe(
                _ => { this.UpdateHttpClient(requestConfiguration, httpClientFactory); });
        }

        public override void Dispose()
        {
            base.Dispose();
            // Ending the subscription detaches this client from the oidc object, so later
            // configuration changes no longer reach it.
            this.oidcUpdatedSubscription.Dispose();
        }

        public Task<IJsonResponse<T>> PostAsync<T>(
            Uri uri,
            object body,
            ISerializer serializer,
            IHttpClientFactory httpClientFactory,
            CancellationToken cancellationToken)
        {
            // Sends with the factory passed to this call, not the one given to the constructor.
            return this.SendContentWithHttpClientFactoryAsync<T>(
                uri,
                HttpMethod.Post,
                body,
                serializer,
                httpClientFactory,
                cancellationToken);
        }

        protected override StringContent CreateStringContent(object body, ISerializer serializer)
        {
            // RecreatableStringContent lets HttpRequestMessageExtensions.Recreate copy a request
            // built from this body; Recreate throws for any other content. A null body is sent as
            // an empty string, still labeled application/json in UTF-8.
            return new RecreatableStringContent(
                body != null ? serializer.Serialize(body) : string.Empty,
                Encoding.UTF8,
                "application/json");
        }
    }
}
