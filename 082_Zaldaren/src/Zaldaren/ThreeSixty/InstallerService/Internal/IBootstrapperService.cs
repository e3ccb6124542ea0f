/*
 * Extends the WCF bootstrapper contract with a way to attach an installation callback.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal interface IBootstrapperService : global::IBootstrapperService
{
    void SetInstallationCallback(IInstallationCallback installationCallback);
}
