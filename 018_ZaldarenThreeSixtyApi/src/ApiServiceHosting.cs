namespace Zaldaren.ThreeSixty.Api;

/// <summary>
/// Determines how the application is hosted
/// </summary>
public enum ApiServiceHosting
{
    /// <summary>
    /// Hosted behind the API Gateway (cloud env)
    /// </summary>
    ApiGateway,

    /// <summary>
    /// Hosted on a subdomain (cloud env)
    /// </summary>
    Subdomain,

    /// <summary>
    /// Hosted externally (i.e. localhost)
    /// </summary>
    External,
    Central
}
