/*
 * Builds the text and finish command for the last screen of the installer. One private constructor
 * derives the title, message and, on failure, an error number from the action taken and the
 * model's final result, and uses the finish command the caller supplies. The other takes a fixed
 * title and message and makes Finish shut down through the dispatcher. Static factories choose
 * between the two: installation completion uses the first, and the canned cancellation outcomes
 * use the second. Each text property skips its change notification when the value is unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using ElbeLia.Bootstrapper.Application.Models;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using ElbeLia.Bootstrapper.Application.Properties;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class FinishedViewModel : BindableBase, IFinishedViewModel
    {
        #region IFinishedViewModel Members

        /// <summary>
        /// Set only by FailedAction, so after success or a canned outcome it stays null.
        /// </summary>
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

        public ICommand FinishCommand
        {
            get;
        }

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

        #endregion IFinishedViewModel Members

        private string errorNumber;
        private string message;
        private string title;

        #region Constructors

        private FinishedViewModel(LaunchAction actionTaken, IModel model, ICommand finishCommand)
        {
            FinishCommand = finishCommand;

            // Any nonzero final result counts as failure. Zero selects the success texts, which
            // exist only for Install and Uninstall.
            if (model.FinalResult != 0)
            {
                FailedAction(actionTaken, model);
            }
            else
            {
                switch (actionTaken)
                {
                    case LaunchAction.Uninstall:
                        Title = Resources.UninstallCompleteTitle;
                        Message = string.Format(CultureInfo.CurrentCulture, Resources.UninstallSuccessMessageFormat,
                            model.ApplicationName);
                        break;

                    case LaunchAction.Install:
                        Title = Resources.InstallCompleteTitle;
                        Message = string.Format(CultureInfo.CurrentCulture, Resources.InstallSuccessMessageFormat,
                            model.ApplicationName);
                        break;

                    default:
                        // Other actions throw here, just as FailedAction does on the failure path.
                        throw new ArgumentOutOfRangeException("actionTaken", actionTaken,
                            "No title or message defined for action taken");
                }
            }
        }

        private FinishedViewModel(string title, string message, IDispatcher dispatcher)
        {
            Title = title;
            Message = message;
            // The can-execute delegate always returns true, so Finish is always enabled and shuts
            // down through the dispatcher.
            FinishCommand = new DelegateCommand(dispatcher.InvokeShutdown, () => true);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// The canned outcomes all share the InstallCanceled title and differ only in the message.
        /// </summary>
        public static IFinishedViewModel Create64BitWindowsRequired(string applicationName, IDispatcher dispatcher)
        {
            return new FinishedViewModel(Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Resources.XRequires64BitWindows, applicationName),
                dispatcher);
        }

        /// <summary>
        /// Unlike the canned outcomes, this passes on the caller's command instead of building a
        /// shutdown command.
        /// </summary>
        public static IFinishedViewModel CreateInstallationComplete(LaunchAction actionTaken, IModel model,
            ICommand finishedCommand)
        {
            return new FinishedViewModel(actionTaken, model, finishedCommand);
        }

        public static IFinishedViewModel CreateAlreadyInstalled(string applicationName, IDispatcher dispatcher)
        {
            return new FinishedViewModel(Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Resources.XHasAlreadyBeenInstalledFormat, applicationName), dispatcher);
        }

        public static IFinishedViewModel CreateUnsupportedAction(IDispatcher dispatcher)
        {
            return new FinishedViewModel(Resources.InstallCanceled, Resources.ActionNotSupported, dispatcher);
        }

        public static IFinishedViewModel CreateNewerVersionInstalled(string applicationName, IDispatcher dispatcher)
        {
            return new FinishedViewModel(Resources.InstallCanceled,
                string.Format(CultureInfo.CurrentCulture, Resources.DowngradeMessageFormat, applicationName), dispatcher);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// The title comes from the action. The message is the model's mapped text for the result
        /// code when one exists, and otherwise the generic failure format filled with the
        /// application name.
        /// </summary>
        private void FailedAction(LaunchAction actionTaken, IModel model)
        {
            string titleFormat;
            string messageFormat;
            switch (actionTaken)
            {
                case LaunchAction.Uninstall:
                    titleFormat = Resources.UninstallFailTitle;
                    messageFormat = Resources.UninstallFailureMessageFormat;
                    break;

                case LaunchAction.Install:
                    titleFormat = Resources.InstallFailTitle;
                    messageFormat = Resources.InstallFailureMessageFormat;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("actionTaken", actionTaken,
                        "No title or message defined for failed action");
            }

            Title = titleFormat;
            // The cast to uint makes negative codes usable as dictionary keys. In the default
            // unchecked context a result of -1 is looked up as 4294967295.
            Message = !model.ErrorMessageDictionary.ContainsKey((uint)model.FinalResult)
                ? string.Format(CultureInfo.CurrentCulture, messageFormat, model.ApplicationName)
                : model.ErrorMessageDictionary[(uint)model.FinalResult];
            // No format provider is passed, so the number is formatted with the current culture.
            ErrorNumber = string.Format(Resources.ErrorFormatMessage, model.FinalResult);
        }

        #endregion Private methods
    }
}
