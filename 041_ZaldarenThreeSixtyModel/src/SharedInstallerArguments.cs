/// <summary>
/// Holds the names of installer arguments and the delimiter that joins each name to its value, as
/// in InstallFolder=value.
/// </summary>
internal static class SharedInstallerArguments
{
    public const string ArgumentValueDelimiter = "=";
    public const string InstallerServiceFamilyArgumentName = "InstallerServiceFamily";
    public const string InstallerServiceVersionArgumentName = "InstallerServiceVersion";
    public const string InstallFolderArgumentName = "InstallFolder";
    public const string ProgressServiceEndpointArgumentName = "ProgressServiceEndpoint";
}
