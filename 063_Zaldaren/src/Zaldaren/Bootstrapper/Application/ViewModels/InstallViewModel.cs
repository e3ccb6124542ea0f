using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// First page: picks the installer language and starts installation.
    /// </summary>
    internal sealed class InstallViewModel : BindableBase, IViewModelBase, ICultureViewModel
    {
        private readonly IModel model;

        /// <summary>
        /// Install stays enabled only while the product is not present.
        /// </summary>
        public InstallViewModel(IMainViewModel mainViewModel, IModel model, ISystemSounds systemSounds, IDelegateCommandFactory delegateCommandFactory, IDispatcher dispatcher)
        {
            this.model = model;
            InstallCommand = delegateCommandFactory.Create(() =>
                {
                    // A running application blocks installation; the user gets a sound and a
                    // warning and nothing is planned.
                    if (model.IsApplicationRunning)
                    {
                        systemSounds.PlaySound(SystemSound.Asterisk);
                        OnShowWarning?.Invoke(this, new WarningMessageEventArgs(
                            string.Format(CultureInfo.CurrentCulture, Properties.Resources.ApplicationRunningFormat, model.ApplicationName)));
                    }
                    else
                    {
                        model.PlanAction(LaunchAction.Install);
                    }
                },
                () => mainViewModel.State == InstallState.NotPresent);
            QuitCommand = delegateCommandFactory.Create(dispatcher.InvokeShutdown, () => true);

            // Sorted by display name in the current culture, so the language picker reads
            // alphabetically.
            var cultures = model.SupportedCultures.ToList();
            cultures.Sort((x, y) => string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCulture));
            Cultures = new CollectionView(cultures);

            // With no culture set: the UI culture's exact name, then the same language, then the
            // default culture.
            if (string.IsNullOrEmpty(Culture))
            {
                var current = model.CurrentUiCultureInfo;
                var matchingCulture = cultures.FirstOrDefault(cultureInfo => cultureInfo.Name == current.Name)
                                      ?? cultures.FirstOrDefault(cultureInfo => cultureInfo.TwoLetterIsoLanguageName.Equals(current.TwoLetterIsoLanguageName, StringComparison.OrdinalIgnoreCase));
                Culture = matchingCulture != null ? matchingCulture.Name : SupportedCultures.DefaultCulture.Name;
            }

            // Set after Culture, so the description is in the chosen language.
            model.InstallerServiceScheduledTaskDescription = Properties.Resources.InstallerServiceScheduledTaskDescription;
        }

        public event EventHandler<WarningMessageEventArgs> OnShowWarning;

        /// <summary>
        /// A new culture also refreshes the scheduled task description, so it is stored in the newly
        /// chosen language.
        /// </summary>
        public string Culture
        {
            get => model.Culture;
            set
            {
                if (model.Culture == value)
                {
                    return;
                }

                model.Culture = value;
                model.InstallerServiceScheduledTaskDescription = Properties.Resources.InstallerServiceScheduledTaskDescription;
                OnPropertyChanged(() => Culture);
            }
        }

        public CollectionView Cultures { get; }

        public string Description => string.Format(CultureInfo.CurrentCulture, Properties.Resources.InstallDescriptionFormat, model.ApplicationName);

        public ICommand InstallCommand { get; }

        public ICommand QuitCommand { get; }
    }
}
