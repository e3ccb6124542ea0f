using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// Shows progress while the chosen install or uninstall runs; while the user has cancelled,
    /// each package about to execute is cancelled too.
    /// </summary>
    internal sealed class ExecuteViewModel : BindableBase, IViewModelBase
    {
        private readonly IMainViewModel mainViewModel;
        private int progress;

        public ExecuteViewModel(IBootstrapperApplication bootstrapperApplication, IMainViewModel mainViewModel, IModel model, IProgressReporter progressReporter, IDelegateCommandFactory delegateCommandFactory)
        {
            this.mainViewModel = mainViewModel;
            // Only Install and Uninstall have a title, so any other action makes construction
            // throw.
            Title = GetTitle(mainViewModel.ActionToTake);
            // Cancel is offered only with a full UI: passive or embedded runs have no user to press
            // it.
            ShowCancel = model.Display == Display.Full;
            CancelCommand = delegateCommandFactory.Create(mainViewModel.Cancel, () => mainViewModel.State != InstallState.Cancelled);
            progressReporter.ProgressUpdated += (_, args) => Progress = args.ProgressPercent;
            bootstrapperApplication.ExecutePackageBegin += OnExecutePackageBegin;
        }

        public bool ShowCancel { get; }

        public ICommand CancelCommand { get; }

        public int Progress
        {
            get => progress;
            set
            {
                progress = value;
                OnPropertyChanged(() => Progress);
            }
        }

        public string Title { get; }

        private static string GetTitle(LaunchAction launchAction)
        {
            switch (launchAction)
            {
                case LaunchAction.Uninstall:
                    return Properties.Resources.UninstallingDotDotDot;

                case LaunchAction.Install:
                    return Properties.Resources.InstallingDotDotDot;

                default:
                    throw new ArgumentOutOfRangeException(nameof(launchAction), launchAction, "No title format defined for launch action");
            }
        }

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            if (mainViewModel.State == InstallState.Cancelled)
            {
                e.Result = Result.Cancel;
            }
        }
    }
}
