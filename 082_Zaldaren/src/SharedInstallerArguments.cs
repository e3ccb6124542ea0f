// ReSharper disable CheckNamespace

internal static class SharedInstallerArguments
{
    /// <summary>
    /// Separates an argument name from its value, as in Name=Value.
    /// </summary>
    public const string ArgumentValueDelimiter = "=";
    /// <summary>
    /// Joined with the delimiter and the bootstrapper pipe URI into one installer argument.
    /// </summary>
    public const string ProgressServiceEndpointArgumentName = "ProgressServiceEndpoint";
}
