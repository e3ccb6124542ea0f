/*
 * Declares CreateNew, plus CopyFile, which returns a string for a path.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal interface IProtectedDirectory
{
    string CopyFile(string filePath);

    void CreateNew();
}
