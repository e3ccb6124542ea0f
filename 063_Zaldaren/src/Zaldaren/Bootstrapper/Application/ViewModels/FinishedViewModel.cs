using System;
using System.Globalization;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// Final page of the wizard; the private constructors are reached only through the static
    /// Create methods.
    /// </summary>
    internal sealed class FinishedViewModel : BindableBase, IFinishedViewModel
    {
        private string errorNumber;
        private string message;
        private string title;

        /// <summary>
        /// A nonzero FinalResult is treated as failure whatever the action; texts exist only for
        /// Install and Uninstall, and other actions throw.
        /// </summary>
        private FinishedViewModel(LaunchAction actionTaken, IModel model, ICommand finishCommand)
        {
            FinishCommand = finishCommand;

            if (model.FinalResult != 0)
            {
                FailedAction(actionTaken, model);
                return;
            }

            switch (actionTaken)
            {
                case LaunchAction.Uninstall:
                    Title = Properties.Resources.UninstallCompleteTitle;
                    Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.UninstallSuccessMessageFormat, model.ApplicationName);
                    break;

                case LaunchAction.Install:
                    Title = Properties.Resources.InstallCompleteTitle;
                    Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.InstallSuccessMessageFormat, model.ApplicationName);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(actionTaken), actionTaken, "No title or message defined for action taken");
            }
        }

        /// <summary>
        /// Used for runs stopped before any action; Finish always closes the application.
        /// </summary>
        private FinishedViewModel(string title, string message, IDispatcher dispatcher)
        {
            Title = title;
            Message = message;
            FinishCommand = new DelegateCommand(dispatcher.InvokeShutdown, () => true);
        }

        public string ErrorNumber
        {
            get => errorNumber;
            set
            {
                if (errorNumber == value)
                {
                    return;
                }

                errorNumber = value;
                OnPropertyChanged(() => ErrorNumber);
            }
        }

        public ICommand FinishCommand { get; }

        public string Message
        {
            get => message;
            set
            {
                if (message == value)
                {
                    return;
                }

                message = value;
                OnPropertyChanged(() => Message);
            }
        }

        public string Title
        {
            get => title;
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        public static IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken, IModel model, ICommand finishedCommand) =>
            new FinishedViewModel(actionTaken, model, finishedCommand);

        public static IFinishedViewModel CreateAlreadyInstalled(string applicationName, IDispatcher dispatcher) =>
            new FinishedViewModel(Properties.Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Properties.Resources.XHasAlreadyBeenInstalledFormat, applicationName), dispatcher);

        public static IFinishedViewModel CreateUnsupportedAction(IDispatcher dispatcher) =>
            new FinishedViewModel(Properties.Resources.InstallCanceled, Properties.Resources.ActionNotSupported, dispatcher);

        public static IFinishedViewModel CreateNewerVersionInstalled(string applicationName, IDispatcher dispatcher) =>
            new FinishedViewModel(Properties.Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Properties.Resources.DowngradeMessageFormat, applicationName), dispatcher);

        public static IFinishedViewModel CreateConflictingPackageInstalled(string applicationName, IDispatcher dispatcher) =>
            new FinishedViewModel(Properties.Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Properties.Resources.ConflictingPackageInstalledFormat, applicationName), dispatcher);

        /// <summary>
        /// A message registered for the result code takes precedence over the generic failure text;
        /// the code is cast to uint, so negative HRESULT values look up their unsigned form.
        /// </summary>
        private void FailedAction(LaunchAction actionTaken, IModel model)
        {
            string messageFormat;
            switch (actionTaken)
            {
                case LaunchAction.Uninstall:
                    Title = Properties.Resources.UninstallFailTitle;
                    messageFormat = Properties.Resources.UninstallFailureMessageFormat;
                    break;

                case LaunchAction.Install:
                    Title = Properties.Resources.InstallFailTitle;
                    messageFormat = Properties.Resources.InstallFailureMessageFormat;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(actionTaken), actionTaken, "No title or message defined for failed action");
            }

            Message = model.ErrorMessageDictionary.TryGetValue((uint)model.FinalResult, out var errorMessage)
                ? errorMessage
                : string.Format(CultureInfo.CurrentCulture, messageFormat, model.ApplicationName);
            ErrorNumber = string.Format(Properties.Resources.ErrorFormatMessage, model.FinalResult);
        }
    }
}
