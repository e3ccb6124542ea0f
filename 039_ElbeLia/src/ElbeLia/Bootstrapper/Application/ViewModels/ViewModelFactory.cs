/*
 * Builds page view models from one set of dependencies held since construction, so every page
 * shares the same model, progress reporter, sound player, command factories and dispatcher.
 * Finished pages come from FinishedViewModel's static creators; downgrade, execute, uninstall and
 * install pages are constructed directly. The null-forgiving operators rely on the constructor
 * receiving non-null arguments.
 */
using ElbeLia.Bootstrapper.Application.Models;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

#nullable enable

internal sealed class ViewModelFactory : IViewModelFactory
{
    private readonly IModel? _model;
    private readonly IProgressReporter? _progressReporter;
    private readonly ISystemSounds? _systemSounds;
    private readonly IDelegateCommandFactory? _delegateCommandFactory;
    private readonly IFinishedCommandFactory? _finishedCommandFactory;
    private readonly IDispatcher? _dispatcher;

    public ViewModelFactory(
        IModel model,
        IProgressReporter progressReporter,
        ISystemSounds systemSounds,
        IDelegateCommandFactory delegateCommandFactory,
        IFinishedCommandFactory finishedCommandFactory,
        IDispatcher dispatcher)
    {
        _model = model;
        _progressReporter = progressReporter;
        _systemSounds = systemSounds;
        _delegateCommandFactory = delegateCommandFactory;
        _finishedCommandFactory = finishedCommandFactory;
        _dispatcher = dispatcher;
    }

    /// <summary>
    /// Finished pages that close the installer get the dispatcher, and all but the
    /// unsupported-action page also get the application name.
    /// </summary>
    public IFinishedViewModel Create64BitWindowsRequired() =>
        FinishedViewModel.Create64BitWindowsRequired(_model!.ApplicationName, _dispatcher!);

    /// <summary>
    /// The finish command is made for the same action the page reports, so page and command agree
    /// on what was done.
    /// </summary>
    public IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken) =>
        FinishedViewModel.CreateInstallationComplete(
            actionTaken,
            _model!,
            _finishedCommandFactory!.Create(actionTaken));

    public IFinishedViewModel CreateAlreadyInstalled() =>
        FinishedViewModel.CreateAlreadyInstalled(_model!.ApplicationName, _dispatcher!);

    /// <summary>
    /// This page is built without the application name.
    /// </summary>
    public IFinishedViewModel CreateUnsupportedAction() =>
        FinishedViewModel.CreateUnsupportedAction(_dispatcher!);

    public IFinishedViewModel CreateNewerVersionInstalled() =>
        FinishedViewModel.CreateNewerVersionInstalled(_model!.ApplicationName, _dispatcher!);

    /// <summary>
    /// The bootstrapper application and engine come from the caller rather than fields, next to the
    /// shared model and progress reporter.
    /// </summary>
    public IViewModelBase CreateDowngrade(
        IDefaultBootstrapperApplication bootstrapperApplication,
        IEngine engine,
        IMainViewModel mainViewModel) =>
        new DowngradeViewModel(bootstrapperApplication, engine, mainViewModel, _model!, _progressReporter!);

    /// <summary>
    /// The execute page gets the progress reporter but no sounds or dispatcher.
    /// </summary>
    public IViewModelBase CreateExecute(IMainViewModel mainViewModel) =>
        new ExecuteViewModel(mainViewModel, _model!, _progressReporter!, _delegateCommandFactory!);

    /// <summary>
    /// Uninstall gets system sounds for its running-application warning.
    /// </summary>
    public IViewModelBase CreateUninstall(IMainViewModel mainViewModel) =>
        new UninstallViewModel(mainViewModel, _model!, _systemSounds!, _delegateCommandFactory!);

    /// <summary>
    /// Among the constructed pages only install also receives the dispatcher.
    /// </summary>
    public IViewModelBase CreateInstall(IMainViewModel mainViewModel) =>
        new InstallViewModel(mainViewModel, _model!, _systemSounds!, _delegateCommandFactory!, _dispatcher!);
}
