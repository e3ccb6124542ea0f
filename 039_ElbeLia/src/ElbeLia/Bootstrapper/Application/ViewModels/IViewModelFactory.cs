/*
 * Creates each installer page view model: finished pages for fixed outcomes, and downgrade,
 * execute, uninstall and install pages tied to a main view model. Callers pick the page by method
 * instead of constructing view models themselves.
 */
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface IViewModelFactory
{
    IFinishedViewModel Create64BitWindowsRequired();

    IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken);

    IFinishedViewModel CreateAlreadyInstalled();

    IFinishedViewModel CreateUnsupportedAction();

    IFinishedViewModel CreateNewerVersionInstalled();

    /// <summary>
    /// Only this method takes the bootstrapper application and engine per call.
    /// </summary>
    IViewModelBase CreateDowngrade(
        IDefaultBootstrapperApplication bootstrapperApplication,
        IEngine engine,
        IMainViewModel mainViewModel);

    IViewModelBase CreateExecute(IMainViewModel mainViewModel);

    IViewModelBase CreateUninstall(IMainViewModel mainViewModel);

    IViewModelBase CreateInstall(IMainViewModel mainViewModel);
}
