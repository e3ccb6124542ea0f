/*
 * Backs the start screen: a language picker, an install command and a quit command. The
 * constructor sorts the model's supported cultures by display name. If the model has no culture
 * yet, it picks the UI culture by exact name, then the first culture sharing its two-letter
 * language, then the default culture. The Culture setter writes through to the model and refreshes
 * the scheduled-task description from resources in the new language. Install warns through
 * OnShowWarning while the application is running, and otherwise asks the model to plan an install.
 */
using ElbeLia.Bootstrapper.Application.Models;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Globalization;
using System.Linq;
using WixToolset.BootstrapperApplicationApi;
using Zaldaren.CustomActions;
using System.Windows.Data;
using System.Windows.Input;
using ElbeLia.Bootstrapper.Application.Properties;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class InstallViewModel : BindableBase, IViewModelBase, ICultureViewModel
    {
        #region Private fields

        private readonly IDelegateCommand installCommand;
        private readonly IModel model;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Raised only by the install command, when the application is found running.
        /// </summary>
        public event EventHandler<WarningMessageEventArgs> OnShowWarning;

        /// <summary>
        /// The selected culture lives on the model, not in this view model.
        /// </summary>
        public string Culture
        {
            get
            {
                return model.Culture;
            }

            set
            {
                if (model.Culture == value)
                {
                    return;
                }

                model.Culture = value;
                // Update this - this means we don't need a property change notification for this
                // and each time the language changes this will be refreshed
                model.InstallerServiceScheduledTaskDescription = Resources.InstallerServiceScheduledTaskDescription;

                OnPropertyChanged(() => Culture);
            }
        }

        /// <summary>
        /// Wraps the sorted copy, so the picker lists cultures alphabetically by display name in
        /// the current culture.
        /// </summary>
        public CollectionView Cultures { get; }

        public string Description
        {
            get
            {
                // No provider is given, so formatting uses the current culture. Nothing here
                // raises a change notification for this text.
                return string.Format(Resources.InstallDescriptionFormat, model.ApplicationName);
            }
        }

        public ICommand InstallCommand
        {
            get { return installCommand; }
        }

        public ICommand QuitCommand
        {
            get;
        }

        #endregion Public properties

        #region Constructors

        public InstallViewModel(IMainViewModel mainViewModel, IModel model, ISystemSounds systemSounds, IDelegateCommandFactory delegateCommandFactory, IDispatcher dispatcher)
        {
            this.model = model;
            // The command can execute only while the main state is NotPresent. The
            // running-application check happens at execution time, so a running application blocks
            // the install only when the button is pressed.
            installCommand = delegateCommandFactory.Create(() =>
                {
                    if (model.IsApplicationRunning)
                    {
                        systemSounds.PlaySound(SystemSound.Asterisk);
                        NotifyOnShowWarning(string.Format(CultureInfo.CurrentCulture, Resources.ApplicationRunningFormat, model.ApplicationName));
                    }
                    else
                    {
                        model.PlanAction(LaunchAction.Install);
                    }
                },
                () => mainViewModel.State == InstallState.NotPresent);

            QuitCommand = delegateCommandFactory.Create(dispatcher.InvokeShutdown, () => true);

            // ToList copies the sequence, so the sort below does not reorder the model's own
            // collection.
            var cultures = model.SupportedCultures.ToList();
            cultures.Sort((x, y) => string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCulture));
            Cultures = new CollectionView(cultures);

            // When the model already has a culture the setter is never called, so the description
            // refresh after this block is the only one that happens in that case.
            if (string.IsNullOrEmpty(Culture))
            {
                // Example: if the UI culture is de-AT and only de-DE is supported, this check
                // fails. The next branch then matches on "de" and picks de-DE, taking the first
                // match in sorted order if several share the language.
                if (cultures.Any(cultureInfo => cultureInfo.Name == model.CurrentUiCultureInfo.Name))
                {
                    Culture = model.CurrentUiCultureInfo.Name;
                }
                else
                {
                    var matchingCulture =
                        cultures.FirstOrDefault(
                            cultureInfo =>
                                cultureInfo.TwoLetterIsoLanguageName.Equals(
                                    model.CurrentUiCultureInfo.TwoLetterIsoLanguageName,
                                    StringComparison.OrdinalIgnoreCase));
                    // With no match on the language either, the fixed default culture is used, so
                    // Culture always ends up set.
                    Culture = matchingCulture != null
                        ? matchingCulture.Name
                        : SupportedCultures.DefaultCulture.Name;
                }
            }

            // Ensure this is set after the Culture property has been set
            model.InstallerServiceScheduledTaskDescription = Resources.InstallerServiceScheduledTaskDescription;
        }

        #endregion Constructors

        #region Private methods

        private void NotifyOnShowWarning(string warningMessage)
        {
            // With no subscribers the warning is dropped; only the asterisk sound signals it.
            OnShowWarning?.Invoke(this, new WarningMessageEventArgs(warningMessage));
        }

        #endregion Private methods
    }
}
