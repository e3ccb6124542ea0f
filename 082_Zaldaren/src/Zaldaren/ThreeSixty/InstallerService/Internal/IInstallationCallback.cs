/*
 * Contract for receiving installation progress as an integer percentage.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal interface IInstallationCallback
{
    void InstallProgressed(int progressPercentage);
}
