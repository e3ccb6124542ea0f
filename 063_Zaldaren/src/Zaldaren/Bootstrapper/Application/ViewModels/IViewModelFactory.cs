using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

/// <summary>
/// Creates the view model for each screen. The Finished variants cover end states, including
/// blocked installs.
/// </summary>
internal interface IViewModelFactory
{
    IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken);

    IFinishedViewModel CreateAlreadyInstalled();

    IFinishedViewModel CreateUnsupportedAction();

    IFinishedViewModel CreateNewerVersionInstalled();

    IFinishedViewModel CreateConflictingPackageInstalled();

    IViewModelBase CreateExecute(IMainViewModel mainViewModel);

    IViewModelBase CreateUninstall(IMainViewModel mainViewModel);

    IViewModelBase CreateInstall(IMainViewModel mainViewModel);

    IViewModelBase CreateDowngrade();
}
