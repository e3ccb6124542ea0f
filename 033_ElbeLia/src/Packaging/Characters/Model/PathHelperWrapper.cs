using Zaldaren.IO;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Instance form of the static PathHelper, for the services that take an IPathHelper.
/// </summary>
internal sealed class PathHelperWrapper : IPathHelper
{
    public string GetTempPath() => PathHelper.GetTempPath();

    public string GetTempFileName(string fileExtension) => PathHelper.GetTempFileName(fileExtension);

    public string GetTempFolderFullName() => PathHelper.GetTempFolder().FullName;

    public bool IsValidFilePath(string filePath) => PathHelper.IsValidFilePath(filePath);
}
