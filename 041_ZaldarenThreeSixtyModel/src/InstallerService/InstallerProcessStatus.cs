/*
 * The immutable result of a status probe, saying whether the installer service answered as
 * running.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    public sealed record InstallerProcessStatus(bool IsRunning);
}
