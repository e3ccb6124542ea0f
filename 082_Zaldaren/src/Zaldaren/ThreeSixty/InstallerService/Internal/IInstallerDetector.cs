/*
 * Contract answering whether the file at a given path is an installer.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal interface IInstallerDetector
{
    bool IsInstaller(string path);
}
