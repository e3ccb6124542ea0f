namespace Zaldaren.Configuration.Internal;

/// <summary>
/// The name of the 360 service environment in use, set once the service configuration is known.
/// </summary>
internal sealed class ThreeSixtyEnvironmentSettings : IThreeSixtyEnvironmentSettings
{
    public string EndpointName { get; set; }
}
