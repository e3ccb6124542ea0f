/*
 * Backs the progress screen shown while the chosen action runs. The constructor fixes the title
 * from the main view model's action and shows cancel only under full display. Cancel is delegated
 * to the main view model, and the view model subscribes to the progress reporter so every update
 * lands in Progress.
 */
using System;
using ElbeLia.Bootstrapper.Application.Models;
using Microsoft.Practices.Prism.Mvvm;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class ExecuteViewModel : BindableBase, IViewModelBase
    {
        #region Public properties

        /// <summary>
        /// Set once in the constructor and true only when the model's display is Full.
        /// </summary>
        public bool ShowCancel
        {
            get;
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get;
        }

        public int Progress
        {
            get { return progress; }

            set
            {
                progress = value;
                OnPropertyChanged(() => Progress);
            }
        }

        public string Title
        {
            get { return title; }

            set
            {
                // Equal values return early, so reassigning the same title raises no change
                // notification.
                if (title == value)
                {
                    return;
                }

                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        #endregion Public properties

        private int progress;
        private string title;

        public ExecuteViewModel(IMainViewModel mainViewModel, IModel model, IProgressReporter progressReporter,
            IDelegateCommandFactory delegateCommandFactory)
        {
            Title = GetTitleFormat(mainViewModel.ActionToTake);
            ShowCancel = Display.Full == model.Display;
            // The command runs the main view model's Cancel. It can execute only while the main
            // state is not Cancelled, which keeps a second cancel from being accepted once the
            // state has changed.
            CancelCommand = delegateCommandFactory.Create(mainViewModel.Cancel,
                () => mainViewModel.State != InstallState.Cancelled);
            RegisterEventHandlers(progressReporter);
        }

        #region Private methods

        /// <summary>
        /// Only Install and Uninstall have titles. Any other action, for example Repair, throws
        /// here, so constructing the view model fails.
        /// </summary>
        private static string GetTitleFormat(LaunchAction launchAction)
        {
            switch (launchAction)
            {
                case LaunchAction.Uninstall:
                    return Properties.Resources.UninstallingDotDotDot;

                case LaunchAction.Install:
                    return Properties.Resources.InstallingDotDotDot;

                default:
                    throw new ArgumentOutOfRangeException("launchAction", launchAction,
                        "No title format defined for launch action");
            }
        }

        private void RegisterEventHandlers(IProgressReporter progressReporter)
        {
            // The anonymous handler cannot be detached later, so updates keep setting Progress for
            // as long as the reporter raises them.
            progressReporter.ProgressUpdated += (_, args) => Progress = args.ProgressPercent;
        }

        #endregion Private methods
    }
}
