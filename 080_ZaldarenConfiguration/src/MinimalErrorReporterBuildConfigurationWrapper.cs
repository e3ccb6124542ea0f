namespace Zaldaren.Configuration;

/// <summary>
/// Minimal implementation of IBuildConfiguration for the Error Reporter.
/// </summary>
public sealed class MinimalErrorReporterBuildConfigurationWrapper(bool isDeveloperConfiguration)
    : IBuildConfiguration
{
    /// <summary>
    /// Both flags come from the one constructor argument, so debug and developer are always equal.
    /// </summary>
    public bool IsDebug => isDeveloperConfiguration;

    public bool IsDeveloper => isDeveloperConfiguration;
}
