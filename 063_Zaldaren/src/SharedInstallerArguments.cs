/// <summary>
/// Names shared between installer processes. Arguments take the form Name=Value, split on
/// ArgumentValueDelimiter.
/// </summary>
internal static class SharedInstallerArguments
{
    public const string ArgumentValueDelimiter = "=";
    public const string InstallerServiceFamilyArgumentName = "InstallerServiceFamily";
    public const string InstallerServiceVersionArgumentName = "InstallerServiceVersion";
    public const string InstallFolderArgumentName = "InstallFolder";
    public const string ProgressServiceEndpointArgumentName = "ProgressServiceEndpoint";
}
