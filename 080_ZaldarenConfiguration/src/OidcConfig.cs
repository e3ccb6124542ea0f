/*
 * Supplies OpenID Connect settings for desktop sign-in, switching between a stage set and a
 * production set of endpoints, client id and timeout. The constructor subscribes to the network
 * environment stream. Each notification stores its UseStage flag and raises Updated, and every
 * endpoint property then reads from whichever nested config that flag selects. Custom-scheme and
 * loopback redirect values are fixed constants; only the redirect and success URIs are formatted
 * per environment. Dispose ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Zaldaren.Configuration;

/// <summary>
/// The OIDC Configuration information for authentication
/// </summary>
public sealed class OidcConfig : IOidcConfig, IDisposable
{
    private const string CustomUrlProtocol = "zaldaren";

    /// <summary>
    /// This tells us which arg in the array is the path + relevant parameters we expect
    /// to receive from the callback GET.
    /// </summary>
    private const int CustomUrlRelevantCallbackArg = 0;

    private const string CustomUrlResource = "callback";

    // CustomScheme
    private const int ResponseModeRedirect = 1;

    public const string CustomUrlRedirectUriFormat = "https://id.{0}.identity.example/desktop-redirect";
    public const string CustomUrlScheme = "zaldaren://";
    public const string CustomSchemeResponseUri = "zaldaren://callback/";

    // Local
    private const int BaseLocalPort = 49360;

    private const int ResponseModeFormPost = 0;

    /// <summary>
    /// The {0} placeholder takes a port number supplied by the caller.
    /// </summary>
    private const string LoopbackRedirectUri = "http://127.0.0.1:{0}/";

    // General
    private const string SuccessUriFormat = "https://id.{0}.identity.example/redirect/dashboard";
    private const string IntrospectEndpointFormat = "{0}/default/v1/introspect";

    // Revoke
    private const string RevokeEndpointFormat = "{0}/default/v1/revoke";

    /// <summary>
    /// Space-separated scope list that Scope returns unchanged in both environments.
    /// </summary>
    private const string Scopes =
        "openid offline_access email profile profile_name user_subscription staff";

    private const string TokenEndpointFormat = "{0}/default/v1/token";

    private static readonly OidcConfigBase ProdConfig = new ProdOidcConfig();

    private static readonly OidcConfigBase StageConfig = new StageOidcConfig();

    private bool useStageEnvironment;
    private readonly IDisposable networkEnvironmentSubscription;

    public OidcConfig(IObservable<INetworkEnvironment> networkEnvironmentSettingsObservable)
    {
        // Keeping the subscription lets Dispose detach. Until the first notification the flag
        // stays false, so production values are served.
        networkEnvironmentSubscription = networkEnvironmentSettingsObservable.Subscribe(networkConfig =>
        {
            // The flag is written before Updated fires, so handlers that read properties already
            // see the new environment.
            useStageEnvironment = networkConfig.UseStage;
            Updated?.Invoke(this, EventArgs.Empty);
        });
    }

    public string CustomSchemeResponseFormat => CustomSchemeResponseUri;

    public string CustomSchemeRedirectUri => FormatStageOrProd(CustomUrlRedirectUriFormat);

    public int CustomUrlResponseMode => ResponseModeRedirect;
    public int RelevantCallbackArg => CustomUrlRelevantCallbackArg;

    public int BasePort => BaseLocalPort;
    public int HttpListenerResponseMode => ResponseModeFormPost;
    public string LoopbackRedirectUriFormat => LoopbackRedirectUri;

    /// <summary>
    /// Staging and Prod has this on different zones.
    /// </summary>
    public string SuccessUri => FormatStageOrProd(SuccessUriFormat);

    public HashSet<string> AdditionalEndpointAddresses => Implementation.AdditionalEndpointAddresses;

    public string Authority => Implementation.Authority;

    public string ClientId => Implementation.ClientId;

    public string DefaultTokenEndpoint => Implementation.DefaultTokenEndpoint;

    public string IntrospectEndpoint => Implementation.IntrospectEndpoint;

    public int ResponseMode { get; set; }

    public string RevokeEndpoint => Implementation.RevokeEndpoint;

    public string Scope => Scopes;

    public int TimeoutMs => Implementation.TimeoutMs;
    /// <summary>
    /// Chosen again on every read, so callers that cache endpoint values depend on Updated to
    /// refresh them.
    /// </summary>
    private OidcConfigBase Implementation => useStageEnvironment ? StageConfig : ProdConfig;

    public event EventHandler Updated;

    public void Dispose()
    {
        networkEnvironmentSubscription.Dispose();
    }

    /// <summary>
    /// Raises Updated without any change of environment, so listeners can be made to re-read the
    /// current values.
    /// </summary>
    public void UpdateConfig()
    {
        Updated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fills the {0} placeholder: stage inserts the zone segment and production inserts the com
    /// segment.
    /// </summary>
    private string FormatStageOrProd(string targetUri)
    {
        return string.Format(targetUri, useStageEnvironment ? "zone" : "com");
    }

    private abstract class OidcConfigBase
    {
        /// <summary>
        /// The collection expression builds a new one-element set on every get, holding the base
        /// address with /v1 appended.
        /// </summary>
        public HashSet<string> AdditionalEndpointAddresses => [$"{BaseAddress}/v1"];
        public string Authority => $"{BaseAddress}/default";

        public abstract string ClientId { get; }
        /// <summary>
        /// With base address B, the token endpoint becomes B/default/v1/token, under Authority
        /// B/default. Introspect and revoke follow the same pattern.
        /// </summary>
        public string DefaultTokenEndpoint => string.Format(TokenEndpointFormat, BaseAddress);

        public string IntrospectEndpoint => string.Format(IntrospectEndpointFormat, BaseAddress);

        public string RevokeEndpoint => string.Format(RevokeEndpointFormat, BaseAddress);

        /// <summary>
        /// Value in milliseconds: 30000 is 30 seconds. Production overrides it with 180000, which
        /// is 3 minutes.
        /// </summary>
        public virtual int TimeoutMs => 30000;

        protected abstract string BaseAddress { get; }
    }

    private sealed class DevOidcConfig : OidcConfigBase
    {
        public override string ClientId => "YOUR_DEV_CLIENT_ID";
        protected override string BaseAddress => "https://id-dev.zone.identity.example/oauth2";
    }

    private sealed class StageOidcConfig : OidcConfigBase
    {
        public override string ClientId => "YOUR_STAGE_CLIENT_ID";

        public override int TimeoutMs => 30000;

        protected override string BaseAddress => "https://id.zone.identity.example/oauth2";
    }

    private sealed class ProdOidcConfig : OidcConfigBase
    {
        public override string ClientId => "YOUR_PROD_CLIENT_ID";
        public override int TimeoutMs => 180000;

        protected override string BaseAddress => "https://id.com.identity.example/oauth2";
    }
}
