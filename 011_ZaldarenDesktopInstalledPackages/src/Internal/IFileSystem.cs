/*
 * File-system operations kept behind an interface so callers can be tested without touching disk.
 */
namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal interface IFileSystem
{
    bool FileExists(string filePath);

    string GetTempFileName();

    void WriteAllText(string filePath, string contents);
}
