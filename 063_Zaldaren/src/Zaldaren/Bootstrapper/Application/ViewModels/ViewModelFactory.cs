/*
 * Builds the view model for each installer screen from one set of shared dependencies, returning a
 * new instance on every call. The finished screens come from FinishedViewModel's static
 * constructors and are mostly given the application name and the dispatcher. The working screens
 * (execute, install and uninstall) receive the main view model passed in, while the downgrade
 * screen receives only the model.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    using Models;

    internal sealed class ViewModelFactory : IViewModelFactory
    {
        private readonly IBootstrapperApplication bootstrapperApplication;
        private readonly IModel model;
        private readonly IProgressReporter progressReporter;
        private readonly ISystemSounds systemSounds;
        private readonly IDelegateCommandFactory delegateCommandFactory;
        private readonly IFinishedCommandFactory finishedCommandFactory;
        private readonly IDispatcher dispatcher;

        public ViewModelFactory(IBootstrapperApplication bootstrapperApplication, IModel model, IProgressReporter progressReporter, ISystemSounds systemSounds, IDelegateCommandFactory delegateCommandFactory, IFinishedCommandFactory finishedCommandFactory, IDispatcher dispatcher)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            this.model = model;
            this.progressReporter = progressReporter;
            this.systemSounds = systemSounds;
            this.delegateCommandFactory = delegateCommandFactory;
            this.finishedCommandFactory = finishedCommandFactory;
            this.dispatcher = dispatcher;
        }

        public IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken)
        {
            // Only this path uses the finished command factory, which creates a fresh command for
            // the action just taken so the completion screen's command matches the action that
            // ran.
            return FinishedViewModel.CreateInstallationComplete(actionTaken, model, finishedCommandFactory.Create(actionTaken));
        }

        public IFinishedViewModel CreateAlreadyInstalled()
        {
            return FinishedViewModel.CreateAlreadyInstalled(model.ApplicationName, dispatcher);
        }

        public IFinishedViewModel CreateUnsupportedAction()
        {
            // Needs no application name, unlike the other finished screens built with the
            // dispatcher.
            return FinishedViewModel.CreateUnsupportedAction(dispatcher);
        }

        public IFinishedViewModel CreateNewerVersionInstalled()
        {
            return FinishedViewModel.CreateNewerVersionInstalled(this.model.ApplicationName, dispatcher);
        }

        public IFinishedViewModel CreateConflictingPackageInstalled()
        {
            return FinishedViewModel.CreateConflictingPackageInstalled(this.model.ApplicationName, dispatcher);
        }

        public IViewModelBase CreateExecute(IMainViewModel mainViewModel)
        {
            // The only screen given the bootstrapper application and the progress reporter.
            return new ExecuteViewModel(this.bootstrapperApplication, mainViewModel, this.model, this.progressReporter, this.delegateCommandFactory);
        }

        public IViewModelBase CreateUninstall(IMainViewModel mainViewModel)
        {
            return new UninstallViewModel(mainViewModel, model, systemSounds, delegateCommandFactory);
        }

        public IViewModelBase CreateInstall(IMainViewModel mainViewModel)
        {
            // Unlike uninstall, install also receives the dispatcher.
            return new InstallViewModel(mainViewModel, model, systemSounds, this.delegateCommandFactory, this.dispatcher);
        }

        public IViewModelBase CreateDowngrade()
        {
            // Built from the model alone, with no main view model and no command factory.
            return new DowngradeViewModel(model);
        }
    }
}
