/*
 * The three enums name possible outcomes of install, uninstall and download checks by reason,
 * while the interface answers each check for a product with only a bool.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

public enum InstallCondition
{
    ZaldarenApplicationsRunning,
    FamilialApplicationsRunning,
    CanInstall
}

public enum UninstallCondition
{
    InvalidState,
    FamilialApplicationsRunning,
    CanUninstall
}

public enum DownloadCondition
{
    InvalidState,
    RequiresUpgrade,
    RequiresUninstall,
    CanDownload
}

interface IPromptForProductInstallationConditions
{
    bool CanDownload(IProduct product);
    bool CanInstall(IProduct product);
    bool CanUninstall(IProduct product);
}
