/// <summary>
/// Argument names shared by setup and the background installer process.
/// </summary>
internal static class SharedInstallerArguments
{
    /// <summary>
    /// The endpoint service used to provide progress updates from the background installer
    /// </summary>
    public const string ProgressServiceEndpointArgumentName = "ProgressServiceEndpoint";
}
