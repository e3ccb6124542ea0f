using System;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.Configuration;

/// <summary>
/// Resolves the telemetry relay endpoint using the standard Zaldaren runtime environment and API URI settings.
/// </summary>
public sealed class TelemetryRelaySettings
{
    /// <summary>
    /// The API URI name of the telemetry logs service.
    /// </summary>
    public const string ApiUriName = "TelemetryLogs";

    /// <summary>
    /// The subdomain of the telemetry relay service.
    /// </summary>
    public const string Subdomain = "storyline-telemetry";

    /// <summary>
    /// The path of the logs endpoint.
    /// </summary>
    public const string LogsPath = "/v1/logs";

    private readonly IApiUriSettingsService apiUriSettings;
    private readonly INetworkEnvironmentSettingsSource environment;

    /// <summary>
    /// Initializes a new instance with the configured API URI and network environment sources.
    /// </summary>
    public TelemetryRelaySettings(IApiUriSettingsService apiUriSettings, INetworkEnvironmentSettingsSource environment)
    {
        this.apiUriSettings = apiUriSettings;
        this.environment = environment;
    }

    /// <summary>
    /// Attempts to get the secure telemetry relay log endpoint.
    /// </summary>
    public bool TryGetLogsEndpoint(out Uri endpoint)
    {
        // An override that reports success but yields null falls back to the URL built from the
        // environment.
        var hasOverride = apiUriSettings.TryGetServiceOverride(Subdomain, out var endpointOverride)
            && endpointOverride is not null;
        endpoint = hasOverride
            ? endpointOverride!
            : new Uri(ApiUrlBuilder.Build(Subdomain, LogsPath, environment.UseStage));
        // Both an override and the built URL must be absolute HTTPS with no user info, query or
        // fragment. On false, endpoint still holds the rejected URI.
        if (!endpoint.IsAbsoluteUri ||
            endpoint.Scheme != Uri.UriSchemeHttps ||
            !string.IsNullOrEmpty(endpoint.UserInfo) ||
            !string.IsNullOrEmpty(endpoint.Query) ||
            !string.IsNullOrEmpty(endpoint.Fragment))
        {
            return false;
        }

        if (hasOverride)
        {
            endpoint = new Uri(endpoint.OriginalString.TrimEnd('/') + LogsPath);
        }

        return true;
    }
}
