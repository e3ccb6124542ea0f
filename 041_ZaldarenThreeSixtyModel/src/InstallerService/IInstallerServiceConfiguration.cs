/*
 * Exposes a single flag telling whether the installer service is bundled with the ThreeSixty app.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    public interface IInstallerServiceConfiguration
    {
        bool IsBundledWithThreeSixtyApp { get; }
    }
}
