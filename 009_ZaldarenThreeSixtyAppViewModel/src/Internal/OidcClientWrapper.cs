/*
 * Wraps an IdentityModel OidcClient and rebuilds it whenever the OIDC configuration raises Updated
 * or the proxy settings emit, so sign-ins use the current authority, scope and proxy. Each rebuild
 * also records the configured response mode, which decides whether PrepareSsoAsync asks for
 * form_post. Callers get an AuthorizeState from PrepareSsoAsync, then pass the callback data and
 * that same state to ProcessResponseAsync.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Threading;

using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;

using Microsoft.Extensions.Logging;

using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using OidcClientOptions = IdentityModel.OidcClient.OidcClientOptions;

[Serializable]
internal sealed class OidcClientException : Exception
{
    public OidcClientException(string message) : base(message)
    {
    }

    public OidcClientException(string message, Exception exception) : base(message, exception)
    {
    }

    /// <summary>
    /// Serialization constructor for the [Serializable] attribute, used by the runtime when
    /// deserializing.
    /// </summary>
    private OidcClientException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}


internal sealed class OidcClientWrapper : IOidcClient, IDisposable
{
    /// <summary>
    /// The response mode OidcClient 5 no longer takes as an option: form post (0) is asked for in
    /// the authorize request; redirect (1) is its default.
    /// </summary>
    private const int FormPostResponseMode = 0;
    /// <summary>
    /// Replaced whole on each rebuild; both public methods read it at call time, so they use
    /// whichever client is current.
    /// </summary>
    private OidcClient oidcClient;
    /// <summary>
    /// Written inside GetOidcClient, so it always matches the configuration of the most recently
    /// built client.
    /// </summary>
    private int responseMode;
    private readonly IDisposable proxyUpdatedSubscription;

    public OidcClientWrapper(IOidcConfig oidcConfig, ViewModel.IProxySettings proxySettings, IProxyProvider proxyProvider)
    {
        // A full rebuild is needed because the proxy is fixed on the backchannel handler when the
        // client is constructed.
        oidcConfig.Updated += (_, _) => this.oidcClient = GetOidcClient();
        this.proxyUpdatedSubscription = proxySettings.WhenUpdated.Subscribe(_ => this.oidcClient = GetOidcClient());
        this.oidcClient = GetOidcClient();
        OidcClient GetOidcClient()
        {
            var options = new OidcClientOptions
            {
                Authority = oidcConfig.Authority,
                ClientId = oidcConfig.ClientId,
                Scope = oidcConfig.Scope,
                LoadProfile = false,
                Policy = new IdentityModel.OidcClient.Policy
                {
                    Discovery = new IdentityModel.Client.DiscoveryPolicy
                    {
                        AdditionalEndpointBaseAddresses = oidcConfig.AdditionalEndpointAddresses
                    }
                },
                BackchannelHandler = new System.Net.Http.WebRequestHandler
                {
                    Proxy = proxyProvider.GetProxy()
                },
                RefreshDiscoveryDocumentForLogin = false
            };
            // When enabled, OidcClient log output goes through the provider below to the app's own
            // logger.
            if (Features.VerboseSignInLogging.IsAvailable())
            {
                options.LoggerFactory.AddProvider(new OidcClientTraceLoggerProvider());
            }

            responseMode = oidcConfig.ResponseMode;
            return new OidcClient(options);
        }
    }

    public void Dispose() => this.proxyUpdatedSubscription.Dispose();

    public async Task<AuthorizeState> PrepareSsoAsync(string redirectUri, object? extraParameters = null)
    {
        // Set on the current client's options, so a rebuild before PrepareLoginAsync runs drops
        // the value.
        this.oidcClient.Options.RedirectUri = redirectUri;
        // The public properties of extraParameters become extra authorize-request query
        // parameters.
        var frontChannelParameters = extraParameters == null ? new IdentityModel.Client.Parameters() : IdentityModel.Client.Parameters.FromObject(extraParameters);
        if (responseMode == FormPostResponseMode)
        {
            frontChannelParameters.Add("response_mode", "form_post");
        }

        return await this.oidcClient.PrepareLoginAsync(frontChannelParameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Null means no extra back-channel parameters on the token request.
    /// </summary>
    public Task<LoginResult> ProcessResponseAsync(string data, AuthorizeState authorizeState) => this.oidcClient.ProcessResponseAsync(data, authorizeState, null);

    private sealed class OidcClientTraceLoggerProvider : ILoggerProvider
    {
        public void Dispose()
        {
            // Intentional no-op
        }

        /// <summary>
        /// Every category name maps to the same logger.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => Loggers.ThreeSixtyOidcClient;
    }
}
