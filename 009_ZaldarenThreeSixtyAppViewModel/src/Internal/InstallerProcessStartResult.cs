/*
 * Outcomes of starting the installer process; ProductInstallationScheduler.StartAsync throws on
 * Failure and returns false on Cancelation.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal enum InstallerProcessStartResult
    {
        Failure,
        Cancelation,
        Success
    }
}
